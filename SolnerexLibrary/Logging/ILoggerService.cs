// SolnerexLibrary (written from the Scage callers): the logging service resolved from the locator.
namespace SolnerexLibrary.Logging;

public interface ILoggerService
{
    void Debug(string? message);

    void Info(string? message);

    void Error(string? message);
}

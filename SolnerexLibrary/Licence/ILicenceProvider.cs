// SolnerexLibrary (written from the Scage callers): the licence state; bitmap export is gated on it.
namespace SolnerexLibrary.Licence;

public interface ILicenceProvider
{
    bool IsEvaluation { get; }
}

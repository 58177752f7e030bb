using System.Threading.Tasks;
using ScageBusinessLibrary;

namespace Providers.Calculation;

/// <summary>
/// Runs the calculation kernel on a file; the kernel writes the result files that the result
/// providers (Providers.Files.Results) read.
/// </summary>
public interface IScageCalculationProvider
{
    /// <summary>
    /// Module 1: the preliminary design of the current case (of every case when allCases) and the
    /// file's section calculator when it holds one.
    /// </summary>
    Task Calculate(bool allCases, IScageFile file);

    /// <summary>
    /// Module 2, per phase: the cage of the current case (of every case when allCases), for every
    /// envelope when allEnvelopes, else for the selected envelope only.
    /// </summary>
    Task CalculateModule2(bool allEnvelopes, IScageFile file, bool allCases);
}

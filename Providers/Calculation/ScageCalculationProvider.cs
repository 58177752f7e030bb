using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Providers.Files;
using ScageBusinessLibrary;

namespace Providers.Calculation;

/// <summary>
/// Runs the calculation kernel (ProcessName, in the program's own folder) on a temporary copy of
/// the file, through the dotnet host: DOTNET_HOST_PATH when set, else "dotnet" from the PATH.
/// </summary>
public class ScageCalculationProvider : IScageCalculationProvider
{
    /// <summary>The kernel's file name; the validation report hashes this same file.</summary>
    public static string ProcessName => "ScageKernel.dll";

    public Task Calculate(bool allCases, IScageFile file) => Run(file, "module1", allCases, false);

    public Task CalculateModule2(bool allEnvelopes, IScageFile file, bool allCases) => Run(file, "module2", allCases, allEnvelopes);

    /// <summary>The file is copied at once, so the kernel sees it as it was when called.</summary>
    private static Task Run(IScageFile file, string module, bool allCases, bool allEnvelopes)
    {
        var input = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".scg");
        ScageXml.Write(file, input);
        return Task.Run(() =>
        {
            try
            {
                var host = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH");
                var start = new ProcessStartInfo(string.IsNullOrEmpty(host) ? "dotnet" : host)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true
                };
                start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, ProcessName));
                start.ArgumentList.Add(input);
                start.ArgumentList.Add(module);
                if (allCases)
                    start.ArgumentList.Add("--all-cases");
                if (allEnvelopes)
                    start.ArgumentList.Add("--all-envelopes");
                using var process = Process.Start(start)!;
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException($"The calculation kernel failed (exit code {process.ExitCode}): {error.Trim()}");
            }
            finally
            {
                File.Delete(input);
            }
        });
    }
}

// Stand-in for the calculation kernel of Scage: the real kernel is an engine that is not rebuilt
// here. This console program reads the project file it is given, computes every value from that
// input with the textbook simplifications named in Section.cs and beside each result, and writes
// the result files where Providers.Files.Results reads them (the folder named after the
// ProjectFilePath stored in the input, the temp folder when it is empty).
//
//   dotnet ScageKernel.dll <input.scg> module1|module2 [--all-cases] [--all-envelopes]
//
// module1: the preliminary design cases, and the file's section calculator when it holds one.
// module2: the cage cases, phase by phase, for every envelope or the selected one only.
// Without --all-cases only the current case is calculated. Bad input ends the program with exit
// code 1 and a message on the standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;

namespace ScageKernel;

internal static class Program
{
    private static int Main(string[] args)
    {
        try
        {
            if (args.Length < 2 || args[1] is not ("module1" or "module2"))
                throw new ArgumentException("usage: ScageKernel <input.scg> module1|module2 [--all-cases] [--all-envelopes]");
            var file = ScageXml.Read<IScageFile>(args[0]);
            var path = file.ProjectInfos.ProjectFilePath;
            var allCases = args.Contains("--all-cases");
            var current = file.ProjectCaseManager.CurrentCase;
            List<IScageCase> cases = allCases ? file.ProjectCaseManager.Cases : current == null ? [] : [current];
            var calculator = args[1] == "module1" ? file.ReinforcedConcreteCalculator : null;
            if (!allCases && current == null && calculator == null)
                throw new InvalidDataException("the file has no current case to calculate");

            var kind = args[1] == "module1" ? EnumCaseType.CircularPreliminaryDesign : EnumCaseType.CircularCage;
            foreach (var scageCase in cases.Where(c => c.ScageProject.CaseType == kind))
            {
                if (kind == EnumCaseType.CircularCage)
                    CageCalculation.Run(scageCase, args.Contains("--all-envelopes"), path);
                else
                    PreliminaryDesignCalculation.Run(scageCase, path);
            }
            if (calculator != null)
                CalculatorCalculation.Run(calculator, path);
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.Message);
            return 1;
        }
    }
}

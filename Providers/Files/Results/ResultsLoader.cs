using System.Linq;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Calculator;

namespace Providers.Files.Results;

/// <summary>
/// The calculator's results: the kernel writes the calculator back with a Result on each load.
/// </summary>
public class CalculatorFileResultProvider : ScageFileResultProvider<ReinforcedConcreteCalculator>
{
    public const string CaseId = "Calculator";
    public const string Kind = "CalculatorResults";

    public CalculatorFileResultProvider(string? projectFilePath) : base(projectFilePath, CaseId, Kind) { }
}

/// <summary>
/// Attaches the result files of the current case (or of the calculator) to the model; each
/// method returns false when the calculation has written no result.
/// </summary>
public static class ResultsLoader
{
    /// <summary>
    /// Module 2: each phase result goes to its phase's envelope (matched by PhaseSourceId), the
    /// whole to the cage with its offset length. Earlier results are dropped first.
    /// </summary>
    public static bool LoadCageResults(IScageFile file)
    {
        var scageCase = file.ProjectCaseManager.CurrentCase;
        if (scageCase == null)
            return false;
        var cageResults = new RectangularCageFileResultProvider(file.ProjectInfos.ProjectFilePath, scageCase.Id).GetResults();
        if (cageResults is null)
            return false;
        var phasage = scageCase.ScageProject.Phasage;
        foreach (var envelope in phasage.Envelopes)
            envelope.Module2Results.Clear();
        foreach (var phaseResult in cageResults.PhaseResults)
        {
            var phase = phasage.Phases.FindFirst(p => p.PhaseSourceId == phaseResult.Phase.PhaseSourceId);
            phaseResult.Phase = phase;
            phase.RefEnvelope?.Module2Results.Add(phaseResult);
        }
        scageCase.ScageProject.Cage.CageProperties.Offset = cageResults.OffsetLength;
        scageCase.ScageProject.Cage.CageResults = cageResults;
        return true;
    }

    /// <summary>Module 1: the pile preliminary design and the interaction diagram generator results.</summary>
    public static bool LoadPreliminaryDesignResults(IScageFile file)
    {
        var scageCase = file.ProjectCaseManager.CurrentCase;
        if (scageCase == null)
            return false;
        var path = file.ProjectInfos.ProjectFilePath;
        var design = scageCase.ScageProject.CircularPreliminaryDesign;
        design.PilePreliminaryDesignResults = new CircularPrelimDesignFileResultProvider(path, scageCase.Id).GetResults();
        design.InteractionDiagramGeneratorPreliminaryDesignResults = new CircularInteractionDiagramFileResultProvider(path, scageCase.Id).GetResults();
        return design.PilePreliminaryDesignResults != null || design.InteractionDiagramGeneratorPreliminaryDesignResults != null;
    }

    /// <summary>The calculator: each load gets the result of the load at the same place.</summary>
    public static bool LoadCalculatorResults(IScageFile file)
    {
        var calculator = file.ReinforcedConcreteCalculator;
        var calculated = new CalculatorFileResultProvider(file.ProjectInfos.ProjectFilePath).GetResults();
        if (calculator == null || calculated == null)
            return false;
        foreach (var (line, calculatedLine) in calculator.DesignLines.Zip(calculated.DesignLines))
        {
            foreach (var (load, calculatedLoad) in line.Loads.Zip(calculatedLine.Loads))
                load.Result = calculatedLoad.Result;
        }
        return true;
    }
}

using System.IO;
using Providers.Files;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;

namespace Providers.Files.Results;

/// <summary>
/// Where the calculation writes its result files: a folder named after the project file
/// ("project.results", or "Scage.results" in the temp folder for a project not saved yet), one
/// sub-folder per case id, one XML file per kind of result.
/// </summary>
public static class ResultPaths
{
    public static string CaseFolder(string? projectFilePath, string caseId)
    {
        var folder = string.IsNullOrEmpty(projectFilePath)
            ? Path.Combine(Path.GetTempPath(), "Scage.results")
            : projectFilePath + ".results";
        return Path.Combine(folder, caseId);
    }

    public static string ResultFile(string? projectFilePath, string caseId, string kind) =>
        Path.Combine(CaseFolder(projectFilePath, caseId), kind + ".xml");
}

/// <summary>
/// Reads one kind of result of one case; GetResults gives null when the calculation has not
/// written it.
/// </summary>
public abstract class ScageFileResultProvider<T> where T : class
{
    private readonly string _path;

    protected ScageFileResultProvider(string? projectFilePath, string caseId, string kind)
    {
        _path = ResultPaths.ResultFile(projectFilePath, caseId, kind);
    }

    /// <summary>Reads the results from the given file, or from the case's result file when null.</summary>
    public T? GetResults(string? path = null)
    {
        path ??= _path;
        return File.Exists(path) ? ScageXml.Read<T>(path) : null;
    }
}

public class RectangularCageFileResultProvider : ScageFileResultProvider<CageResults>
{
    public const string Kind = "CageResults";

    public RectangularCageFileResultProvider(string? projectFilePath, string caseId) : base(projectFilePath, caseId, Kind) { }
}

public class CircularPrelimDesignFileResultProvider : ScageFileResultProvider<IModule1CircularPreliminaryDesignResults>
{
    public const string Kind = "PilePreliminaryDesign";

    public CircularPrelimDesignFileResultProvider(string? projectFilePath, string caseId) : base(projectFilePath, caseId, Kind) { }
}

public class CircularInteractionDiagramFileResultProvider : ScageFileResultProvider<IModule1CircularInteractionDiagramResults>
{
    public const string Kind = "InteractionDiagramGenerator";

    public CircularInteractionDiagramFileResultProvider(string? projectFilePath, string caseId) : base(projectFilePath, caseId, Kind) { }
}

using ScageBusinessLibrary.Calculator;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;

namespace ScageBusinessLibrary;

/// <summary>
/// A project file (.scg): its infos, its cases and the section calculator.
/// </summary>
public interface IScageFile
{
    IProjectInfos ProjectInfos { get; set; }
    CaseManager ProjectCaseManager { get; set; }
    ReinforcedConcreteCalculator? ReinforcedConcreteCalculator { get; set; }
}

public class ScageFile : IScageFile
{
    public IProjectInfos ProjectInfos { get; set; } = new ProjectInfos();
    public CaseManager ProjectCaseManager { get; set; } = new();
    public ReinforcedConcreteCalculator? ReinforcedConcreteCalculator { get; set; }
}

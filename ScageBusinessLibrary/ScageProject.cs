using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Materials;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.PreliminaryDesign;

namespace ScageBusinessLibrary;

public enum EnumCaseType
{
    CircularCage,
    CircularPreliminaryDesign
}

/// <summary>
/// The model of one case: its kind, materials, phasage and cage, or its preliminary design.
/// </summary>
public interface IScageProject
{
    EnumCaseType CaseType { get; set; }
    /// <summary>Cages are calculated phase by phase; every other kind case by case.</summary>
    bool HasPhases { get; }
    Concrete Concrete { get; set; }
    Steel Steel { get; set; }
    ProjectPhasage Phasage { get; set; }
    CircularCage CircularCage { get; set; }
    Cage Cage { get; set; }
    CircularPreliminaryDesign CircularPreliminaryDesign { get; set; }
}

public class ScageProject : IScageProject
{
    public EnumCaseType CaseType { get; set; }
    public bool HasPhases => CaseType == EnumCaseType.CircularCage;
    public Concrete Concrete { get; set; } = new();
    public Steel Steel { get; set; } = new();
    public ProjectPhasage Phasage { get; set; } = new();
    public CircularCage CircularCage { get; set; } = new();
    public Cage Cage { get; set; } = new();
    public CircularPreliminaryDesign CircularPreliminaryDesign { get; set; } = new();
}

using System.Collections.Generic;
using ScageBusinessLibrary.Phasage;

namespace ScageBusinessLibrary.Results;

/// <summary>
/// Module 2 results of a cage: one entry per calculated phase, and the offset length (m).
/// </summary>
public class CageResults
{
    public List<PhaseResult> PhaseResults { get; set; } = new();
    public double OffsetLength { get; set; }
}

public class PhaseResult
{
    public Phase Phase { get; set; } = new();
    public List<LevelResult> Levels { get; set; } = new();
}

/// <summary>
/// Check of the cage at one level of one phase: mobilisation ratios (1 = capacity reached),
/// combined moment (kN.m) and shear (kN), stresses (MPa) and crack width (mm).
/// </summary>
public class LevelResult
{
    public double Level { get; set; }
    public double TauFlexuralMobilised { get; set; }
    public double MCombined { get; set; }
    public double TauShearMobilised { get; set; }
    public double VCombined { get; set; }
    public double TensileSteelStress { get; set; }
    public double ConcreteCompressiveStress { get; set; }
    public double CrackWidth { get; set; }
}

using System.Collections.Generic;
using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Materials;
using ScageBusinessLibrary.Results.Circular;

namespace ScageBusinessLibrary.Calculator;

public enum EnumSectionShape
{
    Rectangular,
    TSection,
    Circular
}

/// <summary>
/// The section calculator: one section (dimensions in m), its materials and its design lines.
/// Rectangular: Width x Height. T: flange FlangeWidth x FlangeThickness over a web Width x Height
/// (Height is the total height). Circular: Diameter.
/// </summary>
public class ReinforcedConcreteCalculator
{
    public EnumSectionShape SectionShape { get; set; }
    public double Width { get; set; } = 0.5;
    public double Height { get; set; } = 0.8;
    public double FlangeWidth { get; set; } = 1.2;
    public double FlangeThickness { get; set; } = 0.2;
    public double Diameter { get; set; } = 1.0;
    public Concrete Concrete { get; set; } = new();
    public Steel Steel { get; set; } = new();
    public List<DesignLine> DesignLines { get; set; } = new();
}

/// <summary>
/// A design line at a level (m): its reinforcement (bottom and top steel areas in cm² at Cover m
/// from the faces, or positioned bars for a circular section) and its loads.
/// </summary>
public class DesignLine
{
    public string Name { get; set; } = "";
    public double Level { get; set; }
    public double BottomSteelArea { get; set; }
    public double TopSteelArea { get; set; }
    public double Cover { get; set; } = 0.05;
    public LongitudinalBarGroup Bars { get; set; } = new();
    public bool CheckCrackOpening { get; set; }
    public List<CalculatorLoad> Loads { get; set; } = new();
}

/// <summary>N (kN, compression positive), M (kN.m, tension at the bottom), V (kN).</summary>
public class CalculatorLoad
{
    public string Name { get; set; } = "";
    public double N { get; set; }
    public double M { get; set; }
    public double V { get; set; }
    public LoadResult? Result { get; set; }
}

/// <summary>
/// Results of one load: ULS and SLS interaction diagrams; strains (‰) on the top and bottom
/// faces and neutral axis depth (m) at ULS and SLS; SLS stresses (MPa); bending ratio; shear
/// capacity (kN) and ratio; crack width (mm).
/// </summary>
public class LoadResult
{
    public List<DiagramPoint> UlsDiagram { get; set; } = new();
    public List<DiagramPoint> SlsDiagram { get; set; } = new();
    public double UlsTopStrain { get; set; }
    public double UlsBottomStrain { get; set; }
    public double UlsNeutralAxisDepth { get; set; }
    public double SlsTopStrain { get; set; }
    public double SlsBottomStrain { get; set; }
    public double SlsNeutralAxisDepth { get; set; }
    public double SlsConcreteStress { get; set; }
    public double SlsSteelStress { get; set; }
    public double BendingRatio { get; set; }
    public double ShearCapacity { get; set; }
    public double ShearRatio { get; set; }
    public double CrackWidth { get; set; }
}

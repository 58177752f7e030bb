using System.Collections.Generic;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.Results.Circular;

/// <summary>Pile preliminary design: one synthesis line per pile.</summary>
public interface IModule1CircularPreliminaryDesignResults
{
    List<PileSynthesisLine> Lines { get; set; }
}

public class Module1CircularPreliminaryDesignResults : IModule1CircularPreliminaryDesignResults
{
    public List<PileSynthesisLine> Lines { get; set; } = new();
}

/// <summary>Interaction diagram generator: one line per searched diameter.</summary>
public interface IModule1CircularInteractionDiagramResults
{
    List<DiameterResultLine> Lines { get; set; }
}

public class Module1CircularInteractionDiagramResults : IModule1CircularInteractionDiagramResults
{
    public List<DiameterResultLine> Lines { get; set; } = new();
}

/// <summary>
/// A pile section: diameter (m), bars (count, diameter in mm), steel ratio (%), and the
/// interaction diagram of each situation.
/// </summary>
public class DiameterResultLine
{
    public double Diameter { get; set; }
    public int BarCount { get; set; }
    public double BarDiameter { get; set; }
    public double SteelRatio { get; set; }
    public List<SituationDiagram> Diagrams { get; set; } = new();
}

/// <summary>The section chosen for a pile and its highest work ratio over its torsors.</summary>
public class PileSynthesisLine : DiameterResultLine
{
    public string PileName { get; set; } = "";
    public double WorkRatio { get; set; }
}

/// <summary>Capacity curve (N kN, M kN.m) of one situation, with the torsors checked against it.</summary>
public class SituationDiagram
{
    public string Situation { get; set; } = "";
    public EnumSlsUls LimitState { get; set; }
    public List<DiagramPoint> Curve { get; set; } = new();
    public List<Torsor> Torsors { get; set; } = new();
}

public class DiagramPoint
{
    public double N { get; set; }
    public double M { get; set; }
}

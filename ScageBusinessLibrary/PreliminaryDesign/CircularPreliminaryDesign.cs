using System.Collections.Generic;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.PreliminaryDesign;

/// <summary>
/// Inputs and results of the pile preliminary design and of the interaction diagram generator.
/// </summary>
public class CircularPreliminaryDesign
{
    public PreliminaryDesignSearchParameters SearchParameters { get; set; } = new();
    public List<PileTorsors> Piles { get; set; } = new();
    public PreliminaryDesignSearchParameters GeneratorSearchParameters { get; set; } = new();
    public List<Torsor> GeneratorTorsors { get; set; } = new();
    public IModule1CircularPreliminaryDesignResults? PilePreliminaryDesignResults { get; set; }
    public IModule1CircularInteractionDiagramResults? InteractionDiagramGeneratorPreliminaryDesignResults { get; set; }
}

/// <summary>
/// The sections searched: pile diameters (m), concrete cover to the bar axis (m), bar diameters
/// (mm) and bar counts.
/// </summary>
public class PreliminaryDesignSearchParameters
{
    public List<double> Diameters { get; set; } = new();
    public double Cover { get; set; } = 0.07;
    public List<double> BarDiameters { get; set; } = new();
    public int MinBarCount { get; set; } = 6;
    public int MaxBarCount { get; set; } = 40;
}

public class PileTorsors
{
    public string PileName { get; set; } = "";
    public List<Torsor> Torsors { get; set; } = new();
}

/// <summary>Efforts of one situation at one limit state: N (kN, compression positive), M (kN.m), V (kN).</summary>
public class Torsor
{
    public string Situation { get; set; } = "";
    public EnumSlsUls LimitState { get; set; }
    public double N { get; set; }
    public double M { get; set; }
    public double V { get; set; }
}

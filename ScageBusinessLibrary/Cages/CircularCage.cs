using System.Collections.Generic;
using ScageBusinessLibrary.Results;

namespace ScageBusinessLibrary.Cages;

/// <summary>
/// The reinforcement cage of a circular pile of diameter Diameter (m), made of elements from top
/// to bottom.
/// </summary>
public class CircularCage
{
    // The default element of a new project: a ring of bars and one zone of hoops.
    private const int DefaultBarCount = 16;
    private const double DefaultBarDiameter = 25;
    private const double DefaultEdgeDistance = 0.075;
    private const double DefaultHoopDiameter = 12;
    private const double DefaultHoopSpacing = 0.2;

    public double Diameter { get; set; } = 1.0;
    public List<CircularCageElement> Elements { get; set; } = new();

    /// <summary>Adds the default element from ztop down to zbottom (m).</summary>
    public void AddDefaultElement(double ztop, double zbottom)
    {
        var bars = new LongitudinalBarGroup();
        for (var i = 0; i < DefaultBarCount; i++)
            bars.Bars.Add(new PositionedBar { EdgeDistance = DefaultEdgeDistance, Angle = i * 360.0 / DefaultBarCount, Diameter = DefaultBarDiameter });
        Elements.Add(new CircularCageElement
        {
            Ztop = ztop,
            Zbottom = zbottom,
            LongitudinalBars = { bars },
            TransversalZones = { new TransversalZone { Ztop = ztop, Spacing = DefaultHoopSpacing, Diameter = DefaultHoopDiameter } }
        });
    }
}

/// <summary>One element between its top and bottom levels (m).</summary>
public class CircularCageElement
{
    public double Ztop { get; set; }
    public double Zbottom { get; set; }
    public List<LongitudinalBarGroup> LongitudinalBars { get; set; } = new();
    public List<TransversalZone> TransversalZones { get; set; } = new();
}

public class LongitudinalBarGroup
{
    public List<PositionedBar> Bars { get; set; } = new();
}

/// <summary>A longitudinal bar: distance from the pile edge to its axis (m), angle (°), diameter (mm).</summary>
public class PositionedBar
{
    public double EdgeDistance { get; set; }
    public double Angle { get; set; }
    public double Diameter { get; set; }
}

/// <summary>
/// Hoops from Ztop (m) down to the next zone or the element's bottom: spacing (m), hoops per
/// level and hoop diameter (mm).
/// </summary>
public class TransversalZone
{
    public double Ztop { get; set; }
    public double Spacing { get; set; }
    public int HoopsPerLevel { get; set; } = 1;
    public double Diameter { get; set; }
}

public class Cage
{
    public CageProperties CageProperties { get; set; } = new();
    public CageResults? CageResults { get; set; }
}

public class CageProperties
{
    /// <summary>Offset length (m), given by the calculation.</summary>
    public double Offset { get; set; }
}

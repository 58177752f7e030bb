using System;
using System.Linq;
using ScageBusinessLibrary.Cages;

namespace ViewModels.ViewModel.CircularCage;

/// <summary>Quantities of steel of a circular cage element (m, m², kg).</summary>
internal static class CircularCageGeometry
{
    /// <summary>Steel density, kg/m³.</summary>
    public const double SteelDensity = 7850;

    /// <summary>Cross-section area (m²) of a bar of the given diameter (mm).</summary>
    public static double BarArea(double diameter) => Math.PI * Math.Pow(diameter / 1000, 2) / 4;

    /// <summary>Cross-section area (m²) of all the longitudinal bars of the element.</summary>
    public static double LongitudinalArea(CircularCageElement element) =>
        element.LongitudinalBars.SelectMany(g => g.Bars).Sum(b => BarArea(b.Diameter));

    /// <summary>A zone runs from its Ztop down to the next zone's Ztop, or to the element's bottom.</summary>
    public static double ZoneBottom(CircularCageElement element, TransversalZone zone) =>
        element.TransversalZones.Select(z => z.Ztop).Where(z => z < zone.Ztop).Append(element.Zbottom).Max();

    /// <summary>
    /// Hoop levels of a zone: one at its top, then one every spacing down to its bottom
    /// (floor(height / spacing) + 1; the small tolerance keeps 0.6 / 0.2 at 3).
    /// </summary>
    public static int HoopLevels(CircularCageElement element, TransversalZone zone) =>
        (int)Math.Floor((zone.Ztop - ZoneBottom(element, zone)) / zone.Spacing + 1e-6) + 1;

    /// <summary>
    /// Steel mass (kg): the longitudinal bars run the element's height; each hoop is the circle
    /// through the axes of the outermost bars (radius = pile radius - smallest edge distance).
    /// </summary>
    public static double SteelMass(CircularCageElement element, double pileDiameter)
    {
        var longitudinal = LongitudinalArea(element) * (element.Ztop - element.Zbottom);
        var hoopRadius = pileDiameter / 2 - element.LongitudinalBars.SelectMany(g => g.Bars).Select(b => b.EdgeDistance).DefaultIfEmpty(0).Min();
        var hoops = element.TransversalZones.Sum(z => HoopLevels(element, z) * z.HoopsPerLevel * 2 * Math.PI * hoopRadius * BarArea(z.Diameter));
        return (longitudinal + hoops) * SteelDensity;
    }
}

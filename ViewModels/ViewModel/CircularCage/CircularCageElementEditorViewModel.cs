/*
 * Turns one cage element of the model into a read-only table row. Levels and height in metres
 * become Length values, and the steel mass comes from CircularCageGeometry.SteelMass using the
 * pile diameter. Every value is computed once in the constructor, so a change in the model needs a
 * new row.
 */
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Options;
using UnitsNet;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularCage;

/// <summary>One element of the cage table, numbered from 1, read from the model.</summary>
public class CircularCageElementEditorViewModel : ICircularCageElementEditorViewModel
{
    public CircularCageElementEditorViewModel(CircularCageElement element, int number, double pileDiameter, EnumUnitSystem unitSystem)
    {
        Number = number;
        Ztop = Length.FromMeters(element.Ztop);
        Zbottom = Length.FromMeters(element.Zbottom);
        // The height is Ztop minus Zbottom: a top at 12 m and a bottom at 4 m give 8 m.
        Height = Length.FromMeters(element.Ztop - element.Zbottom);
        TotalMass = Mass.FromKilograms(CircularCageGeometry.SteelMass(element, pileDiameter));
        LengthUnit = UnitLabels.Length(unitSystem);
        LongitudinalBars = element.LongitudinalBars.Select(g => new CircularLongitudinalBarViewModel(g, unitSystem)).ToList();
        // Each zone's level count depends on where the next zone starts. For example, a zone
        // running from 0.6 m down to 0 at 0.2 m spacing gives floor(3) + 1 = 4 levels.
        TransversalZones = element.TransversalZones
            .Select(z => new CircularTransversalZoneViewModel(z, CircularCageGeometry.HoopLevels(element, z)))
            .ToList();
    }

    public int Number { get; }
    public Length? Ztop { get; }
    public Length? Zbottom { get; }
    public Length Height { get; }
    public Mass TotalMass { get; }
    public string LengthUnit { get; }
    public IReadOnlyList<ICircularLongitudinalBarViewModel> LongitudinalBars { get; }
    public IReadOnlyList<ICircularTransversalZoneViewModel> TransversalZones { get; }
}

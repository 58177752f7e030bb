/*
 * Shows one group of longitudinal bars as rows numbered from 1 in the group's order. Each row
 * holds the bar's edge distance in metres as a Length, its angle in degrees as an Angle, and a
 * name built from its diameter.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Options;
using UnitsNet;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularCage;

public class CircularLongitudinalBarViewModel : ICircularLongitudinalBarViewModel
{
    public CircularLongitudinalBarViewModel(LongitudinalBarGroup group, EnumUnitSystem unitSystem)
    {
        CentimeterLengthUnit = UnitLabels.Centimeter(unitSystem);
        BarItems = group.Bars.Select((bar, i) => new PositionedBarTypeViewModel(bar, i + 1)).ToList();
    }

    public string CentimeterLengthUnit { get; }

    public IReadOnlyList<IPositionedBarTypeViewModel> BarItems { get; }
}

public class PositionedBarTypeViewModel : IPositionedBarTypeViewModel
{
    public PositionedBarTypeViewModel(PositionedBar bar, int number)
    {
        Number = number;
        EdgeDistance = Length.FromMeters(bar.EdgeDistance);
        Alpha = Angle.FromDegrees(bar.Angle);
        // Name is also used for the hoops of the transversal zones, so both tables name bars
        // alike. Invariant culture keeps a 12.5 mm bar as HA12.5 in any locale.
        BarType = Name(bar.Diameter);
    }

    public int Number { get; }
    public Length? EdgeDistance { get; }
    public Angle? Alpha { get; }
    public string BarType { get; }

    /// <summary>A high-bond bar's name from its diameter in mm, e.g. "HA25".</summary>
    public static string Name(double diameter) => "HA" + diameter.ToString(CultureInfo.InvariantCulture);
}

using System.Globalization;
using System.Linq;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.PreliminaryDesign;
using UnitsNet;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>The sections searched, as printed: lengths in the project's length unit, bars by name.</summary>
public class SearchParametersViewModel
{
    public SearchParametersViewModel(PreliminaryDesignSearchParameters parameters, EnumUnitSystem unitSystem)
    {
        LengthUnit = UnitLabels.Length(unitSystem);
        Diameters = string.Join(" ; ", parameters.Diameters.Select(d => ToLengthUnit(d, unitSystem).ToString("0.###", CultureInfo.CurrentCulture)));
        Cover = ToLengthUnit(parameters.Cover, unitSystem);
        BarDiameters = string.Join(" ; ", parameters.BarDiameters.Select(PositionedBarTypeViewModel.Name));
        MinBarCount = parameters.MinBarCount;
        MaxBarCount = parameters.MaxBarCount;
    }

    public string LengthUnit { get; }
    public string Diameters { get; }
    public double Cover { get; }
    public string BarDiameters { get; }
    public int MinBarCount { get; }
    public int MaxBarCount { get; }

    /// <summary>A length in m, in the unit system's length unit (m or ft).</summary>
    public static double ToLengthUnit(double meters, EnumUnitSystem unitSystem) =>
        unitSystem == EnumUnitSystem.Metric ? meters : Length.FromMeters(meters).Feet;
}

/*
 * Maps a unit system to the unit symbols shown next to values. Metric gets SI symbols, and any
 * other EnumUnitSystem value gets imperial ones.
 */
using ScageBusinessLibrary.Options;

namespace ViewModels.ViewModel.Shared;

/// <summary>The unit symbols a unit system shows (see Providers.DataFormater for the values).</summary>
public static class UnitLabels
{
    public static string Length(EnumUnitSystem unitSystem) => unitSystem == EnumUnitSystem.Metric ? "m" : "ft";

    public static string Centimeter(EnumUnitSystem unitSystem) => unitSystem == EnumUnitSystem.Metric ? "cm" : "in";

    public static string Mass(EnumUnitSystem unitSystem) => unitSystem == EnumUnitSystem.Metric ? "kg" : "lb";

    public static string Force(EnumUnitSystem unitSystem) => unitSystem == EnumUnitSystem.Metric ? "N" : "lbf";

    /// <summary>
    /// Torque pairs the force and length symbols: N.mm for Metric, lbf.in otherwise.
    /// </summary>
    public static string Torque(EnumUnitSystem unitSystem) => unitSystem == EnumUnitSystem.Metric ? "N.mm" : "lbf.in";
}

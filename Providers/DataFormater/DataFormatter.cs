/*
 * Turns a UnitsNet quantity into text in the unit of a unit system. Each Formater overload checks
 * that the format suits the quantity's type and throws ArgumentException at once when it does not.
 * Otherwise it returns a Formater whose closure captures the value and picks the metric or
 * imperial unit and the number of decimals. Get runs that closure on each call and appends the
 * suffix.
 */
using System;
using System.Globalization;
using ScageBusinessLibrary.Options;
using UnitsNet;

namespace Providers.DataFormater;

public enum EnumDataFormat
{
    /// <summary>Length in m (ft) to the millimetre: 3 decimals.</summary>
    MeterMillimeterString,
    /// <summary>Mass in kg (lb), 1 decimal.</summary>
    KilogramMass,
    /// <summary>Torque in N.mm (lbf.in), no decimal.</summary>
    NewtonMillimeterTorque,
    /// <summary>Force in N (lbf), no decimal.</summary>
    NewtonForce,
    /// <summary>Length in cm (in), 1 decimal.</summary>
    Digits1
}

/// <summary>Text of a value in the unit of a project's unit system, followed by a suffix.</summary>
public interface IDataFormater<T>
{
    string Get(EnumUnitSystem unitSystem, string suffix);
}

public static class DataFormatter
{
    /// <summary>
    /// For example, 1.5 m with MeterMillimeterString gives "1.500" in Metric and "4.921" (1.5 /
    /// 0.3048 ft) in Imperial.
    /// </summary>
    public static IDataFormater<Length> Formater(Length value, EnumDataFormat format) => format switch
    {
        EnumDataFormat.MeterMillimeterString => new Formater<Length>(u => u == EnumUnitSystem.Metric ? Text(value.Meters, 3) : Text(value.Feet, 3)),
        EnumDataFormat.Digits1 => new Formater<Length>(u => u == EnumUnitSystem.Metric ? Text(value.Centimeters, 1) : Text(value.Inches, 1)),
        _ => throw Unsupported(format, value)
    };

    public static IDataFormater<Mass> Formater(Mass value, EnumDataFormat format) => format == EnumDataFormat.KilogramMass
        ? new Formater<Mass>(u => u == EnumUnitSystem.Metric ? Text(value.Kilograms, 1) : Text(value.Pounds, 1))
        : throw Unsupported(format, value);

    public static IDataFormater<Torque> Formater(Torque value, EnumDataFormat format) => format == EnumDataFormat.NewtonMillimeterTorque
        ? new Formater<Torque>(u => u == EnumUnitSystem.Metric ? Text(value.NewtonMillimeters, 0) : Text(value.PoundForceInches, 0))
        : throw Unsupported(format, value);

    public static IDataFormater<Force> Formater(Force value, EnumDataFormat format) => format == EnumDataFormat.NewtonForce
        ? new Formater<Force>(u => u == EnumUnitSystem.Metric ? Text(value.Newtons, 0) : Text(value.PoundsForce, 0))
        : throw Unsupported(format, value);

    /// <summary>
    /// Fixed-point rounding uses the current culture's decimal separator, so the same value can
    /// print as "1.5" or "1,5" depending on the machine.
    /// </summary>
    private static string Text(double value, int decimals) => value.ToString("F" + decimals, CultureInfo.CurrentCulture);

    /// <summary>
    /// This is returned rather than thrown so that the overloads can use it inside their throw
    /// expressions.
    /// </summary>
    private static ArgumentException Unsupported(EnumDataFormat format, IQuantity value) =>
        new($"{format} does not apply to {value.GetType().Name}", nameof(format));
}

internal class Formater<T> : IDataFormater<T>
{
    /// <summary>
    /// The closure makes the choice of unit, and any unit system other than Metric takes the
    /// imperial branch.
    /// </summary>
    private readonly Func<EnumUnitSystem, string> _text;

    public Formater(Func<EnumUnitSystem, string> text)
    {
        _text = text;
    }

    public string Get(EnumUnitSystem unitSystem, string suffix) => _text(unitSystem) + suffix;
}

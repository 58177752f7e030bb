/*
 * Builds the parts of printed flow-document tables: column headers and text runs for cells. Every
 * run shares one style: size 10, black, on the baseline. Headers are bold and cells use normal
 * weight, so tables built from these helpers look alike. Header labels are fetched from the
 * localization provider by key. Quantity cells pass the value through a data formatter chosen for
 * its unit kind, and the result is then rendered in the project's unit system.
 */
using Providers.DataFormater;

using ScageBusinessLibrary.Options;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using SolnerexLibrary.Localisation;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;

using UnitsNet;

namespace Scage.Printing.Sections
{
    internal static class Renderer
    {
        /// <summary>
        /// Single-line header whose only title line is the localized label. Values in this column
        /// are right-aligned, whereas the two-line overload centres them.
        /// </summary>
        internal static Column GetTitle(string keyLabel, double width) =>
            new()
            {
                DataHorizontalAlignment = TextAlignment.Right,
                TitleHorizontalAlignment = TextAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Width = width,
                TitleLines = new List<List<IRunFormattedText>>
                {
                    new(){
                        new RunFormattedText()
                        {
                            BaseLineAlignment= BaselineAlignment.Baseline,
                            FontSize = 10,
                            FontWeight = FontWeights.Bold,
                            Foreground = Brushes.Black,
                            Text = LocalizationProvider.Get(keyLabel)
                            }
                        }
                    }
            };
        /// <summary>
        /// Two-line header: the first inner list holds the localized label and the second holds the
        /// unit text. The unit text is used as given, without localization, and the column's data
        /// is centred.
        /// </summary>
        internal static Column GetTitle(string keyLabel, string unitstring, double width) =>
            new()
            {
                VerticalAlignment = VerticalAlignment.Center,
                DataHorizontalAlignment = TextAlignment.Center,
                TitleHorizontalAlignment = TextAlignment.Center,
                Width = width,
                TitleLines = new List<List<IRunFormattedText>>
                {
                    new(){
                        new RunFormattedText()
                        {
                            BaseLineAlignment= BaselineAlignment.Baseline,
                            FontSize = 10,
                            FontWeight = FontWeights.Bold,
                            Foreground = Brushes.Black,
                            Text = LocalizationProvider.Get(keyLabel)
                            }
                    },
                    new(){
                        new RunFormattedText()
                        {
                            BaseLineAlignment= BaselineAlignment.Baseline,
                            FontSize = 10,
                            FontWeight = FontWeights.Bold,
                            Foreground = Brushes.Black,
                            Text = unitstring
                        }                             
                    }
                    }
            };
        /// <summary>
        /// Plain text cell, used as is with no localization or formatting.
        /// </summary>
        internal static IRunFormattedText GetFormattedCell(string text) =>
            new RunFormattedText()
            {
                BaseLineAlignment = BaselineAlignment.Baseline,
                FontSize = 10,
                FontWeight = FontWeights.Normal,
                Foreground = Brushes.Black,
                Text = text
            };
        /// <summary>
        /// Writes the angle in degrees through double.ToString() in the current culture, with no
        /// fixed number of decimals applied.
        /// </summary>
        internal static IRunFormattedText GetFormattedCell(Angle angle) =>
            new RunFormattedText()
            {
                BaseLineAlignment = BaselineAlignment.Baseline,
                FontSize = 10,
                FontWeight = FontWeights.Normal,
                Foreground = Brushes.Black,
                Text = angle.Degrees.ToString(),
            };
        /// <summary>
        /// Integer cell written with int.ToString() in the current culture.
        /// </summary>
        internal static IRunFormattedText GetFormattedCell(int i) =>
            new RunFormattedText()
            {
                BaseLineAlignment = BaselineAlignment.Baseline,
                FontSize = 10,
                FontWeight = FontWeights.Normal,
                Foreground = Brushes.Black,
                Text = i.ToString(),
            };
        /// <summary>
        /// Length cell: the formatter wraps the length, and its Get call picks the text for the
        /// project's unit system.
        /// </summary>
        internal static IRunFormattedText GetFormattedCell(Length l, IProjectInfos projectInfos, Func<Length, IDataFormater<Length>> formater = null)
        {
            // When the formatter is omitted or null, the metre/millimetre string format is used.
            // Passing a lambda that uses another EnumDataFormat changes only how this cell is
            // written.
            formater ??= x => DataFormatter.Formater(x, EnumDataFormat.MeterMillimeterString);
            return new RunFormattedText()
            {
                BaseLineAlignment = BaselineAlignment.Baseline,
                FontSize = 10,
                FontWeight = FontWeights.Normal,
                Foreground = Brushes.Black,
                Text = formater(l)
                    .Get(projectInfos.UnitSystem, "")
            };
        }
        /// <summary>
        /// Mass cell, always formatted with the kilogram format; unlike the length overload, it has
        /// no way to choose another format.
        /// </summary>
        internal static IRunFormattedText GetFormattedCell(Mass m, IProjectInfos projectInfos)
        {
            return new RunFormattedText()
            {
                BaseLineAlignment = BaselineAlignment.Baseline,
                FontSize = 10,
                FontWeight = FontWeights.Normal,
                Foreground = Brushes.Black,
                Text = DataFormatter.Formater(m, EnumDataFormat.KilogramMass)
                    .Get(projectInfos.UnitSystem, "")
            };
        }
        /// <summary>
        /// Torque cell using the newton-millimetre format, resolved for the project's unit system.
        /// </summary>
        internal static IRunFormattedText GetFormattedCell(Torque t, IProjectInfos projectInfos)
        {
            return new RunFormattedText()
            {
                BaseLineAlignment = BaselineAlignment.Baseline,
                FontSize = 10,
                FontWeight = FontWeights.Normal,
                Foreground = Brushes.Black,
                Text = DataFormatter.Formater(t, EnumDataFormat.NewtonMillimeterTorque)
                    .Get(projectInfos.UnitSystem, "")
            };
        }
        /// <summary>
        /// Force cell using the newton format. Like every quantity overload, it reads
        /// projectInfos.UnitSystem, so projectInfos must not be null.
        /// </summary>
        internal static IRunFormattedText GetFormattedCell(Force f, IProjectInfos projectInfos)
        {
            return new RunFormattedText()
            {
                BaseLineAlignment = BaselineAlignment.Baseline,
                FontSize = 10,
                FontWeight = FontWeights.Normal,
                Foreground = Brushes.Black,
                Text = DataFormatter.Formater(f, EnumDataFormat.NewtonForce)
                    .Get(projectInfos.UnitSystem, "")
            };
        }
    }
}

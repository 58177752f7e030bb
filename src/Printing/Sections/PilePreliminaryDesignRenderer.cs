/*
 * Builds the flow-document tables printed for the pile preliminary design: a torsor table that
 * starts with a pile column, and a synthesis table with one row per result line. Each table is a
 * DataTable whose Columns are filled first through Renderer.GetTitle, with unit labels taken from
 * the project's unit system, and whose DataLines are then filled with Row objects built from
 * Renderer.GetFormattedCell. GetTorsorTable and GetTorsorLine are meant to be used as a pair, so
 * the same two members can also build a torsor table with no pile column.
 */
using System.Collections.Generic;
using System.Globalization;
using ScageBusinessLibrary.Options;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.Shared;

namespace Scage.Printing.Sections;

/// <summary>
/// Turns the pile preliminary design view models into flow-document tables: the torsors of each
/// pile and the synthesis of the results. Header columns and row cells are added in the same order.
/// </summary>
internal static class PilePreliminaryDesignRenderer
{
    /// <summary>One row per torsor of each pile, in pile order.</summary>
    public static IDataTable GetTorsorListTableData(IPilePreliminaryDesignTabViewModel vm, IProjectInfos projectInfos)
    {
        // Passing withPile true here goes with the non-null pile name given to GetTorsorLine
        // below, so each row has five cells for the five headers.
        var dataTable = GetTorsorTable(projectInfos, withPile: true);
        // A pile with no torsors adds no row, so its name does not appear in the printed table.
        foreach (var pile in vm.Piles)
        {
            foreach (var torsor in pile.Torsors)
            {
                dataTable.DataLines.Add(GetTorsorLine(pile.PileName, torsor, projectInfos));
            }
        }
        return dataTable;
    }

    /// <summary>One row per pile: the section chosen for it and its work ratio.</summary>
    public static IDataTable GetTableSynthesisTableData(IPilePreliminaryDesignResultViewModel results, IProjectInfos projectInfos)
    {
        // Columns and DataLines are created here because they are filled with Add right after;
        // without them the first Add would fail on null.
        var dataTable = new DataTable()
        {
            Columns = new(),
            DataLines = new(),
        };
        dataTable.Columns.Add(Renderer.GetTitle("Pile", "", 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("Diameter", UnitLabels.Length(projectInfos.UnitSystem), 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("BarCount", "", 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("Bar", "", 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("SteelRatio", "%", 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("WorkRatio", "", 80.0));

        // A null SynthesisTable is treated as empty, which gives a table with headers and no rows.
        foreach (var line in results.SynthesisTable ?? [])
        {
            var row = new Row();
            row.Cells = [];
            row.Cells.Add(Renderer.GetFormattedCell(line.PileName));
            // The diameter uses the overload that takes projectInfos, in line with the length unit
            // shown in its header.
            row.Cells.Add(Renderer.GetFormattedCell(line.Diameter, projectInfos));
            row.Cells.Add(Renderer.GetFormattedCell(line.BarCount));
            // The bar is shown by the name PositionedBarTypeViewModel gives for its diameter in
            // millimetres.
            row.Cells.Add(Renderer.GetFormattedCell(PositionedBarTypeViewModel.Name(line.BarDiameter.Millimeters)));
            // F2 with the current culture keeps two decimals and the user's separator, so 1.234
            // prints as 1.23, or as 1,23 under a culture that uses a comma.
            row.Cells.Add(Renderer.GetFormattedCell(line.SteelRatio.ToString("F2", CultureInfo.CurrentCulture)));
            row.Cells.Add(Renderer.GetFormattedCell(line.WorkRatio.ToString("F2", CultureInfo.CurrentCulture)));
            dataTable.DataLines.Add(row);
        }
        return dataTable;
    }

    /// <summary>The columns of a torsor table: the pile when asked, the situation, N, M and V.</summary>
    internal static DataTable GetTorsorTable(IProjectInfos projectInfos, bool withPile)
    {
        var dataTable = new DataTable()
        {
            Columns = new(),
            DataLines = new(),
        };
        // withPile must match whether GetTorsorLine receives a pile name; if they disagree, every
        // cell shifts one column under the wrong header.
        if (withPile)
            dataTable.Columns.Add(Renderer.GetTitle("Pile", "", 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("Situation", "", 120.0));
        dataTable.Columns.Add(Renderer.GetTitle("N", UnitLabels.Force(projectInfos.UnitSystem), 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("M", UnitLabels.Torque(projectInfos.UnitSystem), 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("V", UnitLabels.Force(projectInfos.UnitSystem), 80.0));
        return dataTable;
    }

    /// <summary>
    /// Builds one row in GetTorsorTable's column order: the pile cell only when pileName is not
    /// null, then the situation followed by the limit state in brackets, then N, M and V formatted
    /// with projectInfos for their force and torque units.
    /// </summary>
    internal static IRow GetTorsorLine(string? pileName, TorsorViewModel torsor, IProjectInfos projectInfos)
    {
        var row = new Row();
        row.Cells = [];
        if (pileName != null)
            row.Cells.Add(Renderer.GetFormattedCell(pileName));
        row.Cells.Add(Renderer.GetFormattedCell(torsor.Situation + " (" + torsor.LimitState + ")"));
        row.Cells.Add(Renderer.GetFormattedCell(torsor.N, projectInfos));
        row.Cells.Add(Renderer.GetFormattedCell(torsor.M, projectInfos));
        row.Cells.Add(Renderer.GetFormattedCell(torsor.V, projectInfos));
        return row;
    }
}

/*
 * Builds the data for three printed tables about a circular cage: cage elements, longitudinal bars
 * and transversal zones. Each public method creates an empty DataTable and adds column headers
 * through Renderer.GetTitle, each with a label, a unit string and a number. It then walks one
 * collection of the given view model and appends one row per item, built by a matching private
 * line method. That line method must add its cells in the same order as the headers. Units come
 * from the parent view model, and the projectInfos argument is passed through to the number
 * formatting of the cells.
 */
using ScageBusinessLibrary.Options;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.CircularCage;

namespace Scage.Printing.Sections;

internal static class CircularCageRenderer
{
    public static IDataTable GetCagePropertiesTableData(
        ICircularCageEditorViewModel parent,
        IProjectInfos projectInfos)
    {
        // Columns and DataLines start as empty lists because Add is called on them right away.
        var dataTable = new DataTable()
        {
            Columns = new(),
            DataLines = new(),
        };
        // These five headers pair with the cells of GetCagePropertiesTableLine in order; the
        // "Element" column shows element.Number.
        dataTable.Columns.Add(Renderer.GetTitle("Element", "", 40.0));
        dataTable.Columns.Add(Renderer.GetTitle(nameof(ICircularCageElementEditorViewModel.Ztop), parent.LengthUnit, 80.0));
        dataTable.Columns.Add(Renderer.GetTitle(nameof(ICircularCageElementEditorViewModel.Zbottom), parent.LengthUnit, 80.0));
        dataTable.Columns.Add(Renderer.GetTitle(nameof(ICircularCageElementEditorViewModel.Height), parent.LengthUnit, 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("Mass", parent.MassUnit, 80.0));

        // There is one row per cage element, in collection order; an empty collection gives a
        // table with only its headers.
        foreach (ICircularCageElementEditorViewModel? element in parent.CageElementItems)
        {
            dataTable.DataLines.Add(GetCagePropertiesTableLine(element, projectInfos));
        }

        return dataTable;
    }

    public static IDataTable GetLongitudinalBarsTableData(
        ICircularLongitudinalBarViewModel parent,
        IProjectInfos projectInfos)
    {
        var dataTable = new DataTable()
        {
            Columns = new(),
            DataLines = new(),
        };
        dataTable.Columns.Add(Renderer.GetTitle(nameof(IPositionedBarTypeViewModel.Number), "", 40.0));
        // This column is filled from EdgeDistance, using the centimeter unit and not LengthUnit.
        dataTable.Columns.Add(Renderer.GetTitle("d_edge", parent.CentimeterLengthUnit, 80.0));
        // The unit here is a fixed degree sign, not a unit taken from the view model.
        dataTable.Columns.Add(Renderer.GetTitle(nameof(IPositionedBarTypeViewModel.Alpha), "°", 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("Bar", "", 80.0));

        foreach (IPositionedBarTypeViewModel? element in parent.BarItems)
        {
            dataTable.DataLines.Add(GetLongitudinalBarTableLine(element, projectInfos));
        }

        return dataTable;
    }

    public static IDataTable GetTransversalBarsTableData(
        ICircularCageElementEditorViewModel parent,
        IProjectInfos projectInfos)
    {
        var dataTable = new DataTable()
        {
            Columns = new(),
            DataLines = new(),
        };
        dataTable.Columns.Add(Renderer.GetTitle(nameof(ICircularTransversalZoneViewModel.Ztop), parent.LengthUnit, 80.0));
        dataTable.Columns.Add(Renderer.GetTitle(nameof(ICircularTransversalZoneViewModel.Spacing), parent.LengthUnit, 80.0));
        // NumberOfCircles is filled from SelectedNumberOfBars, and NumberOfLevels from
        // LevelsCountText, which is already text.
        dataTable.Columns.Add(Renderer.GetTitle("NumberOfCircles", "", 120.0));
        dataTable.Columns.Add(Renderer.GetTitle("Bar", "", 80.0));
        dataTable.Columns.Add(Renderer.GetTitle("NumberOfLevels", "", 120.0));

        foreach (ICircularTransversalZoneViewModel? transversalBar in parent.TransversalZones)
        {
            dataTable.DataLines.Add(GetTransversalBarTableLine(transversalBar, projectInfos));
        }

        return dataTable;
    }

    private static IRow GetTransversalBarTableLine(
        ICircularTransversalZoneViewModel element,
        IProjectInfos projectInfos)
    {
        var row = new Row();
        // Cells are added in header order: Ztop, Spacing, number of circles, bar type, level
        // count.
        row.Cells = [];
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.Ztop.Value,
                projectInfos));
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.Spacing.Value,
                projectInfos));
        // No projectInfos is passed here, unlike the length cells above.
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.SelectedNumberOfBars));
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.BarType));
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.LevelsCountText));
        return row;
    }

    private static IRow GetCagePropertiesTableLine(
       ICircularCageElementEditorViewModel element,
       IProjectInfos projectInfos)
    {
        var row = new Row();
        row.Cells = [];
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.Number));
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.Ztop.Value,
                projectInfos));
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.Zbottom.Value,
                projectInfos));
        // Height and TotalMass are passed as they are, while Ztop and Zbottom are read through
        // .Value.
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.Height,
                projectInfos));
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.TotalMass,
                projectInfos));
        return row;
    }

    private static IRow GetLongitudinalBarTableLine(
        IPositionedBarTypeViewModel element,
        IProjectInfos projectInfos)
    {
        var row = new Row();
        row.Cells = new();
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.Number));
        // A formatter lambda is passed that applies the Digits1 format of DataFormatter to the
        // edge distance.
        row.Cells.Add(
            Renderer.GetFormattedCell(
              element.EdgeDistance.Value,
              projectInfos,
              x => Providers.DataFormater.DataFormatter.Formater(x, Providers.DataFormater.EnumDataFormat.Digits1)));
        // Alpha is formatted without projectInfos, so it gets none of the project-based formatting
        // used for lengths.
        row.Cells.Add(Renderer.GetFormattedCell(element.Alpha.Value));
        row.Cells.Add(
            Renderer.GetFormattedCell(
                element.BarType));
        return row;
    }
}

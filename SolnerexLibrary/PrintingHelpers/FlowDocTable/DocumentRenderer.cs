// SolnerexLibrary (written from the Scage callers): printed tables, turns a table into grids for a printed document.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SolnerexLibrary.PrintingHelpers.FlowDocTable;

public static class DocumentRenderer
{
    /// <summary>
    /// Splits the table's data lines into consecutive parts of at most rowsPerPart lines and
    /// returns one Grid per part: the title lines on top, then one row of height rowHeight per data
    /// line, with thin black cell borders. A table without data lines gives one part of titles.
    /// </summary>
    public static IEnumerable<UIElement> Render(IDataTable table, int rowHeight, int rowsPerPart)
    {
        var lines = table.DataLines ?? new List<IRow>();
        var partSize = Math.Max(1, rowsPerPart);
        var start = 0;
        do
        {
            yield return RenderPart(table.Columns ?? new List<Column>(), lines.Skip(start).Take(partSize).ToList(), rowHeight);
            start += partSize;
        }
        while (start < lines.Count);
    }

    private static Grid RenderPart(List<Column> columns, List<IRow> lines, int rowHeight)
    {
        var grid = new Grid { HorizontalAlignment = HorizontalAlignment.Left };
        foreach (var column in columns)
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(column.Width) });

        var titleCount = columns.Count == 0 ? 0 : columns.Max(c => c.TitleLines?.Count ?? 0);
        for (var t = 0; t < titleCount; t++)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (var c = 0; c < columns.Count; c++)
            {
                var runs = columns[c].TitleLines?.ElementAtOrDefault(t) ?? new List<IRunFormattedText>();
                AddCell(grid, t, c, runs, columns[c].TitleHorizontalAlignment, VerticalAlignment.Center);
            }
        }

        for (var l = 0; l < lines.Count; l++)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowHeight) });
            var cells = lines[l].Cells ?? new List<IRunFormattedText>();
            for (var c = 0; c < columns.Count; c++)
            {
                var runs = c < cells.Count ? new List<IRunFormattedText> { cells[c] } : new List<IRunFormattedText>();
                AddCell(grid, titleCount + l, c, runs, columns[c].DataHorizontalAlignment, columns[c].VerticalAlignment);
            }
        }
        return grid;
    }

    private static void AddCell(Grid grid, int row, int column, List<IRunFormattedText> runs,
        TextAlignment alignment, VerticalAlignment verticalAlignment)
    {
        var text = new TextBlock
        {
            TextAlignment = alignment,
            VerticalAlignment = verticalAlignment,
            Margin = new Thickness(2, 0, 2, 0)
        };
        foreach (var item in runs)
        {
            var run = new Run(item.Text ?? "") { BaselineAlignment = item.BaseLineAlignment, FontWeight = item.FontWeight };
            if (item.FontSize > 0) run.FontSize = item.FontSize;
            if (item.Foreground != null) run.Foreground = item.Foreground;
            text.Inlines.Add(run);
        }
        var border = new Border { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5), Child = text };
        Grid.SetRow(border, row);
        Grid.SetColumn(border, column);
        grid.Children.Add(border);
    }
}

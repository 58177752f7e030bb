// SolnerexLibrary (written from the Scage callers): printed tables, one column: its width, alignments and title lines.
using System.Collections.Generic;
using System.Windows;

namespace SolnerexLibrary.PrintingHelpers.FlowDocTable;

public class Column
{
    public TextAlignment DataHorizontalAlignment { get; set; } = TextAlignment.Left;

    public TextAlignment TitleHorizontalAlignment { get; set; } = TextAlignment.Center;

    public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;

    public double Width { get; set; } = 80;

    /// <summary>Title lines from top to bottom; each line is a list of runs.</summary>
    public List<List<IRunFormattedText>> TitleLines { get; set; } = new();
}

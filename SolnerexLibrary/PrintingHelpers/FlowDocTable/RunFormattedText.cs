// SolnerexLibrary (written from the Scage callers): printed tables, one formatted piece of text.
using System.Windows;
using System.Windows.Media;

namespace SolnerexLibrary.PrintingHelpers.FlowDocTable;

public class RunFormattedText : IRunFormattedText
{
    public BaselineAlignment BaseLineAlignment { get; set; } = BaselineAlignment.Baseline;

    public double FontSize { get; set; } = 10;

    public FontWeight FontWeight { get; set; } = FontWeights.Normal;

    public Brush Foreground { get; set; } = Brushes.Black;

    public string? Text { get; set; }
}

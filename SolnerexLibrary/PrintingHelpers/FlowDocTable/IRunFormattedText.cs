// SolnerexLibrary (written from the Scage callers): printed tables, one formatted piece of text.
using System.Windows;
using System.Windows.Media;

namespace SolnerexLibrary.PrintingHelpers.FlowDocTable;

public interface IRunFormattedText
{
    BaselineAlignment BaseLineAlignment { get; set; }

    double FontSize { get; set; }

    FontWeight FontWeight { get; set; }

    Brush Foreground { get; set; }

    string? Text { get; set; }
}

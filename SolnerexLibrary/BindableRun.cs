// SolnerexLibrary (written from the Scage callers): a Run whose text can be set through a
// dependency property (used in the print sections' XAML and set by the printers).
using System.Windows;
using System.Windows.Documents;

namespace SolnerexLibrary;

public class BindableRun : Run
{
    public static readonly DependencyProperty BoundTextProperty = DependencyProperty.Register(
        nameof(BoundText), typeof(string), typeof(BindableRun),
        new PropertyMetadata(null, (d, e) => ((BindableRun)d).Text = (string?)e.NewValue ?? ""));

    public string? BoundText
    {
        get => (string?)GetValue(BoundTextProperty);
        set => SetValue(BoundTextProperty, value);
    }
}

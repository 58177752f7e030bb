using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Circular;
/// <summary>
/// Interaction logic for CircularLongitudinalBarSection.xaml
/// </summary>
public partial class CircularLongitudinalBarSection : UserControl
{
    public CircularLongitudinalBarSection()
    {
        // Creates FlowDoc, DocSection and Title; they are null before this call.
        InitializeComponent();
    }
}

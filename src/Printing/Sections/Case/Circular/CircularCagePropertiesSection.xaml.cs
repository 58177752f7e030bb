using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Circular;
/// <summary>
/// Interaction logic for CircularCagePropertiesSection.xaml
/// </summary>
public partial class CircularCagePropertiesSection : UserControl
{
    public CircularCagePropertiesSection()
    {
        // Creates FlowDoc and DocSection; they are null before this call.
        InitializeComponent();
    }
}

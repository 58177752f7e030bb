using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator;
/// <summary>
/// Interaction logic for TSectionDimensionSection.xaml
/// </summary>
public partial class TSectionDimensionSection : UserControl
{
    public TSectionDimensionSection()
    {
        // Creates FlowDoc and DocSection; they are null before this call.
        InitializeComponent();
    }
}

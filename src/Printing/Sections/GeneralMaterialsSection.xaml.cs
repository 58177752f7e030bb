using System.Windows.Controls;

namespace Scage.Printing.Sections;
/// <summary>
/// Interaction logic for GeneralMaterialsSection.xaml
/// </summary>
public partial class GeneralMaterialsSection : UserControl
{
    public GeneralMaterialsSection()
    {
        // Loads the XAML. FlowDoc and DocSection are null until this runs.
        InitializeComponent();
    }
}

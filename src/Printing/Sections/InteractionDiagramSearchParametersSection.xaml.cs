/*
 * This is the code-behind for the search-parameters print section, and its constructor just loads
 * the XAML layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace Scage.Printing.Sections;

/// <summary>
/// Interaction logic for InteractionDiagramSearchParametersSection.xaml
/// </summary>
public partial class InteractionDiagramSearchParametersSection : UserControl
{
    public InteractionDiagramSearchParametersSection()
    {
        InitializeComponent();
    }
}

using System.Windows.Controls;

namespace Scage.Printing.Sections;
/// <summary>
/// Interaction logic for PilePreliminaryDesignInteractionDiagramHeaderSection.xaml
/// </summary>
public partial class PilePreliminaryDesignInteractionDiagramHeaderSection : UserControl
{
    public PilePreliminaryDesignInteractionDiagramHeaderSection()
    {
        // Creates FlowDoc and DocSection; they are null before this call.
        InitializeComponent();
    }
}

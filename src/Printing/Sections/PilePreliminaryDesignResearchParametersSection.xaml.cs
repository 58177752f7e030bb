using System.Windows.Controls;

namespace Scage.Printing.Sections;
/// <summary>
/// Interaction logic for PilePreliminaryDesignResearchParametersSection.xaml
/// </summary>
public partial class PilePreliminaryDesignResearchParametersSection : UserControl
{
    public PilePreliminaryDesignResearchParametersSection()
    {
        // Creates FlowDoc and DocSection; they are null before this call.
        InitializeComponent();
    }
}

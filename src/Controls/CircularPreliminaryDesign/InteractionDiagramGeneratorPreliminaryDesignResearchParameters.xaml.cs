/*
 * Code-behind for a WPF user control whose content comes from XAML; the constructor only calls
 * InitializeComponent to build it.
 */
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign
{
    /// <summary>
    /// Logique d'interaction pour InteractionDiagramGeneratorPreliminaryDesignResearchParameters.xaml
    /// </summary>
    public partial class InteractionDiagramGeneratorPreliminaryDesignResearchParameters : UserControl
    {
        public InteractionDiagramGeneratorPreliminaryDesignResearchParameters()
        {
            InitializeComponent();
        }
    }
}

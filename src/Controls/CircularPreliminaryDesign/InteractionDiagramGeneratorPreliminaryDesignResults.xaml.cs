/*
 * Code-behind for a WPF user control; all of its layout and behaviour is declared in the matching
 * XAML file.
 */
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign
{
    /// <summary>
    /// Logique d'interaction pour InteractionDiagramGeneratorPreliminaryDesignResults.xaml
    /// </summary>
    public partial class InteractionDiagramGeneratorPreliminaryDesignResults : UserControl
    {
        public InteractionDiagramGeneratorPreliminaryDesignResults()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control that holds no logic of its own and only loads its XAML.
 */
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign
{
    /// <summary>
    /// Logique d'interaction pour InteractionDiagramGeneratorPreliminaryDesignTab.xaml
    /// </summary>
    public partial class InteractionDiagramGeneratorPreliminaryDesignTab : UserControl
    {
        public InteractionDiagramGeneratorPreliminaryDesignTab()
        {
            InitializeComponent();
        }
    }
}

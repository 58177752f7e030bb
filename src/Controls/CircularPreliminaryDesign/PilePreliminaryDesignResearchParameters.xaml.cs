/*
 * Code-behind for a WPF user control; the constructor builds the element tree declared in its XAML
 * and nothing more.
 */
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign
{
    /// <summary>
    /// Logique d'interaction pour PilePreliminaryDesignResearchParameters.xaml
    /// </summary>
    public partial class PilePreliminaryDesignResearchParameters : UserControl
    {
        public PilePreliminaryDesignResearchParameters()
        {
            InitializeComponent();
        }
    }
}

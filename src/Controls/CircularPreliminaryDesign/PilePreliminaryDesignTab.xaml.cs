/*
 * Code-behind for a WPF user control whose content and bindings are all declared in XAML.
 */
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign
{
    /// <summary>
    /// Logique d'interaction pour PilePreliminaryDesignTab.xaml
    /// </summary>
    public partial class PilePreliminaryDesignTab : UserControl
    {
        public PilePreliminaryDesignTab()
        {
            InitializeComponent();
        }
    }
}

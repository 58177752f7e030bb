/*
 * Code-behind for a WPF user control that only loads its XAML-declared content in the constructor.
 */
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign
{
    /// <summary>
    /// Logique d'interaction pour PilePreliminaryDesignResults.xaml
    /// </summary>
    public partial class PilePreliminaryDesignResults : UserControl
    {
        public PilePreliminaryDesignResults()
        {
            InitializeComponent();
        }
    }
}

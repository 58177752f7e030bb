/*
 * Code-behind for a WPF user control; its constructor only runs InitializeComponent to load the
 * XAML markup.
 */
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign
{
    /// <summary>
    /// Logique d'interaction pour PilePreliminaryDesignTorsors.xaml
    /// </summary>
    public partial class PilePreliminaryDesignTorsors : UserControl
    {
        public PilePreliminaryDesignTorsors()
        {
            InitializeComponent();
        }
    }
}

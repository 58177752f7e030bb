/*
 * Code-behind for a WPF user control; the constructor loads the XAML-defined content and adds no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularSteelSections {
    /// <summary>
    /// Logique d'interaction pour CircularSteelSectionsTab.xaml
    /// </summary>
    public partial class CircularSteelSectionsTab : UserControl {
        public CircularSteelSectionsTab() {
            InitializeComponent();
        }
    }
}

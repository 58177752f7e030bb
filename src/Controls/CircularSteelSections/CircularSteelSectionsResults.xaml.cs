/*
 * Code-behind for a WPF user control whose whole layout and bindings are defined in its XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularSteelSections {
    /// <summary>
    /// Logique d'interaction pour CircularSteelSectionsResults
    /// </summary>
    public partial class CircularSteelSectionsResults : UserControl {
        public CircularSteelSectionsResults() {
            InitializeComponent();
        }
    }
}

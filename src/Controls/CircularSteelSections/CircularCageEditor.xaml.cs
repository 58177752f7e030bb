/*
 * Code-behind for a WPF user control that has no logic beyond loading its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularSteelSections {
    /// <summary>
    /// Logique d'interaction pour CircularCageEditor.xaml
    /// </summary>
    public partial class CircularCageEditor : UserControl {
        public CircularCageEditor() {
            InitializeComponent();
        }
    }
}

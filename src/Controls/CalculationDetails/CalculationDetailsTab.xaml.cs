/*
 * Code-behind for a WPF user control whose content is defined in XAML; the constructor just loads
 * it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CalculationDetails {
    /// <summary>
    /// Logique d'interaction pour CalculationDetailsTab.xaml
    /// </summary>
    public partial class CalculationDetailsTab : UserControl {
        public CalculationDetailsTab() {
            InitializeComponent();
        }
    }
}

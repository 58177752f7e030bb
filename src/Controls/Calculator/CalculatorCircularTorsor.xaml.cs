/*
 * Code-behind for a WPF user control whose layout and bindings live entirely in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Calculator {
    /// <summary>
    /// Logique d'interaction pour CalculatorCircularTorsor.xaml
    /// </summary>
    public partial class CalculatorCircularTorsor : UserControl {
        public CalculatorCircularTorsor() {
            InitializeComponent();
        }
    }
}

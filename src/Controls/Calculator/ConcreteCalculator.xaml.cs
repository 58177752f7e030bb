/*
 * Code-behind for a WPF user control that does nothing beyond loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Calculator {
    /// <summary>
    /// Logique d'interaction pour ConcreteCalculator.xaml
    /// </summary>
    public partial class ConcreteCalculator : UserControl {
        public ConcreteCalculator() {
            InitializeComponent();
        }
    }
}

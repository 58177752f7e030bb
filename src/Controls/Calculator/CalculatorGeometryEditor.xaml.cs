/*
 * WPF user control loaded from XAML that exposes one bindable boolean, IsCollapsable, for its
 * markup and callers to use.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Calculator {
    /// <summary>
    /// Logique d'interaction pour CalculatorGeometryEditor.xaml
    /// </summary>
    public partial class CalculatorGeometryEditor : UserControl {
        /// <summary>
        /// Registered as a dependency property so it can be bound or styled; it defaults to false
        /// when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty IsCollapsableProperty =
            DependencyProperty.Register("IsCollapsable", typeof(bool),
              typeof(CalculatorGeometryEditor), new PropertyMetadata(false));

        public bool IsCollapsable {
            // The CLR wrapper only forwards to GetValue and SetValue, so bindings that bypass it
            // still behave the same.
            get { return (bool)GetValue(IsCollapsableProperty); }
            set { SetValue(IsCollapsableProperty, value); }
        }
        public CalculatorGeometryEditor() {
            InitializeComponent();
        }
    }
}

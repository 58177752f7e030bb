using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Interaction logic for CircularCalculatorBendingResultSection.xaml
    /// </summary>
    public partial class CircularCalculatorBendingResultSection : UserControl
    {
        /// <summary>
        /// Only InitializeComponent runs here; DocSection's bindings show the values once callers
        /// set its DataContext.
        /// </summary>
        public CircularCalculatorBendingResultSection()
        {
            InitializeComponent();
        }
    }
}

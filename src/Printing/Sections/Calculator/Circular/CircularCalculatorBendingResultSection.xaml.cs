using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Interaction logic for CircularCalculatorBendingResultSection.xaml
    /// </summary>
    public partial class CircularCalculatorBendingResultSection : UserControl
    {
        /// <summary>
        /// Only InitializeComponent runs here, so FlowDoc and DocSection start out empty and
        /// callers must fill them afterwards.
        /// </summary>
        public CircularCalculatorBendingResultSection()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF UserControl whose content is defined only in its XAML markup.
 */
using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Interaction logic for CircularCalculatorCrackOpeningResultSection.xaml
    /// </summary>
    public partial class CircularCalculatorCrackOpeningResultSection : UserControl
    {
        public CircularCalculatorCrackOpeningResultSection()
        {
            // Loads that markup, and named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}

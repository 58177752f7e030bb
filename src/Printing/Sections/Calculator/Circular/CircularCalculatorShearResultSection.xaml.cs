/*
 * Holds no logic beyond loading the XAML that defines this UserControl's content.
 */
using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Interaction logic for CircularCalculatorShearResultSection.xaml
    /// </summary>
    public partial class CircularCalculatorShearResultSection : UserControl
    {
        public CircularCalculatorShearResultSection()
        {
            // Named elements from the markup are null until this call returns.
            InitializeComponent();
        }
    }
}

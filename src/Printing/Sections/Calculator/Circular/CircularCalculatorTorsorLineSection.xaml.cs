/*
 * Code-behind for a UserControl whose layout lives entirely in the XAML it loads.
 */
using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Interaction logic for CircularCalculatorTorsorLineSection.xaml
    /// </summary>
    public partial class CircularCalculatorTorsorLineSection : UserControl
    {
        public CircularCalculatorTorsorLineSection()
        {
            // Must run before any element declared in the markup is used.
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Interaction logic for CircularCalculatorLineParameterSection.xaml
    /// </summary>
    public partial class CircularCalculatorLineParameterSection : UserControl
    {
        /// <summary>
        /// After InitializeComponent, DocSection is an empty Section inside FlowDoc, ready for
        /// content added from outside this class.
        /// </summary>
        public CircularCalculatorLineParameterSection()
        {
            InitializeComponent();
        }
    }
}

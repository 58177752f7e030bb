using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Interaction logic for CircularCalculatorLineParameterSection.xaml
    /// </summary>
    public partial class CircularCalculatorLineParameterSection : UserControl
    {
        /// <summary>
        /// After InitializeComponent, DocSection is a Section inside FlowDoc whose bindings read
        /// the DataContext set from outside this class.
        /// </summary>
        public CircularCalculatorLineParameterSection()
        {
            InitializeComponent();
        }
    }
}

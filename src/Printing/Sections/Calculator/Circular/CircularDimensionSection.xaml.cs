using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Interaction logic for CircularDimensionSection.xaml
    /// </summary>
    public partial class CircularDimensionSection : UserControl
    {
        /// <summary>
        /// Once InitializeComponent returns, FlowDoc holds one DocSection bound to its DataContext
        /// and this class adds nothing to it.
        /// </summary>
        public CircularDimensionSection()
        {
            InitializeComponent();
        }
    }
}

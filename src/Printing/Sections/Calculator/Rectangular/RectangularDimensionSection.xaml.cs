/*
 * Code-behind for a UserControl that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Rectangular
{
    /// <summary>
    /// Interaction logic for RectangularDimensionSection.xaml
    /// </summary>
    public partial class RectangularDimensionSection : UserControl
    {
        public RectangularDimensionSection()
        {
            // Generated from the XAML, this builds the element tree declared there.
            InitializeComponent();
        }
    }
}

/*
 * A WPF user control whose code only loads its XAML-defined content; it adds no behavior.
 */
using System.Windows.Controls;

namespace Scage.Controls.CalculationDetails
{
    /// <summary>
    /// Interaction logic for SteelSectionRatioGraph.xaml
    /// </summary>
    public partial class SteelSectionRatioGraph : UserControl
    {
        public SteelSectionRatioGraph()
        {
            // Builds the elements declared in the XAML; without this call the control stays empty.
            InitializeComponent();
        }
    }
}

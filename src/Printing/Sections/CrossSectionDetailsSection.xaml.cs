using Providers.Contracts.Plot;
using System.Windows.Controls;
using SolnerexLibrary.GraphWithTable.Plot;
using SolnerexLibrary.PrintingHelpers.CustomFlowDoc.Web;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.RectangularCage;
using ViewModels.ViewModel.Section;

namespace Scage.Printing.Sections
{
    /// <summary>
    /// Interaction logic for CrossSectionDetailsSection.xaml
    /// </summary>
    public partial class CrossSectionDetailsSection : UserControl
    {
        public CrossSectionDetailsSection()
        {
            // Loads the XAML, creating DocSection and the four chart views of the 2×2 grid. These
            // fields are null until this runs.
            InitializeComponent();
        }
    }
}

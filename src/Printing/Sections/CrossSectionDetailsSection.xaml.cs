/*
 * This is the code-behind for a WPF print-section UserControl, and its constructor only loads the
 * XAML-defined layout through InitializeComponent.
 */
using System.Windows.Controls;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.CircularCage;

namespace Scage.Printing.Sections
{
    /// <summary>
    /// Interaction logic for CrossSectionDetailsSection.xaml
    /// </summary>
    public partial class CrossSectionDetailsSection : UserControl
    {
        public CrossSectionDetailsSection()
        {
            InitializeComponent();
        }
    }
}

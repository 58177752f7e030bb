using System.Windows.Controls;

namespace Scage.Printing.Sections {
    /// <summary>
    /// Interaction logic for PartialFactors.xaml
    /// </summary>
    public partial class PartialFactors : UserControl {
        public PartialFactors() {
            // Loads the XAML. FlowDoc and DocSection are null until this runs.
            InitializeComponent();
        }
    }
}

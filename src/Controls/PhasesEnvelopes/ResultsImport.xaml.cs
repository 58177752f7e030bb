using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
    /// <summary>
    /// Interaction logic for ResultsImport.xaml
    /// </summary>
    public partial class ResultsImport : UserControl
    {
        public ResultsImport()
        {
            // Loads the XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

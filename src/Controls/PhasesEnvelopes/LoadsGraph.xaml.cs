using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
    /// <summary>
    /// Interaction logic for LoadsGraph.xaml
    /// </summary>
    public partial class LoadsGraph : UserControl
    {
        public LoadsGraph()
        {
            // Builds the visual tree from the XAML; named elements exist only afterwards.
            InitializeComponent();
        }
    }
}

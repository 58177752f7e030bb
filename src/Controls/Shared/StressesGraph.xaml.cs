using System.Windows.Controls;
using UnitsNet;


namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for StressesGraph.xaml
    /// </summary>
    public partial class StressesGraph : UserControl
    {
        public StressesGraph()
        {
            // Loads the XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

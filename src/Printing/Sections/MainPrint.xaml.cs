using System.Windows.Controls;

namespace Scage.Printing.Sections
{
    /// <summary>
    /// Interaction logic for MainPrint.xaml
    /// </summary>
    public partial class MainPrint : UserControl
    {
        public MainPrint()
        {
            // Loads the XAML. FlowDoc is null until this runs.
            InitializeComponent();
        }
    }
}

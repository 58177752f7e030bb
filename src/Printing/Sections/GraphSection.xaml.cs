using System.Windows.Controls;

namespace Scage.Printing.Sections
{
    /// <summary>
    /// Interaction logic for GraphSection.xaml
    /// </summary>
    public partial class GraphSection : UserControl
    {
        public GraphSection()
        {
            // Loads the XAML. Title, SubTitle and Chart are null until this runs.
            InitializeComponent();
        }
    }
}

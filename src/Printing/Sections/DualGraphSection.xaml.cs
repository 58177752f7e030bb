using System.Windows.Controls;

namespace Scage.Printing.Sections
{
    /// <summary>
    /// Interaction logic for DualGraphSection.xaml
    /// </summary>
    public partial class DualGraphSection : UserControl
    {
        public DualGraphSection()
        {
            // Loads the XAML. Both titles, both subtitles and both charts are null until this
            // runs.
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Listing
{
    /// <summary>
    /// Interaction logic for Module2Listing.xaml
    /// </summary>
    public partial class Module2Listing : UserControl
    {
        public Module2Listing()
        {
            // Loads the XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

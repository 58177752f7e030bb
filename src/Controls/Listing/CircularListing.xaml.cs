using System.Windows.Controls;

namespace Scage.Controls.Listing
{
    /// <summary>
    /// Interaction logic for CircularListing.xaml
    /// </summary>
    public partial class CircularListing : UserControl
    {
        public CircularListing()
        {
            // Builds the visual tree from the XAML; named elements exist only afterwards.
            InitializeComponent();
        }
    }
}

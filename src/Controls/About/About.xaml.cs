using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.About
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : UserControl
    {
        /// <summary>
        /// The about page takes all content from its declared layout, so InitializeComponent must
        /// stay.
        /// </summary>
        public About()
        {
            InitializeComponent();
        }
    }
}

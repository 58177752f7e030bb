using System.Windows.Controls;

namespace Scage.Controls.Cage
{
    /// <summary>
    /// Interaction logic for CageResults.xaml
    /// </summary>
    public partial class CageResults : UserControl
    {
        /// <summary>
        /// Loads the declared results layout; nothing is drawn before InitializeComponent builds
        /// it.
        /// </summary>
        public CageResults()
        {
            InitializeComponent();
        }
    }
}

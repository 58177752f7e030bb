using System.Windows.Controls;

namespace Scage.Controls.Documentation {
    /// <summary>
    /// Logique d'interaction pour ManualViewer.xaml
    /// </summary>
    public partial class ManualViewer : UserControl {

        /// <summary>
        /// Code-behind only loads the XAML layout and adds no logic.
        /// </summary>
        public ManualViewer() {
            InitializeComponent();
        }
    }
}

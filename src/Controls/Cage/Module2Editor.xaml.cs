using System.Windows.Controls;

namespace Scage.Controls.Cage
{
    /// <summary>
    /// Interaction logic for Module2Editor.xaml
    /// </summary>
    public partial class Module2Editor : UserControl
    {
        /// <summary>
        /// The second module editor gets its whole visual tree from InitializeComponent, run once
        /// here.
        /// </summary>
        public Module2Editor()
        {
            InitializeComponent();
        }
    }
}

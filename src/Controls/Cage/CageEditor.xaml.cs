using System.Windows.Controls;

namespace Scage.Controls.Cage
{
    /// <summary>
    /// Interaction logic for CageEditor.xaml
    /// </summary>
    public partial class CageEditor : UserControl
    {
        /// <summary>
        /// Builds the editor from its declared layout; named elements stay null until
        /// InitializeComponent has run.
        /// </summary>
        public CageEditor()
        {
            InitializeComponent();
        }
    }
}

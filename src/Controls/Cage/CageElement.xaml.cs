using System.Windows.Controls;

namespace Scage.Controls.Cage
{
    /// <summary>
    /// Interaction logic for CageElement.xaml
    /// </summary>
    public partial class CageElement : UserControl
    {
        /// <summary>
        /// Any setup touching named parts of the layout must come after InitializeComponent,
        /// because those fields are assigned there.
        /// </summary>
        public CageElement()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace Scage.Controls.Parameters
{
    /// <summary>
    /// Interaction logic for PropertiesEditor.xaml
    /// </summary>
    public partial class PropertiesEditor : UserControl
    {
        public PropertiesEditor()
        {
            // Builds the visual tree from the XAML; named elements exist only afterwards.
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
    /// <summary>
    /// Interaction logic for PhasesEnvelopesTab.xaml
    /// </summary>
    public partial class PhasesEnvelopesTab : UserControl
    {
        public PhasesEnvelopesTab()
        {
            // Builds the visual tree from the XAML; named elements exist only afterwards.
            InitializeComponent();
        }
    }
}

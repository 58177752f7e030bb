using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
    /// <summary>
    /// Interaction logic for EnvelopesLines.xaml
    /// </summary>
    public partial class EnvelopesLines : UserControl
    {
        public EnvelopesLines()
        {
            // Loads the XAML markup; named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}

/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no logic.
 */
using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
    /// <summary>
    /// Interaction logic for PhasesEnvelopesParameters.xaml
    /// </summary>
    public partial class PhasesEnvelopesParameters : UserControl
    {
        public PhasesEnvelopesParameters()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace Scage.Controls.Project
{
    /// <summary>
    /// Interaction logic for CaseProperties.xaml
    /// </summary>
    public partial class CaseProperties : UserControl
    {
        public CaseProperties()
        {
            // Loads the XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

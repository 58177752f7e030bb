using System.Windows.Controls;
using UnitsNet;
// ReSharper disable InconsistentNaming

namespace Scage.Controls.Shared.SharedCage
{
    /// <summary>
    /// Interaction logic for ConcretingColumnsInput.xaml
    /// </summary>
    public partial class ConcretingColumnsInput : UserControl
    {
        public ConcretingColumnsInput()
        {
            // Builds the visual tree from the XAML; named elements exist only afterwards.
            InitializeComponent();
        }
    }
}

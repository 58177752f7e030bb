/*
 * Code-behind for a user control that only loads the content declared in its XAML, with no logic.
 */
using System.Windows;
using System.Windows.Controls;
using UnitsNet;
using UnitsNet.Units;

namespace Scage.Controls.PhasesEnvelopes
{
    /// <summary>
    /// Interaction logic for Envelopes.xaml
    /// </summary>
    public partial class Envelopes : UserControl
    {
        public Envelopes()
        {
            InitializeComponent();
        }
    }
}

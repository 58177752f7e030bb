/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Scage.Controls.Shared;

public partial class DesignData : UserControl
{
    public DesignData()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind for a user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared;

/// <summary>
/// Interaction logic for CircularLongitudinalBarPositions.xaml
/// </summary>
public partial class CircularLongitudinalBarPositions : UserControl
{
    public CircularLongitudinalBarPositions()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Rectangular;
/// <summary>
/// Logique d'interaction pour ListingSynthesisSection.xaml
/// </summary>
public partial class ListingSynthesisSection : UserControl
{
    public ListingSynthesisSection()
    {
        InitializeComponent();
    }
}

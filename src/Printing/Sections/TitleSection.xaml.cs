using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections;
/// <summary>
/// Logique d'interaction pour TitleSection.xaml
/// </summary>
public partial class TitleSection : UserControl
{
    public TitleSection()
    {
        // Creates FlowDoc and Title; they are null before this call.
        InitializeComponent();
    }
}

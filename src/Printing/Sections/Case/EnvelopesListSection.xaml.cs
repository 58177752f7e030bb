using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections.Case;
/// <summary>
/// Logique d'interaction pour EnvelopesListSection.xaml
/// </summary>
public partial class EnvelopesListSection : UserControl
{
    public EnvelopesListSection()
    {
        // Creates FlowDoc and DocSection; they are null before this call.
        InitializeComponent();
    }
}

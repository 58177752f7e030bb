using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections.Case;
/// <summary>
/// Logique d'interaction pour ProjectDataSection.xaml
/// </summary>
public partial class ProjectDataSection : UserControl
{
    public ProjectDataSection()
    {
        // Creates FlowDoc and DocSection; they are null before this call.
        InitializeComponent();
    }
}

using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections;
/// <summary>
/// Logique d'interaction pour TablePrintSection.xaml
/// </summary>
public partial class TablePrintSection : UserControl
{
    public TablePrintSection()
    {
        // Creates FlowDoc and InnerStack; they are null before this call.
        InitializeComponent();
    }
}

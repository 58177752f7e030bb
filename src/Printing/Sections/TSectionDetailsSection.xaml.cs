
using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections;
/// <summary>
/// Logique d'interaction pour TSectionDetailsSection.xaml
/// </summary>
public partial class TSectionDetailsSection : UserControl
{
    public TSectionDetailsSection()
    {
        // Creates ParentGrid and Chart1 to Chart4, null before this call.
        InitializeComponent();
    }
}

using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Rectangular;
/// <summary>
/// Logique d'interaction pour CageUlsChecksSection.xaml
/// </summary>
public partial class CageUlsChecksSection : UserControl
{
    public CageUlsChecksSection()
    {
        // Creates ParentGrid, Chart1 and Chart2, null before this call.
        InitializeComponent();
    }
}

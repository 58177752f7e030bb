using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections.Case;
/// <summary>
/// Logique d'interaction pour PhaseDesignGraphSection.xaml
/// </summary>
public partial class PhaseDesignGraphSection : UserControl
{
    public PhaseDesignGraphSection()
    {
        // Creates UlsSlsText and the three graphs, null before this call.
        InitializeComponent();
    }
}

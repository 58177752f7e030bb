using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Circular;
/// <summary>
/// Interaction logic for CircularPhaseDesignGraphSection.xaml
/// </summary>
public partial class CircularPhaseDesignGraphSection : UserControl
{
    public CircularPhaseDesignGraphSection()
    {
        // Creates UlsSlsText, ParentGrid and the three graph parts; they are null before this call.
        InitializeComponent();
    }
}

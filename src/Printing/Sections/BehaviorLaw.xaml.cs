using System.Windows.Controls;

namespace Scage.Printing.Sections;
/// <summary>
/// Interaction logic for BehaviorLaw.xaml
/// </summary>
public partial class BehaviorLaw : UserControl
{
    public BehaviorLaw()
    {
        // Creates ParentGrid, Chart1 and Chart2; they are null before this call.
        InitializeComponent();
    }
}

using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections;
/// <summary>
/// Logique d'interaction pour SectionDrawing.xaml
/// </summary>
public partial class SectionDrawing : UserControl
{
    public SectionDrawing()
    {
        // Creates FlowDoc and DrawingImage; they are null before this call.
        InitializeComponent();
    }
}

using System.Windows.Controls;

namespace Scage.Controls.Cage
{
 /// <summary>
 /// Interaction logic for CageProperties.xaml
 /// </summary>
 public partial class CageProperties : UserControl
 {
  /// <summary>
  /// Loads the declared property layout so bindings and named controls exist before the view is
  /// shown.
  /// </summary>
  public CageProperties()
  {
   InitializeComponent();
  }
 }
}

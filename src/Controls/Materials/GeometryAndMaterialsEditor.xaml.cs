/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no logic.
 */
using System.Windows.Controls;

namespace Scage.Controls.Materials
{
    /// <summary>
    /// Interaction logic for GeometryAndMaterialsEditor.xaml
    /// </summary>
    public partial class GeometryAndMaterialsEditor : UserControl
    {
        public GeometryAndMaterialsEditor()
        {
            InitializeComponent();
        }
    }
}

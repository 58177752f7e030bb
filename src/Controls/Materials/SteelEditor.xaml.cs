using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Materials
{
    /// <summary>
    /// Interaction logic for SteelEditor.xaml
    /// </summary>
    public partial class SteelEditor : UserControl
    {
        public SteelEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to false. Bindings and styles bypass this wrapper and use the dependency
        /// property, so keep it as a plain pass-through.
        /// </summary>
        public bool IsCollapsable
        {
            get { return (bool)GetValue(IsCollapsableProperty); }
            set { SetValue(IsCollapsableProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsCollapsable.  
        //   This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsCollapsableProperty = DependencyProperty.Register(
            nameof(IsCollapsable),
            typeof(bool),
            typeof(SteelEditor),
            new PropertyMetadata(default(bool)));
    }
}

using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Materials
{
    /// <summary>
    /// Interaction logic for ConcreteEditor.xaml
    /// </summary>
    public partial class ConcreteEditor : UserControl
    {
        public ConcreteEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to false. Bindings, styles and XAML set the dependency property directly and
        /// skip this wrapper, so any logic added here would not always run.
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
            typeof(ConcreteEditor),
            new PropertyMetadata(default(bool)));
    }
}

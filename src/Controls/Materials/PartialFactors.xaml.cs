using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Materials
{
    /// <summary>
    /// Interaction logic for PartialFactors.xaml
    /// </summary>
    public partial class PartialFactors : UserControl
    {
        public PartialFactors()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to false. WPF reads and writes the dependency property without calling this
        /// wrapper, so the wrapper must only forward to GetValue and SetValue.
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
            typeof(PartialFactors), 
            new PropertyMetadata(default(bool)));
    }
}

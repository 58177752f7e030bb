/*
 * Hosts the wizard's XAML view and, when the control is first unloaded, disposes its DataContext
 * if that object implements IDisposable.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
    public partial class CircularLongitudinalBarCreationWizard : UserControl
    {
        public CircularLongitudinalBarCreationWizard()
        {
            InitializeComponent();
            Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so disposal runs at most once per control instance.
            Unloaded -= OnUnloaded;
            if (DataContext is System.IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}

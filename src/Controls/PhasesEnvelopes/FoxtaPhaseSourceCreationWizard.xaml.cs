using System;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes;

/// <summary>
/// Interaction logic for FoxtaPhaseSourceCreationWizard.xaml
/// </summary>
public partial class FoxtaPhaseSourceCreationWizard : UserControl
{
    public FoxtaPhaseSourceCreationWizard()
    {
        InitializeComponent();
        this.Unloaded += OnUnloaded; // hook cleanup
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // Dispose the data context when the control is unloaded
        this.Unloaded -= OnUnloaded;
        // The wizard only disposes a DataContext that implements IDisposable, and the handler is
        // removed first, so a later Unloaded does not dispose it again.
        if (this.DataContext is IDisposable disposable)
        {
            disposable.Dispose();
        }
    }
}

/*
 * Wraps one phase source of the model for editing. Each setter writes straight into the wrapped
 * PhaseSource. Changed then re-announces every property and sends a PhaseSourceChangedMessage over
 * the shared messenger.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.Phasage;
using ViewModels.Messages;

namespace ViewModels.ViewModel.PhasesEnvelopes;

/// <summary>A phase source of the case; each change is written to the model and announced.</summary>
public class PhaseSourceViewModel : ObservableObject
{
    private readonly IMessenger _messenger;

    public PhaseSourceViewModel(PhaseSource phaseSource, IMessenger messenger)
    {
        PhaseSource = phaseSource;
        _messenger = messenger;
    }

    /// <summary>
    /// The wrapped model object; PhasesViewModel compares it by reference to decide whether to
    /// build a new wrapper.
    /// </summary>
    public PhaseSource PhaseSource { get; }

    public EnumPhaseSourceType SelectedSource
    {
        get => PhaseSource.SelectedSource;
        set
        {
            PhaseSource.SelectedSource = value;
            Changed();
        }
    }

    public string? InternalEffortFile
    {
        get => PhaseSource.InternalEffortFile;
        set
        {
            PhaseSource.InternalEffortFile = value;
            Changed();
        }
    }

    private void Changed()
    {
        OnPropertyChanged(string.Empty);
        _messenger.Send(new PhaseSourceChangedMessage());
    }
}

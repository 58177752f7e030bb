using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.Phasage;
using SolnerexLibrary.ViewModels;
using ViewModels.Messages;

namespace ViewModels.ViewModel.PhasesEnvelopes;

/// <summary>The phase sources of the case and the phases read from them.</summary>
public class PhasesViewModel : ObservableObject, IViewModelBased
{
    private readonly IMessenger _messenger;
    private ProjectPhasage? _phasage;
    private ScageBusinessLibrary.Cages.CircularCage? _cage;

    public PhasesViewModel(IMessenger messenger)
    {
        _messenger = messenger;
        ReloadPhasesListCommand = new RelayCommand(ReloadPhasesList);
    }

    public PhaseSourceViewModel? FirstPhaseSource { get; private set; }

    public IReadOnlyList<Phase> Phases => _phasage?.Phases ?? new PhaseCollection();

    public ICommand ReloadPhasesListCommand { get; }

    public void Update(ProjectPhasage? phasage, ScageBusinessLibrary.Cages.CircularCage? cage)
    {
        _phasage = phasage;
        _cage = cage;
        var source = phasage?.PhaseSources.FirstOrDefault();
        if (source != FirstPhaseSource?.PhaseSource)
            FirstPhaseSource = source == null ? null : new PhaseSourceViewModel(source, _messenger);
        Refresh();
    }

    public void Refresh() => OnPropertyChanged(string.Empty);

    /// <summary>
    /// Replaces the phases with those read from each source's effort file, all in one new
    /// envelope, which becomes the selected one. A cage without element (a new project) gets the
    /// default element over the levels read.
    /// </summary>
    private void ReloadPhasesList()
    {
        if (_phasage == null)
            return;
        var envelope = new Envelope { Name = "Envelope 1" };
        var phases = _phasage.PhaseSources
            .Where(s => s.SelectedSource == EnumPhaseSourceType.Internal_effort_file && !string.IsNullOrEmpty(s.InternalEffortFile))
            .SelectMany(s => EffortFileReader.Read(s.InternalEffortFile!, s))
            .ToList();
        foreach (var phase in phases)
            phase.RefEnvelope = envelope;
        var levels = phases.SelectMany(p => p.Efforts).Select(e => e.Level).ToList();
        if (_cage is { Elements.Count: 0 } && levels.Count > 0)
            _cage.AddDefaultElement(levels.Max(), levels.Min());
        // A new list, so that the views showing Phases read it again.
        _phasage.Phases = [.. phases];
        _phasage.Envelopes = [envelope];
        _phasage.SelectedEnvelope = envelope;
        _messenger.Send(new RefreshMessage());
    }
}

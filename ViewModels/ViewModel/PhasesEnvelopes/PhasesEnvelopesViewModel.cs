/*
 * Shows the internal efforts of the selected envelope's phases as five graphs, Mx, My, N, Vx and
 * Vy against level, for the chosen limit state. The _graphs list pairs each graph with the
 * function that reads its effort from an EffortLevel, and the index-based properties depend on its
 * order. Refresh reads ShownPhases once and gives every graph one curve per phase. Selecting an
 * envelope, switching between ULS and SLS, and reloading results all end in Refresh. Update only
 * passes the phasage and cage on to PhasesViewModel; the graphs change only on Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using OxyPlot;
using Providers.Files.Results;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.GraphWithTable.ViewModel;
using SolnerexLibrary.Licence;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.PhasesEnvelopes;

/// <summary>
/// The phases and envelopes tab: the phase sources, the envelopes, and the internal efforts of
/// the selected envelope's phases at the limit state shown, one graph per effort.
/// </summary>
public interface IPhasesEnvelopesViewModel : IFileViewModel, IContainsResultViewModel
{
    PhasesViewModel PhasesViewModel { get; }
    IReadOnlyList<IEnvelope> Envelopes { get; }
    ICommand ChangeSlsUlsToUlsCommand { get; }
    ICommand ChangeSlsUlsToSlsCommand { get; }
    EnumGraphTable ShowGraphTable { get; set; }
    bool ShowBendingMomentsX { get; }
    bool ShowBendingMomentsY { get; }
    bool ShowAxialForces { get; }
    bool ShowShearForcesX { get; }
    bool ShowShearForcesY { get; }
    IGraphWithTableViewModel BendingMomentsX { get; }
    IGraphWithTableViewModel BendingMomentsY { get; }
    IGraphWithTableViewModel AxialForces { get; }
    IGraphWithTableViewModel ShearForcesX { get; }
    IGraphWithTableViewModel ShearForcesY { get; }
}

public class PhasesEnvelopesViewModel : FileViewModelBase, IPhasesEnvelopesViewModel
{
    /// <summary>
    /// Order matters: indexes 0 to 4 are Mx, My, N, Vx and Vy, as Shows and the graph properties
    /// read them.
    /// </summary>
    private readonly List<(GraphWithTableViewModel Graph, Func<EffortLevel, double> Value)> _graphs;
    /// <summary>
    /// Starts at ULS; only the two change commands set it.
    /// </summary>
    private EnumSlsUls _limitState = EnumSlsUls.Uls;
    private EnumGraphTable _showGraphTable = EnumGraphTable.GraphAndTable;

    public PhasesEnvelopesViewModel(IMessenger messenger, ILicenceProvider licence) : base(messenger)
    {
        PhasesViewModel = new PhasesViewModel(messenger);
        // Gives each graph its axis titles: the effort with its unit, and the level in metres. For
        // example, Graph("N", "kN") gives the axis title "N (kN)".
        GraphWithTableViewModel Graph(string title, string unit) => new(title, title + " (" + unit + ")", "Level (m)", licence.IsEvaluation);
        _graphs =
        [
            (Graph("Mx", "kN.m"), e => e.Mx),
            (Graph("My", "kN.m"), e => e.My),
            (Graph("N", "kN"), e => e.N),
            (Graph("Vx", "kN"), e => e.Vx),
            (Graph("Vy", "kN"), e => e.Vy)
        ];
        ChangeSlsUlsToUlsCommand = new RelayCommand(() => ShowLimitState(EnumSlsUls.Uls));
        ChangeSlsUlsToSlsCommand = new RelayCommand(() => ShowLimitState(EnumSlsUls.Sls));
    }

    public PhasesViewModel PhasesViewModel { get; }

    public IReadOnlyList<IEnvelope> Envelopes => Project?.Phasage.Envelopes ?? [];

    /// <summary>The envelope whose phases are shown.</summary>
    public IEnvelope? SelectedEnvelope
    {
        // Null when no case is attached; in that case the setter ignores the value.
        get => Project?.Phasage.SelectedEnvelope;
        set
        {
            if (Project == null)
                return;
            Project.Phasage.SelectedEnvelope = value;
            Refresh();
        }
    }

    public ICommand ChangeSlsUlsToUlsCommand { get; }

    public ICommand ChangeSlsUlsToSlsCommand { get; }

    public EnumGraphTable ShowGraphTable
    {
        get => _showGraphTable;
        set => SetProperty(ref _showGraphTable, value);
    }

    /// <summary>
    /// A graph is shown only when some shown phase has a non-zero value of its effort at some
    /// level. With no selected envelope, all five are false. Each call works out the shown phases
    /// again.
    /// </summary>
    public bool ShowBendingMomentsX => Shows(0);
    public bool ShowBendingMomentsY => Shows(1);
    public bool ShowAxialForces => Shows(2);
    public bool ShowShearForcesX => Shows(3);
    public bool ShowShearForcesY => Shows(4);

    public IGraphWithTableViewModel BendingMomentsX => _graphs[0].Graph;
    public IGraphWithTableViewModel BendingMomentsY => _graphs[1].Graph;
    public IGraphWithTableViewModel AxialForces => _graphs[2].Graph;
    public IGraphWithTableViewModel ShearForcesX => _graphs[3].Graph;
    public IGraphWithTableViewModel ShearForcesY => _graphs[4].Graph;

    public override void Update() => PhasesViewModel.Update(Project?.Phasage, Project?.CircularCage);

    /// <summary>Each graph gets one curve (effort against level) per phase shown.</summary>
    public override void Refresh()
    {
        var phases = ShownPhases();
        // Each point puts the effort on X and the level on Y. For example, Mx = 120 at level -3
        // gives the point (120, -3).
        foreach (var (graph, value) in _graphs)
            graph.SetCurves(phases.Select(p => new GraphCurve(p.Name, p.Efforts.Select(e => new DataPoint(value(e), e.Level)).ToList())));
        PhasesViewModel.Refresh();
        OnPropertyChanged(string.Empty);
    }

    public void ReloadResultsSync()
    {
        // Without a file, only the graphs are redrawn from what the model already holds.
        if (File != null)
            ResultsLoader.LoadCageResults(File);
        Refresh();
    }

    private void ShowLimitState(EnumSlsUls limitState)
    {
        _limitState = limitState;
        Refresh();
    }

    /// <summary>The selected envelope's phases of the limit state shown (SLS/ULS phases at both).</summary>
    private List<Phase> ShownPhases()
    {
        var phasage = Project?.Phasage;
        if (phasage?.SelectedEnvelope == null)
            return [];
        // For example, with ULS shown, phases marked Uls and SlsUls pass and those marked Sls are
        // left out.
        return phasage.GetPhasesForEnvelope(phasage.SelectedEnvelope).Where(p => p.IsShownAt(_limitState)).ToList();
    }

    private bool Shows(int graph) => ShownPhases().Any(p => p.Efforts.Any(e => _graphs[graph].Value(e) != 0));
}

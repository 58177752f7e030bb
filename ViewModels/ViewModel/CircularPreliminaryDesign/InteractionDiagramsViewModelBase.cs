/*
 * Builds the ULS and SLS interaction diagrams shown for one result line. ShowLine splits the
 * line's situation diagrams by limit state and selects the first of each. Each selection then
 * rebuilds its own graph through Diagram. Subclasses implement Update: it reads their results and
 * selects a line, which ends in ShowLine. ReloadResultsSync first loads the result files into the
 * model when a file is set. Refresh rebuilds both graphs from the kept selections, and units are
 * read again each time a graph is built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using OxyPlot;
using Providers.Files.Results;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.GraphWithTable.ViewModel;
using SolnerexLibrary.Licence;
using SolnerexLibrary.Localisation;
using UnitsNet;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
/// Shared by the pile and the generator results: ReloadResultsSync loads the case's results into
/// the model and then Update reads them; ShowLine gives the situations of the selected line.
/// </summary>
public abstract class InteractionDiagramsViewModelBase : FileViewModelBase, IInteractionDiagramsViewModel
{
    /// <summary>
    /// Passed to every graph so each knows whether it runs in evaluation mode.
    /// </summary>
    private readonly ILicenceProvider _licence;
    private SituationDiagram? _selectedUlsSituation;
    private SituationDiagram? _selectedSlsSituation;

    protected InteractionDiagramsViewModelBase(IMessenger messenger, ILicenceProvider licence) : base(messenger)
    {
        _licence = licence;
        // Diagram(null) gives titled axes with no curves, so both graph properties hold a graph
        // from the start. UnitSystem falls back to metric while no file is set.
        UlsInteractionDiagram = Diagram(null);
        SlsInteractionDiagram = Diagram(null);
    }

    public IReadOnlyList<SituationDiagram> UlsSituationList { get; private set; } = [];
    public IReadOnlyList<SituationDiagram> SlsSituationList { get; private set; } = [];

    public SituationDiagram? SelectedUlsSituation
    {
        get => _selectedUlsSituation;
        set
        {
            // The field must be set before Diagram runs, and the change is raised only after it,
            // so a binding never reads a graph that does not match the selected situation.
            _selectedUlsSituation = value;
            UlsInteractionDiagram = Diagram(value);
            // An empty property name signals that every property changed, so the name, graph and
            // flags all update together.
            OnPropertyChanged(string.Empty);
        }
    }

    public SituationDiagram? SelectedSlsSituation
    {
        get => _selectedSlsSituation;
        set
        {
            _selectedSlsSituation = value;
            SlsInteractionDiagram = Diagram(value);
            OnPropertyChanged(string.Empty);
        }
    }

    /// <summary>
    /// Null while nothing is selected, which happens when the list of that limit state is empty.
    /// </summary>
    public string? SelectedUlsSituationName => _selectedUlsSituation?.Situation;
    public string? SelectedSlsSituationName => _selectedSlsSituation?.Situation;
    /// <summary>
    /// True only from two situations up; a single situation is already selected by ShowLine.
    /// </summary>
    public bool SeveralUlsSituation => UlsSituationList.Count > 1;
    public bool SeveralSlsSituation => SlsSituationList.Count > 1;
    /// <summary>
    /// False when there is no line, or the line has no diagram of this limit state.
    /// </summary>
    public bool ShowUlsInteractionDiagram => UlsSituationList.Count > 0;
    public bool ShowSlsInteractionDiagram => SlsSituationList.Count > 0;
    public IGraphWithTableViewModel UlsInteractionDiagram { get; private set; }
    public IGraphWithTableViewModel SlsInteractionDiagram { get; private set; }

    protected EnumUnitSystem UnitSystem => File?.ProjectInfos.UnitSystem ?? EnumUnitSystem.Metric;

    /// <summary>
    /// Keeps both selections and only rebuilds their graphs, so axis titles and point values follow
    /// the current unit system.
    /// </summary>
    public override void Refresh()
    {
        UlsInteractionDiagram = Diagram(_selectedUlsSituation);
        SlsInteractionDiagram = Diagram(_selectedSlsSituation);
        OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// Without a file, loading is skipped but Update still runs, so the view shows whatever the
    /// model holds.
    /// </summary>
    public void ReloadResultsSync()
    {
        if (File != null)
            ResultsLoader.LoadPreliminaryDesignResults(File);
        Update();
    }

    /// <summary>Lists the line's situations (none for no line) and selects the first of each limit state.</summary>
    protected void ShowLine(DiameterResultLine? line)
    {
        // A null line gives empty lists, which in turn clears both selections and empties both
        // graphs.
        UlsSituationList = line?.Diagrams.Where(d => d.LimitState == EnumSlsUls.Uls).ToList() ?? [];
        SlsSituationList = line?.Diagrams.Where(d => d.LimitState == EnumSlsUls.Sls).ToList() ?? [];
        // Selecting through the properties rebuilds each graph; an empty list selects null and
        // gives a graph without curves.
        SelectedUlsSituation = UlsSituationList.FirstOrDefault();
        SelectedSlsSituation = SlsSituationList.FirstOrDefault();
    }

    /// <summary>The situation's capacity curve and its torsors as points, in the project's units.</summary>
    private GraphWithTableViewModel Diagram(SituationDiagram? situation)
    {
        // Points arrive in kN·m and kN. In imperial units, M = 100 kN·m becomes about 73.76 kip·ft
        // and N = 100 kN about 22.48 kip.
        var metric = UnitSystem == EnumUnitSystem.Metric;
        var graph = new GraphWithTableViewModel("", metric ? "M (kN.m)" : "M (kip.ft)", metric ? "N (kN)" : "N (kip)", _licence.IsEvaluation);
        if (situation == null)
            return graph;
        DataPoint Point(double m, double n) => metric
            ? new DataPoint(m, n)
            : new DataPoint(Torque.FromKilonewtonMeters(m).KilopoundForceFeet, Force.FromKilonewtons(n).KilopoundsForce);
        // An empty title is used if the lookup gives null.
        var torsorsTitle = LocalizationProvider.Get(situation.LimitState == EnumSlsUls.Uls ? "UlsTorsors" : "SlsTorsors") ?? "";
        graph.SetCurves([
            new GraphCurve(situation.Situation, situation.Curve.Select(p => Point(p.M, p.N)).ToList()),
            new GraphCurve(torsorsTitle, situation.Torsors.Select(t => Point(t.M, t.N)).ToList(), true)]);
        return graph;
    }
}

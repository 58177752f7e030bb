/*
 * Holds the cage editor, the elevation drawing, two steel area graphs and seven result graphs.
 * SetDatas hands the file to the editor and the cage to the drawing. Refresh rebuilds the editor,
 * the steel areas and the results. ReloadResultsSync and the two limit state commands rebuild only
 * the result graphs. Result graphs are kept as pairs of a graph and a value selector, so one loop
 * fills them all.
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
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.GraphWithTable.ViewModel;
using SolnerexLibrary.Licence;
using SolnerexLibrary.Localisation;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularSteelSections;

/// <summary>
/// The circular steel sections tab. Graphs plot a value (x) against the level (y, m). The limit
/// state may be switched before SetDatas (the printers do): it is kept and used whenever the
/// result graphs are built. ULS shows the Uls and SlsUls phases, SLS the Sls and SlsUls ones.
/// </summary>
public class CircularSteelSectionsTabViewModel : FileViewModelBase, ICircularSteelSectionsTabViewModel
{
    private const string LevelTitle = "z (m)";
    private readonly CircularCageEditorViewModel _circularCageEditor;
    private readonly CageElevationDrawingService _elevationDrawingService = new();
    private readonly GraphWithTableViewModel _longitudinalSteelSection;
    private readonly GraphWithTableViewModel _transversalSteelSection;
    /// <summary>
    /// The named properties read this list by index 0 to 6, so its order must match them.
    /// </summary>
    private readonly List<(GraphWithTableViewModel Graph, Func<LevelResult, double> Value)> _resultGraphs;
    /// <summary>
    /// Kept across SetDatas and Refresh; only the two commands change it.
    /// </summary>
    private EnumSlsUls _slsUls = EnumSlsUls.Uls;

    public CircularSteelSectionsTabViewModel(IMessenger messenger, ILicenceProvider licence) : base(messenger)
    {
        _circularCageEditor = new CircularCageEditorViewModel(messenger);
        // The localized title of the key is used, or the key itself when the lookup gives null.
        _longitudinalSteelSection = Graph("LongitudinalSteelSection", "As (cm²)", licence);
        _transversalSteelSection = Graph("TransversalSteelSection", "At (cm²/m)", licence);
        // Each graph's localization key is its property's name, so renaming a property changes the
        // key it looks up.
        _resultGraphs =
        [
            (Graph(nameof(TauFlexuralMobilised), "τ (-)", licence), l => l.TauFlexuralMobilised),
            (Graph(nameof(MCombined), "M (kN.m)", licence), l => l.MCombined),
            (Graph(nameof(TauShearMobilised), "τ (-)", licence), l => l.TauShearMobilised),
            (Graph(nameof(VCombined), "V (kN)", licence), l => l.VCombined),
            (Graph(nameof(TensileSteelStress), "σs (MPa)", licence), l => l.TensileSteelStress),
            (Graph(nameof(ConcreteCompressiveStress), "σc (MPa)", licence), l => l.ConcreteCompressiveStress),
            (Graph(nameof(CircularSlsCrack), "w (mm)", licence), l => l.CrackWidth)
        ];
        // Switching the limit state rebuilds only the result graphs; the steel areas do not depend
        // on it.
        ChangeSlsUlsToUlsCommand = new RelayCommand(() => ChangeSlsUls(EnumSlsUls.Uls));
        ChangeSlsUlsToSlsCommand = new RelayCommand(() => ChangeSlsUls(EnumSlsUls.Sls));
    }

    public ICommand ChangeSlsUlsToUlsCommand { get; }
    public ICommand ChangeSlsUlsToSlsCommand { get; }
    public ICircularCageEditorViewModel CircularCageEditor => _circularCageEditor;
    public IDrawingService ElevationDrawingService => _elevationDrawingService;
    public IGraphWithTableViewModel LongitudinalSteelSection => _longitudinalSteelSection;
    public IGraphWithTableViewModel TransversalSteelSection => _transversalSteelSection;
    public IGraphWithTableViewModel TauFlexuralMobilised => _resultGraphs[0].Graph;
    public IGraphWithTableViewModel MCombined => _resultGraphs[1].Graph;
    public IGraphWithTableViewModel TauShearMobilised => _resultGraphs[2].Graph;
    public IGraphWithTableViewModel VCombined => _resultGraphs[3].Graph;
    public IGraphWithTableViewModel TensileSteelStress => _resultGraphs[4].Graph;
    public IGraphWithTableViewModel ConcreteCompressiveStress => _resultGraphs[5].Graph;
    public IGraphWithTableViewModel CircularSlsCrack => _resultGraphs[6].Graph;
    /// <summary>
    /// Empty without a project.
    /// </summary>
    public IReadOnlyList<IEnvelope> Envelopes => Project?.Phasage.Envelopes ?? [];

    public override void SetDatas(IScageFile file)
    {
        base.SetDatas(file);
        _circularCageEditor.SetDatas(file);
        // The drawing keeps this cage until the next SetDatas; without a project it draws axes
        // only.
        _elevationDrawingService.Cage = Project?.CircularCage;
    }

    public override void Refresh()
    {
        // Steel areas are read from the cage at each Refresh, so edits to the cage show here.
        _circularCageEditor.Refresh();
        BuildSteelSections();
        BuildResultGraphs();
        OnPropertyChanged(nameof(Envelopes));
    }

    public void ReloadResultsSync()
    {
        // Without a file, loading is skipped but the graphs are still rebuilt from the model.
        if (File != null)
            ResultsLoader.LoadCageResults(File);
        BuildResultGraphs();
    }

    private void ChangeSlsUls(EnumSlsUls slsUls)
    {
        _slsUls = slsUls;
        BuildResultGraphs();
    }

    /// <summary>
    /// Longitudinal: the area of the element's bars over its height. Transversal: per zone, the
    /// hoops of a level with two legs each (as the kernel's shear check counts them), divided by
    /// the spacing.
    /// </summary>
    private void BuildSteelSections()
    {
        // Each element adds two points with the same area, at its top and bottom, so the curve
        // steps from one element to the next. The factor 1e4 turns m² into cm²; for example,
        // 0.004909 m² becomes 49.09 cm².
        var elements = Project?.CircularCage.Elements ?? [];
        var longitudinal = elements.SelectMany(e =>
        {
            var area = CircularCageGeometry.LongitudinalArea(e) * 1e4;
            return new[] { new DataPoint(area, e.Ztop), new DataPoint(area, e.Zbottom) };
        });
        // Zones are taken from the highest top down, so points run downward within each element; a
        // zone's bottom comes from its element.
        var transversal = elements.SelectMany(e => e.TransversalZones.OrderByDescending(z => z.Ztop).SelectMany(z =>
        {
            // Worked example: 1 hoop per level, a bar area of 1.131e-4 m² and 0.2 m spacing give 1
            // × 2 × 1.131e-4 × 1e4 / 0.2 = 11.31 cm²/m.
            var area = z.HoopsPerLevel * 2 * CircularCageGeometry.BarArea(z.Diameter) * 1e4 / z.Spacing;
            return new[] { new DataPoint(area, z.Ztop), new DataPoint(area, CircularCageGeometry.ZoneBottom(e, z)) };
        }));
        _longitudinalSteelSection.SetCurves([new GraphCurve("As", longitudinal.ToList())]);
        _transversalSteelSection.SetCurves([new GraphCurve("At", transversal.ToList())]);
    }

    /// <summary>One curve per phase of the selected envelope shown at the current limit state.</summary>
    private void BuildResultGraphs()
    {
        // With no project or no selected envelope the list is empty, and every result graph gets
        // no curves. ToList runs the filter once for all seven graphs.
        var results = Project?.Phasage.SelectedEnvelope?.Module2Results.Where(r => r.Phase.IsShownAt(_slsUls)).ToList() ?? [];
        // The pair's selector picks the graph's value for each level, and each point is (value,
        // level).
        foreach (var (graph, value) in _resultGraphs)
            graph.SetCurves(results.Select(r => new GraphCurve(r.Phase.Name, r.Levels.Select(l => new DataPoint(value(l), l.Level)).ToList())));
    }

    private static GraphWithTableViewModel Graph(string key, string xTitle, ILicenceProvider licence) =>
        new(LocalizationProvider.Get(key) ?? key, xTitle, LevelTitle, licence.IsEvaluation);
}

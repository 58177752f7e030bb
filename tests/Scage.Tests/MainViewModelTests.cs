/*
 * Runs MainViewModel end to end with real child view models, the real calculation provider and a
 * file logger under the temp folder. xUnit creates a new instance for each test, so every test has
 * its own WeakReferenceMessenger and main view model, and messages sent in one test reach no
 * other. The helpers write a semicolon-separated effort file, import it into a new project through
 * the phase source, and save projects as temp .scg files that OpenFileCommand reads back. The
 * tests cover calculation, opening a file, calculation messages, phase graphs by limit state,
 * adding cases, plot model reuse and material laws.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CommunityToolkit.Mvvm.Messaging;
using OxyPlot;
using Providers.Calculation;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.GraphWithTable.ViewModel;
using SolnerexLibrary.Logging;
using ViewModels.Messages;
using ViewModels.ViewModel;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using ViewModels.ViewModel.CircularSteelSections;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Project;
using Xunit;

namespace Scage.Tests;

public class MainViewModelTests
{
    private readonly IMessenger _messenger = new WeakReferenceMessenger();
    private readonly MainViewModel _main;

    public MainViewModelTests()
    {
        _main = NewMainViewModel(_messenger);
    }

    /// <summary>The main view model as the program's services build it, on a messenger of the test's own.</summary>
    internal static MainViewModel NewMainViewModel(IMessenger messenger)
    {
        // One licence is shared by every child view model that takes one, and one provider is
        // shared by the main view model, the steel design view model and the calculator.
        var licence = new EvaluationLicence();
        var provider = new ScageCalculationProvider();
        return new MainViewModel(messenger, provider, new FileLoggerService(Path.Combine(Path.GetTempPath(), "Scage.Tests.log")),
            new ProjectViewModel(messenger), new MaterialsViewModel(messenger, licence), new PhasesEnvelopesViewModel(messenger, licence),
            new PhasesEnvelopesSteelDesignViewModel(messenger, provider), new CircularSteelSectionsTabViewModel(messenger, licence),
            new PilePreliminaryDesignTabViewModel(messenger, licence), new InteractionDiagramGeneratorPreliminaryDesignTabViewModel(messenger, licence),
            new ConcreteCalculatorViewModel(messenger, licence, provider));
    }

    /// <summary>
    /// The null-forgiving CurrentCase only holds after NewFileCommand, OpenFileCommand or
    /// ImportEfforts has run.
    /// </summary>
    private IScageProject CurrentProject => _main.ProjectViewModel.CaseManagerViewModel.CurrentCase!.ScageProject;

    [Fact]
    public void EffortFileImportCalculatesEveryPhaseOfTheNewProject()
    {
        ImportEfforts();
        // The calculation runs on the project that ImportEfforts left open.
        _main.PhasesEnvelopesSteelDesignViewModel.EnvelopesViewModel.AlCalculationCommand.Execute(null);

        var phasage = CurrentProject.Phasage;
        var element = Assert.Single(CurrentProject.CircularCage.Elements);
        // The effort rows run from level 0 to level -25, so the default cage gets one element
        // spanning exactly that range.
        Assert.Equal((0.0, -25.0), (element.Ztop, element.Zbottom));
        // The phases keep the order of the Phase lines in the effort file.
        Assert.Equal(new[] { "Excavation", "Service", "Accident" }, phasage.Phases.Select(p => p.Name));
        var envelope = Assert.Single(phasage.Envelopes);
        Assert.Same(envelope, phasage.SelectedEnvelope);
        Assert.All(phasage.Phases, p => Assert.Same(envelope, p.RefEnvelope));
        // There is one Module2 result per phase, in the same order as the phases.
        Assert.Equal(phasage.Phases, envelope.Module2Results.Select(r => r.Phase));
        Assert.All(envelope.Module2Results, r => Assert.NotEmpty(r.Levels));
        Assert.NotNull(CurrentProject.Cage.CageResults);
    }

    [Fact]
    public void OpeningASavedProjectFillsTheChildViewModels()
    {
        // SaveImportedProject leaves the imported file open, so the open command below replaces it
        // with the copy read from disk.
        var path = SaveImportedProject();

        _main.OpenFileCommand.Execute(path);

        Assert.Equal(path, _main.CurrentFile!.ProjectInfos.ProjectFilePath);
        var caseManager = _main.ProjectViewModel.CaseManagerViewModel;
        Assert.Same(_main.CurrentFile.ProjectCaseManager.CurrentCase, caseManager.CurrentCase!.Case);
        // The case list ends with the AddCase placeholder, so the file's single case gives a count
        // of 2.
        Assert.IsType<AddCase>(caseManager.Cases.Last());
        Assert.Equal(2, caseManager.Cases.Count);
        var source = _main.PhasesEnvelopesViewModel.PhasesViewModel.FirstPhaseSource!;
        Assert.Same(CurrentProject.Phasage.PhaseSources[0], source.PhaseSource);
        Assert.Equal(EnumPhaseSourceType.Internal_effort_file, source.SelectedSource);
        Assert.True(_main.PhasesEnvelopesViewModel.ShowBendingMomentsX);
        Assert.Equal(2, _main.PhasesEnvelopesViewModel.BendingMomentsX.OxyModel!.Series.Count);
        // The last argument sets the precision to 9 decimal places.
        Assert.Equal(20, _main.MaterialsViewModel.Fcd, 9);
    }

    [Fact]
    public void LaunchCalculationMessageLoadsTheResultsBeforeSendReturns()
    {
        _main.OpenFileCommand.Execute(SaveImportedProject());

        // Send is synchronous, and the handler has already stored the results when it returns.
        _messenger.Send(new LaunchCalculationMessage(CalculationType.Phase));

        Assert.NotNull(CurrentProject.Cage.CageResults);
        // The effort file has three phases, so three results are expected.
        Assert.Equal(3, CurrentProject.Phasage.SelectedEnvelope!.Module2Results.Count);
    }

    [Fact]
    public void CaseCalculationMessageLoadsThePreliminaryDesignBeforeSendReturns()
    {
        // The search is limited to one diameter and one bar diameter, for a single pile with a
        // single ULS torsor.
        var design = new CircularPreliminaryDesign
        {
            SearchParameters = { Diameters = { 0.8 }, BarDiameters = { 25 } },
            Piles = { new PileTorsors { PileName = "P1", Torsors = { new Torsor { Situation = "Fundamental", LimitState = EnumSlsUls.Uls, N = 1000, M = 200 } } } }
        };
        var scageCase = new ScageCase { ScageProject = new ScageProject { CaseType = EnumCaseType.CircularPreliminaryDesign, CircularPreliminaryDesign = design } };
        // The saved file holds only this case, which is also the current one, so opening it leaves
        // this project current.
        _main.OpenFileCommand.Execute(Save(new ScageFile { ProjectCaseManager = { Cases = { scageCase }, CurrentCase = scageCase } }));

        _messenger.Send(new LaunchCalculationMessage(CalculationType.Case));

        // Single throws if there is not exactly one line, so the one pile must give exactly one
        // result line.
        Assert.Equal("P1", CurrentProject.CircularPreliminaryDesign.PilePreliminaryDesignResults!.Lines.Single().PileName);
    }

    [Fact]
    public void PhaseGraphsShowThePhasesOfTheLimitStateShown()
    {
        ImportEfforts();
        var listed = _main.PhasesEnvelopesViewModel.PhasesViewModel.Phases;
        // The reload replaces the Phases collection with a new one, which NotSame checks against
        // the reference taken before.
        _main.PhasesEnvelopesViewModel.PhasesViewModel.ReloadPhasesListCommand.Execute(null);
        var vm = _main.PhasesEnvelopesViewModel;
        Assert.NotSame(listed, vm.PhasesViewModel.Phases);
        Assert.Equal(3, CurrentProject.Phasage.Phases.Count);
        Assert.Single(CurrentProject.CircularCage.Elements);

        // In ULS, Excavation (ULS) and Accident (SLS/ULS) are shown. In SLS, Service and Accident
        // are shown, so a phase marked SLS/ULS appears under both.
        vm.ChangeSlsUlsToUlsCommand.Execute(null);
        var uls = Curves(vm.BendingMomentsX);
        Assert.Equal(new[] { "Excavation", "Accident" }, uls.Select(c => c.Title));
        // Each point takes the second field of an effort row as X and the level as Y, so the row
        // -25;250 gives (250, -25).
        Assert.Equal(new[] { (0.0, 0.0), (250.0, -25.0) }, uls[0].Points.Select(p => (p.X, p.Y)));
        Assert.True(vm.ShowShearForcesX);
        Assert.False(vm.ShowBendingMomentsY);

        vm.ChangeSlsUlsToSlsCommand.Execute(null);
        Assert.Equal(new[] { "Service", "Accident" }, Curves(vm.BendingMomentsX).Select(c => c.Title));
        Assert.False(vm.ShowShearForcesX);
        Assert.True(vm.ShowAxialForces);
    }

    [Fact]
    public void ChoosingTheAddCaseItemAddsANewCaseAndSelectsIt()
    {
        _main.NewFileCommand.Execute(null);
        var caseManager = _main.ProjectViewModel.CaseManagerViewModel;

        // Selecting the AddCase placeholder adds a case named after the new count and selects it,
        // instead of selecting the placeholder itself.
        caseManager.SelectedItem = caseManager.Cases.Last();

        var cases = _main.CurrentFile!.ProjectCaseManager.Cases;
        Assert.Equal(new[] { "Case 1", "Case 2" }, cases.Select(c => c.Name));
        Assert.Same(cases[1], _main.CurrentFile.ProjectCaseManager.CurrentCase);
        Assert.Same(cases[1], ((CaseViewModel)caseManager.SelectedItem!).Case);
        Assert.Equal(cases, caseManager.Cases.OfType<CaseViewModel>().Select(c => c.Case));
        Assert.IsType<AddCase>(caseManager.Cases.Last());
        // The new case starts with one phase source.
        Assert.Single(CurrentProject.Phasage.PhaseSources);
    }

    [Fact]
    public void AGraphShownInAPlotViewGivesTheNextViewItsOwnModel()
    {
        ImportEfforts();
        var graph = _main.PhasesEnvelopesViewModel.BendingMomentsX;

        // Until the model is attached to a view, reading OxyModel again returns the same model.
        var shown = graph.OxyModel!;
        Assert.Same(shown, graph.OxyModel);
        ((IPlotModel)shown).AttachPlotView(DispatchProxy.Create<IPlotView, PlotViewProxy>());

        // OxyPlot lets a model belong to only one plot view. Once the first model is attached, the
        // getter builds a new model with the same series, so a second view never receives a model
        // that is already in use.
        var second = graph.OxyModel!;
        Assert.NotSame(shown, second);
        Assert.Equal(shown.Series.Count, second.Series.Count);
        ((IPlotModel)second).AttachPlotView(DispatchProxy.Create<IPlotView, PlotViewProxy>());
    }

    /// <summary>A plot view that does nothing, for models to be attached to.</summary>
    public class PlotViewProxy : DispatchProxy
    {
        /// <summary>
        /// DispatchProxy.Create sends every IPlotView member here, and each call returns null, so
        /// attaching the model does nothing else.
        /// </summary>
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) => null;
    }

    [Fact]
    public void MaterialLawsFollowTheMaterials()
    {
        _main.NewFileCommand.Execute(null);
        var materials = _main.MaterialsViewModel;

        var steel = Curves(materials.StressesCharts.SteelCurve).Single().Points;
        Assert.Equal(500 / 1.15 / 200, steel[1].X, 9);
        Assert.Equal(500 / 1.15, steel[2].Y, 9);

        ((MaterialsViewModel)materials).Fck = 45;

        Assert.Equal(45, CurrentProject.Concrete.Fck);
        var concrete = Curves(materials.StressesCharts.ConcreteCurve).Single().Points;
        Assert.Equal((1.0, 30 * 0.75), (concrete[10].X, concrete[10].Y));
        Assert.Equal((3.5, 30.0), (concrete[^1].X, concrete[^1].Y));
    }

    /// <summary>
    /// The cast throws InvalidCastException if the graph is not a GraphWithTableViewModel.
    /// </summary>
    private static System.Collections.Generic.IReadOnlyList<GraphCurve> Curves(IGraphWithTableViewModel graph) =>
        ((GraphWithTableViewModel)graph).Curves;

    /// <summary>The effort import as App.xaml.cs runs it, up to the phase import: the new project gets its default cage.</summary>
    private void ImportEfforts()
    {
        // A GUID name with the .K5P extension gives each run its own file in the temp folder.
        var efforts = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".K5P");
        // Each block starts with a Phase line that gives the name and limit state, followed by
        // rows of a level and three values. The levels 0 and -25 set the cage bounds checked in
        // the tests.
        File.WriteAllLines(efforts, new[]
        {
            "Phase;Excavation;ULS", "0;0;40;300", "-25;250;80;350",
            "Phase;Service;SLS", "0;0;0;250", "-25;150;0;300",
            "Phase;Accident;SLS/ULS", "0;0;0;280", "-25;200;0;320"
        });
        // The new file must come first, because the phase source is read from the project it
        // creates.
        _main.NewFileCommand.Execute(null);
        var source = _main.PhasesEnvelopesViewModel.PhasesViewModel.FirstPhaseSource!;
        source.SelectedSource = EnumPhaseSourceType.Internal_effort_file;
        source.InternalEffortFile = efforts;
        // The reload reads the effort file into the phases, and this is where the import takes
        // place.
        _main.PhasesEnvelopesViewModel.PhasesViewModel.ReloadPhasesListCommand.Execute(null);
    }

    private string SaveImportedProject()
    {
        ImportEfforts();
        return Save(_main.CurrentFile!);
    }

    private static string Save(IScageFile file)
    {
        // A GUID name with the .scg extension keeps each saved project apart in the temp folder.
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".scg");
        file.GetSerializerProxy().Serialize(path);
        return path;
    }
}

/*
 * Builds a two-element circular pile cage with three phases in one envelope, then checks it
 * through the cage editor view model, the model validator, and the steel-sections tab after a
 * Module 2 calculation. CageFile assembles a fresh file from the Element and Phase helpers on
 * every call, so one test's mutations never reach another. The validation theory breaks exactly
 * one property per case before validating. PrintedTab drives the tab in a fixed order before any
 * result is read: limit-state command, data, update, refresh, then a synchronous result reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Calculation;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Phasage;
using SolnerexLibrary.GraphWithTable.ViewModel;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.CircularSteelSections;
using Xunit;

namespace Scage.Tests;

public class CircularCageTests
{
    /// <summary>
    /// Pile Ø1 m. Element 1, 0 to -6 m: 10 HA20 at 7 cm from the edge, HA10 hoops every 25 cm.
    /// Element 2, -6 to -10 m: 8 HA16, single hoops every 20 cm down to -6.6 m, then pairs every 40 cm.
    /// One envelope with a ULS, an SLS and an SLS/ULS phase.
    /// </summary>
    private static IScageFile CageFile()
    {
        var project = new ScageProject();
        // Element 1 has one hoop zone from 0 m at 0.25 m spacing: 6 m gives 24 spaces, so 25 hoop
        // levels, the count the mass expectation below uses.
        project.CircularCage.Elements.Add(Element(0, -6, 10, 20, new TransversalZone { Ztop = 0, Spacing = 0.25, Diameter = 10 }));
        // Element 2's first zone runs from -6 m to -6.6 m. Its second zone covers 3.4 m at 0.4 m
        // spacing, which is 8.5 spaces; the table test expects 9 levels for it.
        project.CircularCage.Elements.Add(Element(-6, -10, 8, 16,
            new TransversalZone { Ztop = -6, Spacing = 0.2, Diameter = 10 },
            new TransversalZone { Ztop = -6.6, Spacing = 0.4, HoopsPerLevel = 2, Diameter = 12 }));
        // The phases point at this envelope through RefEnvelope, and it is also made the selected
        // envelope.
        var envelope = new Envelope { Name = "E1" };
        project.Phasage.Envelopes.Add(envelope);
        project.Phasage.SelectedEnvelope = envelope;
        // There is one phase per limit state. The ULS tab should list the ULS and SLS/ULS phases,
        // and the SLS tab the SLS and SLS/ULS phases.
        project.Phasage.Phases.Add(Phase("Excavation", EnumLimitState.Uls, envelope, 300));
        project.Phasage.Phases.Add(Phase("Service", EnumLimitState.Sls, envelope, 500));
        project.Phasage.Phases.Add(Phase("Storm", EnumLimitState.SlsUls, envelope, 200));
        var scageCase = new ScageCase { Name = "Pile", ScageProject = project };
        IScageFile file = new ScageFile();
        // A GUID file name gives each call its own temporary project path.
        file.ProjectInfos.ProjectFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".scg");
        file.ProjectCaseManager.Cases.Add(scageCase);
        file.ProjectCaseManager.CurrentCase = scageCase;
        return file;
    }

    private static CircularCageElement Element(double ztop, double zbottom, int barCount, double barDiameter, params TransversalZone[] zones)
    {
        var group = new LongitudinalBarGroup();
        // Bars are spread evenly round the circle. For 10 bars, 360·i/10 gives 0°, 36°, …, 324°.
        // At 0.07 m from the edge of the 1 m pile, they sit on a 0.43 m radius.
        for (var i = 0; i < barCount; i++)
            group.Bars.Add(new PositionedBar { EdgeDistance = 0.07, Angle = 360.0 * i / barCount, Diameter = barDiameter });
        // The zone array is turned into a new list for the element.
        return new CircularCageElement { Ztop = ztop, Zbottom = zbottom, LongitudinalBars = { group }, TransversalZones = zones.ToList() };
    }

    /// <summary>
    /// Efforts at 0, -4 and -9 m carry moments 0, moment and moment/3. For example, 300 gives 0,
    /// 300 and 100, the values the MCombined assertion checks. PhaseSourceId is "1." followed by
    /// the name.
    /// </summary>
    private static Phase Phase(string name, EnumLimitState limitState, IEnvelope envelope, double moment) => new()
    {
        Name = name,
        PhaseSourceId = "1." + name,
        LimitState = limitState,
        RefEnvelope = envelope,
        Efforts = { new EffortLevel { Level = 0, Mx = 0, Vx = 50, N = 900 }, new EffortLevel { Level = -4, Mx = moment, Vx = 80, N = 1000 }, new EffortLevel { Level = -9, Mx = moment / 3, Vx = 20, N = 1100 } }
    };

    [Fact]
    public void CageTableGivesHeightsLevelsAndSteelMass()
    {
        // A private messenger keeps this editor apart from other view models. Data must be set and
        // refreshed before the element items are read.
        var editor = new CircularCageEditorViewModel(new WeakReferenceMessenger());
        editor.SetDatas(CageFile());
        editor.Refresh();

        Assert.Equal(("m", "kg"), (editor.LengthUnit, editor.MassUnit));
        Assert.Equal(new[] { 1, 2 }, editor.CageElementItems.Select(e => e.Number));
        var second = editor.CageElementItems[1];
        // Height is Ztop minus Zbottom: -6 − (-10) = 4 m.
        Assert.Equal((-6.0, -10.0, 4.0), (second.Ztop!.Value.Meters, second.Zbottom!.Value.Meters, second.Height.Meters));
        // 0.6 m / 0.2 m gives 3 spaces (4 levels) although 0.6 / 0.2 < 3 in floating point.
        Assert.Equal(new[] { "4", "9" }, second.TransversalZones.Select(z => z.LevelsCountText));
        Assert.Equal(new[] { "HA10", "HA12" }, second.TransversalZones.Select(z => z.BarType));
        Assert.Equal(8, second.LongitudinalBars.Single().BarItems.Count);
        // 10 HA20 over 6 m, 25 levels of one HA10 hoop on the circle of radius 0.5 - 0.07 m, at 7850 kg/m³.
        var expected = (10 * Math.PI * 0.02 * 0.02 / 4 * 6 + 25 * 2 * Math.PI * 0.43 * Math.PI * 0.01 * 0.01 / 4) * 7850;
        // The sum works out to about (0.018850 + 0.005305) m³ × 7850 ≈ 189.6 kg, compared to 6
        // decimal places.
        Assert.Equal(expected, editor.CageElementItems[0].TotalMass.Kilograms, 6);
    }

    [Theory]
    [InlineData("none", true)]
    [InlineData("no element", false)]
    [InlineData("bottom above top", false)]
    [InlineData("no bar", false)]
    [InlineData("bar on the edge", false)]
    [InlineData("bar at the pile axis", false)]
    [InlineData("no bar diameter", false)]
    [InlineData("zone above its element", false)]
    [InlineData("zone at its element's bottom", false)]
    [InlineData("no spacing", false)]
    [InlineData("phase level below the cage", false)]
    public void ValidateRejectsWhatTheKernelCannotCalculate(string fault, bool expected)
    {
        // Each case mutates a fresh file. Element 2 and its first bar are the usual targets, and
        // "none" leaves the file unchanged, so only it validates.
        var file = CageFile();
        var project = file.ProjectCaseManager.CurrentCase!.ScageProject;
        var cage = project.CircularCage;
        var element = cage.Elements[1];
        var bar = element.LongitudinalBars[0].Bars[0];
        switch (fault)
        {
            case "no element": cage.Elements.Clear(); break;
            // -5 m lies above the element's Ztop of -6 m.
            case "bottom above top": element.Zbottom = -5; break;
            case "no bar": element.LongitudinalBars[0].Bars.Clear(); break;
            // On the 1 m pile, an edge distance of 0 puts the bar on the outer face, and 0.5 m
            // puts it on the axis.
            case "bar on the edge": bar.EdgeDistance = 0; break;
            case "bar at the pile axis": bar.EdgeDistance = 0.5; break;
            case "no bar diameter": bar.Diameter = 0; break;
            // -5.9 m starts the first zone above its element's top at -6 m.
            case "zone above its element": element.TransversalZones[0].Ztop = -5.9; break;
            // A zone starting at the element bottom of -10 m has no height left.
            case "zone at its element's bottom": element.TransversalZones[1].Ztop = -10; break;
            case "no spacing": element.TransversalZones[1].Spacing = 0; break;
            // The Storm phase's deepest effort moves to -10.5 m, below the cage bottom at -10 m.
            case "phase level below the cage": project.Phasage.Phases[2].Efforts[2].Level = -10.5; break;
        }

        Assert.Equal(expected, new ValidatableCircularCage(cage, project, file.ProjectInfos).Validate());
    }

    [Fact]
    public async Task SteelSectionsTabShowsTheCageAndTheModule2ResultsOfTheLimitStateChosen()
    {
        var file = CageFile();
        // The calculation is awaited before either tab is built, so both read stored Module 2
        // results.
        await new ScageCalculationProvider().CalculateModule2(true, file, false);

        // Each limit state gets its own tab instance, built through PrintedTab.
        var uls = PrintedTab(file, vm => vm.ChangeSlsUlsToUlsCommand);
        var sls = PrintedTab(file, vm => vm.ChangeSlsUlsToSlsCommand);

        Assert.Equal(new[] { "Excavation", "Storm" }, Titles(uls.TauFlexuralMobilised));
        Assert.Equal(new[] { "Service", "Storm" }, Titles(sls.TensileSteelStress));
        var excavation = Curves(uls.MCombined)[0].Points;
        // X is rounded to absorb floating-point noise. The points are the Excavation efforts:
        // moments 0, 300 and 300/3 = 100 at levels 0, -4 and -9.
        Assert.Equal(new[] { (0.0, 0.0), (300.0, -4.0), (100.0, -9.0) }, excavation.Select(p => (Math.Round(p.X, 6), p.Y)));
        // Point 1 is the -4 m level, where the Service moment is 500.
        Assert.True(Curves(sls.CircularSlsCrack)[0].Points[1].X > 0); // Service, cracked at -4 m
        // The areas the cage offers: 10 HA20 over element 1, single HA10 hoops (two legs) every 20 cm at the top of element 2.
        Assert.Equal(new[] { 0.0, -6.0 }, Curves(uls.LongitudinalSteelSection)[0].Points.Take(2).Select(p => p.Y));
        // 10 HA20 give 10 × π × 2²/4 cm² = 10π ≈ 31.4 cm².
        Assert.Equal(10 * Math.PI, Curves(uls.LongitudinalSteelSection)[0].Points[0].X, 6);
        var hoops = Curves(uls.TransversalSteelSection)[0].Points[3];
        // Two legs of HA10 give 2 × π × 1²/4 = π/2 ≈ 1.571 cm² per 0.2 m, about 7.854 cm²/m, read
        // at the -6.6 m point.
        Assert.Equal((Math.Round(2 * Math.PI / 4 / 0.2, 6), -6.6), (Math.Round(hoops.X, 6), hoops.Y));
        Assert.Equal(2 + 18, uls.ElevationDrawingService.GetDrawing().Series.Count);
    }

    /// <summary>The tab driven as CircularPrinter.PrintUlsResults / PrintSlsResults drive it.</summary>
    private static ICircularSteelSectionsTabViewModel PrintedTab(IScageFile file, Func<ICircularSteelSectionsTabViewModel, ICommand> limitState)
    {
        // Each tab gets its own messenger and the evaluation licence.
        ICircularSteelSectionsTabViewModel vm = new CircularSteelSectionsTabViewModel(new WeakReferenceMessenger(), new EvaluationLicence());
        // The limit-state command runs before SetDatas. ReloadResultsSync lets results be read
        // without awaiting.
        limitState(vm).Execute(null);
        vm.SetDatas(file);
        vm.Update();
        vm.Refresh();
        vm.ReloadResultsSync();
        return vm;
    }

    /// <summary>
    /// The cast reaches the concrete Curves list and throws if the graph is another implementation.
    /// </summary>
    private static IReadOnlyList<GraphCurve> Curves(IGraphWithTableViewModel graph) => ((GraphWithTableViewModel)graph).Curves;

    /// <summary>
    /// The null-forgiving operator assumes the tab has already built its plot model.
    /// </summary>
    private static IEnumerable<string?> Titles(IGraphWithTableViewModel graph) => graph.OxyModel!.Series.Select(s => s.Title);
}

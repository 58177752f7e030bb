/*
 * Builds circular preliminary-design cases, saves them, optionally runs the calculation provider,
 * and checks the pile tab, the diagram-generator tab and their result view models. Every case goes
 * through PreliminaryDesignFile, which always saves the file and calculates only on request.
 * Result view models are prepared in a fixed order: data, messaging detached, update, synchronous
 * reload; then a result line is selected and refreshed before diagrams are read. Point reads the
 * single torsor point of a diagram as (M, N), so each situation change can be checked by where
 * that point lands.
 */
using System;
using System.IO;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.GraphWithTable.ViewModel;
using UnitsNet;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using Xunit;

namespace Scage.Tests;

public class PreliminaryDesignTests
{
    /// <summary>
    /// One messenger and one licence are shared by every view model in this class.
    /// </summary>
    private static readonly IMessenger Messenger = new WeakReferenceMessenger();
    private static readonly EvaluationLicence Licence = new();

    /// <summary>
    /// V is fixed at 50. N and M are read back in kN and kN·m.
    /// </summary>
    private static Torsor T(string situation, EnumSlsUls limitState, double n, double m) =>
        new() { Situation = situation, LimitState = limitState, N = n, M = m, V = 50 };

    /// <summary>A saved preliminary-design case, calculated by the real provider and kernel when asked.</summary>
    private static IScageFile PreliminaryDesignFile(CircularPreliminaryDesign design, EnumUnitSystem unitSystem, bool calculate)
    {
        // The case type must match the design the project carries.
        var scageCase = new ScageCase { Name = "Piles", ScageProject = new ScageProject { CaseType = EnumCaseType.CircularPreliminaryDesign, CircularPreliminaryDesign = design } };
        IScageFile file = new ScageFile();
        file.ProjectInfos.UnitSystem = unitSystem;
        file.ProjectInfos.ProjectFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".scg");
        file.ProjectCaseManager.Cases.Add(scageCase);
        file.ProjectCaseManager.CurrentCase = scageCase;
        // The file is saved before any calculation, and the calculation is waited on
        // synchronously.
        file.GetSerializerProxy().Serialize(file.ProjectInfos.ProjectFilePath);
        if (calculate)
            new Providers.Calculation.ScageCalculationProvider().Calculate(false, file).Wait();
        return file;
    }

    /// <summary>
    /// Diameters are in metres. Bar diameters are fixed to 16, 20, 25 and 32.
    /// </summary>
    private static PreliminaryDesignSearchParameters Search(params double[] diameters) =>
        new() { Diameters = diameters.ToList(), BarDiameters = [16, 20, 25, 32] };

    /// <summary>The single torsor point of a diagram, (M, N).</summary>
    private static (double, double) Point(IGraphWithTableViewModel graph) =>
        ((GraphWithTableViewModel)graph).Curves[1].Points.Select(p => (p.X, p.Y)).Single();

    private static T Prepare<T>(T vm, IScageFile file) where T : IInteractionDiagramsViewModel
    {
        // Messaging is detached after the data is set, so other view models' messages cannot
        // disturb the asserts.
        vm.SetDatas(file);
        vm.DisconnectMessaging();
        vm.Update();
        vm.ReloadResultsSync();
        return vm;
    }

    [Fact]
    public void PileDesignShowsEachPileAndItsSituationsOnTheDiagrams()
    {
        var design = new CircularPreliminaryDesign
        {
            SearchParameters = Search(0.6, 0.8, 1.0),
            Piles =
            [
                new PileTorsors { PileName = "P1", Torsors = [T("Fundamental", EnumSlsUls.Uls, 1000, 200)] },
                new PileTorsors
                {
                    PileName = "P2",
                    Torsors = [T("Fundamental", EnumSlsUls.Uls, 1000, 400), T("Accidental", EnumSlsUls.Uls, 900, 300), T("Characteristic", EnumSlsUls.Sls, 700, 280)]
                }
            ]
        };
        var file = PreliminaryDesignFile(design, EnumUnitSystem.Metric, true);

        var tab = new PilePreliminaryDesignTabViewModel(Messenger, Licence);
        tab.DisconnectMessaging();
        tab.SetDatas(file);
        tab.Update();
        tab.Refresh();
        tab.ReloadResultsSync();

        // Diameters are shown as one " ; "-joined text. Formatting 0.8 with "0.###" in the current
        // culture gives the same text.
        Assert.Equal(0.8.ToString("0.###"), tab.SearchParameters.Diameters.Split(" ; ")[1]);
        var p2Torsor = tab.Piles[1].Torsors[0];
        Assert.Equal(("P2", 1000.0, 400.0), (tab.Piles[1].PileName, p2Torsor.N.Kilonewtons, p2Torsor.M.KilonewtonMeters));
        Assert.Equal(["P1", "P2"], tab.Results.SynthesisTable!.Select(l => l.PileName));
        // Each pile's chosen diameter must be one of the searched diameters.
        Assert.All(tab.Results.SynthesisTable, l => Assert.Contains(l.Diameter.Meters, design.SearchParameters.Diameters));

        // P1: one ULS situation, no SLS.
        var p1 = Prepare(new PilePreliminaryDesignResultViewModel(Messenger, Licence), file);
        // A line must be selected and refreshed before the situation flags and diagrams are read.
        p1.SelectedResultLine = p1.SynthesisTable![0];
        p1.Refresh();
        Assert.Equal((false, false, true, false), (p1.SeveralUlsSituation, p1.SeveralSlsSituation, p1.ShowUlsInteractionDiagram, p1.ShowSlsInteractionDiagram));
        Assert.Equal("Fundamental", p1.SelectedUlsSituationName);
        Assert.Null(p1.SelectedSlsSituationName);
        Assert.NotEmpty(((GraphWithTableViewModel)p1.UlsInteractionDiagram).Curves[0].Points);
        // (M, N) = (200, 1000) is P1's only torsor.
        Assert.Equal((200.0, 1000.0), Point(p1.UlsInteractionDiagram));

        // P2: two ULS situations (the second picked as the printer does), one SLS; its larger moment moves the point.
        var p2 = Prepare(new PilePreliminaryDesignResultViewModel(Messenger, Licence), file);
        p2.SelectedResultLine = p2.SynthesisTable![1];
        p2.Refresh();
        Assert.Equal((true, false, true, true), (p2.SeveralUlsSituation, p2.SeveralSlsSituation, p2.ShowUlsInteractionDiagram, p2.ShowSlsInteractionDiagram));
        // The first ULS situation, Fundamental with M = 400, is selected by default.
        Assert.Equal((400.0, 1000.0), Point(p2.UlsInteractionDiagram));
        Assert.Equal((280.0, 700.0), Point(p2.SlsInteractionDiagram));
        // Changing the situation moves the point to Accidental's (300, 900) without another
        // Refresh.
        p2.SelectedUlsSituation = p2.UlsSituationList[1];
        Assert.Equal("Accidental", p2.SelectedUlsSituationName);
        Assert.Equal((300.0, 900.0), Point(p2.UlsInteractionDiagram));
    }

    [Fact]
    public void GeneratorGivesOneLinePerSearchedDiameterInTheProjectUnits()
    {
        var design = new CircularPreliminaryDesign
        {
            GeneratorSearchParameters = Search(0.6, 0.8, 1.0),
            GeneratorTorsors =
            [
                T("Fundamental", EnumSlsUls.Uls, 1500, 300), T("Accidental", EnumSlsUls.Uls, 1200, 350),
                T("Characteristic", EnumSlsUls.Sls, 1100, 200), T("QuasiPermanent", EnumSlsUls.Sls, 900, 150)
            ]
        };
        // The imperial project makes lengths show in feet and the diagram in kip units.
        var file = PreliminaryDesignFile(design, EnumUnitSystem.Imperial, true);

        var tab = new InteractionDiagramGeneratorPreliminaryDesignTabViewModel(Messenger, Licence);
        tab.DisconnectMessaging();
        tab.SetDatas(file);
        tab.Update();
        tab.Refresh();
        tab.ReloadResultsSync();

        Assert.Equal("ft", tab.Results.LengthUnit);
        // Each searched diameter gives one line, converted to feet; 0.6 m ≈ 1.969 ft.
        Assert.Equal(design.GeneratorSearchParameters.Diameters.Select(d => Length.FromMeters(d).Feet), tab.Results.Results!.Select(l => l.Diameter));
        // SLS torsors keep their input order.
        Assert.Equal([1100.0, 900.0], tab.Results.GetTorsors(EnumSlsUls.Sls).Select(t => t.N.Kilonewtons));

        var second = Prepare(new InteractionDiagramGeneratorPreliminaryDesignResultViewModel(Messenger, Licence), file);
        // Index 2 is the third diameter, 1.0 m ≈ 3.281 ft.
        second.SelectedResultLine = second.Results![2];
        second.SelectedUlsSituation = second.UlsSituationList[1];
        second.SelectedSlsSituation = second.SlsSituationList[1];
        second.Refresh();
        Assert.Equal(("Accidental", "QuasiPermanent"), (second.SelectedUlsSituationName, second.SelectedSlsSituationName));
        // 1200 kN ≈ 269.8 kip and 350 kN·m ≈ 258.1 kip·ft.
        var kip = Force.FromKilonewtons(1200).KilopoundsForce;
        var kipFoot = Torque.FromKilonewtonMeters(350).KilopoundForceFeet;
        Assert.Equal((kipFoot, kip), Point(second.UlsInteractionDiagram));
    }

    [Fact]
    public void WithoutCalculationTheResultsStayNullAndTheDiagramsEmpty()
    {
        // Calculation is off, so the saved file holds inputs but no results.
        var file = PreliminaryDesignFile(new CircularPreliminaryDesign { Piles = [new PileTorsors { PileName = "P1", Torsors = [T("Fundamental", EnumSlsUls.Uls, 1000, 200)] }] },
            EnumUnitSystem.Metric, false);
        var pile = new PilePreliminaryDesignTabViewModel(Messenger, Licence);
        var generator = new InteractionDiagramGeneratorPreliminaryDesignTabViewModel(Messenger, Licence);

        pile.SetDatas(file);
        pile.Update();
        pile.ReloadResultsSync();
        generator.SetDatas(file);
        generator.Update();
        generator.ReloadResultsSync();

        // Without results, the tables stay null, the ULS diagram is hidden and the generator's SLS
        // diagram has no curves.
        Assert.Null(pile.Results.SynthesisTable);
        Assert.Null(generator.Results.Results);
        Assert.False(pile.Results.ShowUlsInteractionDiagram);
        Assert.Null(pile.Results.SelectedUlsSituationName);
        Assert.Empty(((GraphWithTableViewModel)generator.Results.SlsInteractionDiagram).Curves);
        // The pile inputs still load without results.
        Assert.Equal("P1", pile.Piles.Single().PileName);
    }
}

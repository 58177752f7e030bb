/*
 * Runs the calculation provider on files built in memory and checks the results it loads back.
 * Each test builds a one-case file whose project path lies in a fresh temp folder. It then adds
 * cage elements, phases and envelopes, or preliminary-design or calculator data, and awaits the
 * provider. Finally it reads the results through ResultsLoader or a result provider before
 * asserting on them. The folder belongs to the test instance and is deleted on Dispose, together
 * with the result files.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Providers.Calculation;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Calculator;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Shared;
using Xunit;

namespace Scage.Tests;

public class CalculationTests : IDisposable
{
    private readonly ScageCalculationProvider _provider = new();
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own folder; NewFile
    /// points the project path into it so the result files land here.
    /// </summary>
    private readonly DirectoryInfo _folder = Directory.CreateTempSubdirectory("scage");

    /// <summary>
    /// Deletes recursively, so the result files written beside project.scg go with the folder.
    /// </summary>
    public void Dispose() => _folder.Delete(true);

    [Fact]
    public async Task Module2ChecksEveryLevelOfEveryPhase()
    {
        var (file, project) = NewFile(EnumCaseType.CircularCage);
        project.CircularCage.Elements.Add(Element());
        var envelope = new Envelope { Name = "E1" };
        project.Phasage.Envelopes.Add(envelope);
        // Phase 1.1 has two levels: at level -5 the moment 400, shear 150 and axial 600 all exceed
        // level 0's 100, 50 and 500, which the ordering asserts below rely on.
        project.Phasage.Phases.Add(Phase("1.1", envelope, (0, 100, 50, 500), (-5, 400, 150, 600)));
        project.Phasage.Phases.Add(Phase("1.2", envelope, (-8, 200, 80, 700)));

        await _provider.CalculateModule2(true, file, false);

        Assert.True(ResultsLoader.LoadCageResults(file));
        var levels = envelope.Module2Results.Single(r => r.Phase.PhaseSourceId == "1.1").Levels;
        // Levels come back in the order the efforts were given, 0 then -5.
        Assert.Equal(new[] { 0.0, -5 }, levels.Select(l => l.Level));
        // Phase splits M into Mx = 0.6 M and My = 0.8 M; since 0.6² + 0.8² = 1 the resultant is M
        // itself, so level -5 expects 400.
        Assert.Equal(400, levels[1].MCombined, 6);
        Assert.True(levels[1].TauFlexuralMobilised > levels[0].TauFlexuralMobilised);
        Assert.True(levels[1].TauShearMobilised > levels[0].TauShearMobilised);
        Assert.True(levels[1].TensileSteelStress > levels[0].TensileSteelStress);
        Assert.True(levels[1].CrackWidth > 0);
        // Phase 1.2 was given one effort, so it has one level.
        Assert.Single(envelope.Module2Results.Single(r => r.Phase.PhaseSourceId == "1.2").Levels);
        Assert.True(project.Cage.CageProperties.Offset > 0);
    }

    [Fact]
    public async Task Module2OnTheSelectedEnvelopeLeavesTheOthersOut()
    {
        var (file, project) = NewFile(EnumCaseType.CircularCage);
        project.CircularCage.Elements.Add(Element());
        var (first, second) = (new Envelope { Name = "E1" }, new Envelope { Name = "E2" });
        project.Phasage.Envelopes.AddRange([first, second]);
        project.Phasage.Phases.Add(Phase("1.1", first, (-2, 100, 50, 500)));
        project.Phasage.Phases.Add(Phase("1.2", second, (-2, 100, 50, 500)));
        // Both envelopes hold a phase with the same efforts, so only the selection tells them
        // apart in the results.
        project.Phasage.SelectedEnvelope = second;

        await _provider.CalculateModule2(false, file, false);

        // Reads the result file directly by project path and current case id; a single phase
        // result, 1.2, shows that envelope E1 was left out.
        var results = new RectangularCageFileResultProvider(file.ProjectInfos.ProjectFilePath, file.ProjectCaseManager.CurrentCase!.Id).GetResults();
        Assert.Equal("1.2", results!.PhaseResults.Single().Phase.PhaseSourceId);
    }

    [Fact]
    public async Task KernelFailureReachesTheCaller()
    {
        var (file, project) = NewFile(EnumCaseType.CircularCage);
        // An envelope but no cage element: the kernel fails, and its message must surface in the
        // exception the provider throws.
        project.Phasage.Envelopes.Add(new Envelope());

        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => _provider.CalculateModule2(true, file, false));

        Assert.Contains("no element", error.Message);
    }

    [Fact]
    public async Task Module1DesignsEachPileAndEachGeneratorDiameter()
    {
        var (file, project) = NewFile(EnumCaseType.CircularPreliminaryDesign);
        var design = project.CircularPreliminaryDesign;
        // Piles search two diameters, two bar diameters and 6 to 20 bars; the generator searches
        // 0.6 and 1.2 m with one bar diameter and at least 8 bars.
        design.SearchParameters = new PreliminaryDesignSearchParameters { Diameters = { 0.8, 1.0 }, BarDiameters = { 16, 25 }, MinBarCount = 6, MaxBarCount = 20 };
        // P1 gives S1 ULS twice, which the diagram grouping below depends on.
        design.Piles.Add(new PileTorsors { PileName = "P1", Torsors = { Torsor("S1", EnumSlsUls.Uls, 2000, 300), Torsor("S1", EnumSlsUls.Sls, 1500, 200), Torsor("S1", EnumSlsUls.Uls, 1000, 250), Torsor("S2", EnumSlsUls.Uls, 1500, 100) } });
        design.Piles.Add(new PileTorsors { PileName = "P2", Torsors = { Torsor("S1", EnumSlsUls.Uls, 2000, 1500) } });
        // A moment of 50000 with 2000 axial exceeds every section searched, as the asserts on P3
        // show.
        design.Piles.Add(new PileTorsors { PileName = "P3", Torsors = { Torsor("S1", EnumSlsUls.Uls, 2000, 50000) } });
        design.GeneratorSearchParameters = new PreliminaryDesignSearchParameters { Diameters = { 0.6, 1.2 }, BarDiameters = { 20 }, MinBarCount = 8 };
        design.GeneratorTorsors.AddRange([Torsor("S1", EnumSlsUls.Uls, 1000, 100), Torsor("S1", EnumSlsUls.Sls, 800, 80)]);

        await _provider.Calculate(false, file);

        Assert.True(ResultsLoader.LoadPreliminaryDesignResults(file));
        var lines = design.PilePreliminaryDesignResults!.Lines;
        Assert.Equal(new[] { "P1", "P2", "P3" }, lines.Select(l => l.PileName));
        // Groups keep the order of first appearance: (S1, ULS) holds the torsors 2000/300 and
        // 1000/250, hence the counts 2, 1, 1.
        Assert.Equal(new[] { ("S1", EnumSlsUls.Uls), ("S1", EnumSlsUls.Sls), ("S2", EnumSlsUls.Uls) }, lines[0].Diagrams.Select(d => (d.Situation, d.LimitState)));
        Assert.Equal(new[] { 2, 1, 1 }, lines[0].Diagrams.Select(d => d.Torsors.Count));
        Assert.InRange(lines[0].WorkRatio, 0.01, 1);
        // SteelRatio times diameter squared is proportional to the steel area, so P2's moment of
        // 1500 needs more steel than P1's largest, 300.
        Assert.True(lines[1].SteelRatio * lines[1].Diameter * lines[1].Diameter > lines[0].SteelRatio * lines[0].Diameter * lines[0].Diameter);
        // No section fits: the pile keeps the last one searched, with its work ratio above 1.
        Assert.True(lines[2].WorkRatio > 1);
        // The last section searched is the largest of each list: diameter 1.0, 20 bars
        // (MaxBarCount), 25 mm bars.
        Assert.Equal((1.0, 20, 25.0), (lines[2].Diameter, lines[2].BarCount, lines[2].BarDiameter));
        var generator = design.InteractionDiagramGeneratorPreliminaryDesignResults!.Lines;
        // One generator line per diameter, each with the minimum 8 bars of 20 mm and two diagrams,
        // S1 ULS and S1 SLS.
        Assert.Equal(new[] { 0.6, 1.2 }, generator.Select(l => l.Diameter));
        Assert.All(generator, l => Assert.Equal((8, 20.0, 2), (l.BarCount, l.BarDiameter, l.Diagrams.Count)));
        // The 1.2 m section's ULS curve reaches a larger moment than the 0.6 m one.
        Assert.True(generator[1].Diagrams[0].Curve.Max(p => p.M) > generator[0].Diagrams[0].Curve.Max(p => p.M));
    }

    [Theory]
    [InlineData(EnumSectionShape.Rectangular)]
    [InlineData(EnumSectionShape.TSection)]
    [InlineData(EnumSectionShape.Circular)]
    public async Task Module1GivesEveryCalculatorLoadItsResult(EnumSectionShape shape)
    {
        var (file, _) = NewFile(EnumCaseType.CircularCage);
        // With no current case and no --all-cases, the kernel's module1 run calculates the
        // calculator alone; the calculator being present is what keeps the kernel from rejecting
        // the file.
        file.ProjectCaseManager.CurrentCase = null;
        // Bars reuses the test pile's 12 bars of 20 mm, alongside a bottom steel area of 20 and a
        // top one of 10.
        var line = new DesignLine { BottomSteelArea = 20, TopSteelArea = 10, Bars = Element().LongitudinalBars[0] };
        // Every load has N 200 and V 100, so only the moment differs: 150 and 300 positive, -300
        // negative.
        foreach (var m in new[] { 150.0, 300, -300 })
            line.Loads.Add(new CalculatorLoad { N = 200, M = m, V = 100 });
        file.ReinforcedConcreteCalculator = new ReinforcedConcreteCalculator { SectionShape = shape, DesignLines = { line } };

        await _provider.Calculate(false, file);

        Assert.True(ResultsLoader.LoadCalculatorResults(file));
        var (small, large, negative) = (line.Loads[0].Result!, line.Loads[1].Result!, line.Loads[2].Result!);
        Assert.True(large.SlsSteelStress > small.SlsSteelStress);
        Assert.True(large.BendingRatio > small.BendingRatio);
        Assert.True(large.CrackWidth > small.CrackWidth);
        // Section.Ultimate fixes the compressed face at εcu = 0.0035, read back as 3.5 (‰); under
        // a positive moment that is the top face.
        Assert.Equal(3.5, large.UlsTopStrain, 6);
        // A negative moment is carried by the flipped section, so the bottom face reaches 3.5.
        Assert.Equal(3.5, negative.UlsBottomStrain, 6);
        // Compression is positive: under +300 the top is compressed and the bottom stretched, and
        // under -300 the top is stretched.
        Assert.True(large.SlsTopStrain > 0 && large.SlsBottomStrain < 0 && negative.SlsTopStrain < 0);
        // UltimateCurve appends the flipped section's moments with the sign reversed, so the
        // diagram reaches negative M.
        Assert.Contains(large.UlsDiagram, p => p.M < 0);
        Assert.True(large.ShearRatio > 0 && large.ShearCapacity > 0);
    }

    /// <summary>A file saved in the test's temp folder, so that the result files go there.</summary>
    private (IScageFile, IScageProject) NewFile(EnumCaseType caseType)
    {
        // CaseType decides which of the kernel's module loops picks this case up.
        var scageCase = new ScageCase { Name = "C1", ScageProject = new ScageProject { CaseType = caseType } };
        IScageFile file = new ScageFile();
        // The kernel writes its results in the folder named after this path, so into the test's
        // temp folder.
        file.ProjectInfos.ProjectFilePath = Path.Combine(_folder.FullName, "project.scg");
        file.ProjectCaseManager.Cases.Add(scageCase);
        file.ProjectCaseManager.CurrentCase = scageCase;
        return (file, scageCase.ScageProject);
    }

    /// <summary>A 1 m pile element from 0 to -10 m: 12 bars of 20 mm, hoops of 10 mm every 0.2 m.</summary>
    private static CircularCageElement Element()
    {
        // Bars every 30° around the circle, 0.07 m from the edge; each 20 mm bar is π·0.02²/4 ≈
        // 3.14e-4 m².
        var bars = Enumerable.Range(0, 12).Select(i => new PositionedBar { EdgeDistance = 0.07, Angle = 30 * i, Diameter = 20 });
        return new CircularCageElement
        {
            Ztop = 0, Zbottom = -10,
            LongitudinalBars = { new LongitudinalBarGroup { Bars = bars.ToList() } },
            TransversalZones = { new TransversalZone { Ztop = 0, Spacing = 0.2, Diameter = 10 } }
        };
    }

    /// <summary>
    /// Each tuple is (level, M, V, N).
    /// </summary>
    private static Phase Phase(string id, IEnvelope envelope, params (double Level, double M, double V, double N)[] efforts) => new()
    {
        PhaseSourceId = id,
        RefEnvelope = envelope,
        Efforts = efforts.Select(e => new EffortLevel { Level = e.Level, Mx = 0.6 * e.M, My = 0.8 * e.M, Vx = e.V, N = e.N }).ToList()
    };

    private static Torsor Torsor(string situation, EnumSlsUls limitState, double n, double m) =>
        new() { Situation = situation, LimitState = limitState, N = n, M = m };
}

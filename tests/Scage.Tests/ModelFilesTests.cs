/*
 * Round-trips a project through the serializer, parses semicolon-separated effort files with
 * EffortFileReader, and checks DataFormatter output for each unit system. The round-trip test
 * checks that objects reached from several places come back as one shared instance, not as copies.
 * Effort-file tests write their content under a fresh temporary name through WriteFile. Malformed
 * effort files must raise a FormatException whose message names the file and the line at fault.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Providers.DataFormater;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using UnitsNet;
using Xunit;

namespace Scage.Tests;

public class ModelFilesTests
{
    [Fact]
    public void ProjectSavedAndReadBackKeepsCasesPhasesCageAndResults()
    {
        // One PhaseResult is reachable both from the envelope's Module2Results and from
        // CageResults, and the phase and envelope reference each other. This lets the read-back
        // check reference identity.
        var envelope = new Envelope { Name = "E1" };
        var phase = new Phase { Name = "Excavation", PhaseSourceId = "1.1", LimitState = EnumLimitState.SlsUls, RefEnvelope = envelope };
        phase.Efforts.Add(new EffortLevel { Level = -2, Mx = 150, Vx = 40, N = 800 });
        var phaseResult = new PhaseResult { Phase = phase, Levels = { new LevelResult { Level = -2, TauFlexuralMobilised = 0.4 } } };
        envelope.Module2Results.Add(phaseResult);
        var project = new ScageProject();
        project.Phasage.Phases.Add(phase);
        project.Phasage.Envelopes.Add(envelope);
        project.CircularCage.Elements.Add(new CircularCageElement { Ztop = 0, Zbottom = -12 });
        project.Cage.CageResults = new CageResults { OffsetLength = 1.2, PhaseResults = { phaseResult } };
        var scageCase = new ScageCase { Name = "Case 1", ScageProject = project };
        IScageFile file = new ScageFile();
        file.ProjectCaseManager.Cases.Add(scageCase);
        file.ProjectCaseManager.CurrentCase = scageCase;
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".scg");

        // The file is written to disk and read into a new, empty ScageFile.
        file.GetSerializerProxy().Serialize(path);
        IScageFile read = new ScageFile();
        read.GetSerializerProxy().DeserializeFromFile(path);

        var readCase = read.ProjectCaseManager.Cases.Single();
        // CurrentCase must come back as the very instance stored in Cases, not an equal copy.
        Assert.Same(readCase, read.ProjectCaseManager.CurrentCase);
        Assert.Equal("Case 1", readCase.Name);
        var readProject = readCase.ScageProject;
        var readPhase = readProject.Phasage.Phases.FindFirst(p => p.PhaseSourceId == "1.1");
        Assert.Equal(800, readPhase.Efforts.Single().N);
        // Reference identity must survive: the phase's envelope is the project's only envelope,
        // and that envelope's result points back to the same phase.
        Assert.Same(readProject.Phasage.Envelopes.Single(), readPhase.RefEnvelope);
        Assert.Same(readPhase, readPhase.RefEnvelope!.Module2Results.Single().Phase);
        Assert.Equal(-12, readProject.CircularCage.Elements.Single().Zbottom);
        Assert.Equal(1.2, readProject.Cage.CageResults!.OffsetLength);
        Assert.Equal(0.4, readProject.Cage.CageResults.PhaseResults.Single().Levels.Single().TauFlexuralMobilised);
    }

    [Fact]
    public void EffortFileGivesOnePhasePerBlock()
    {
        // A '#' starts a comment, whether on its own line or trailing a row. A blank line
        // separates blocks. Each block opens with "Phase;name;limit state" followed by rows of
        // Level;Mx;Vx;N.
        var path = WriteFile("# wall W1", "Phase;Excavation;ULS", "0;0;10;100", "-5.5;120.5;30;150 # bottom", "", "Phase;Service;SLS/ULS", "0;5;1;90");

        // Source id 3 gives phase ids "3.1" and "3.2", numbered in block order.
        var phases = EffortFileReader.Read(path, new PhaseSource { Id = 3 });

        Assert.Equal(new[] { "Excavation", "Service" }, phases.Select(p => p.Name));
        // "ULS" maps to Uls and "SLS/ULS" to SlsUls.
        Assert.Equal(new[] { EnumLimitState.Uls, EnumLimitState.SlsUls }, phases.Select(p => p.LimitState));
        Assert.Equal(new[] { "3.1", "3.2" }, phases.Select(p => p.PhaseSourceId));
        var bottom = phases[0].Efforts[1];
        Assert.Equal((-5.5, 120.5, 30.0, 150.0), (bottom.Level, bottom.Mx, bottom.Vx, bottom.N));
    }

    [Theory]
    [InlineData("Phase;P;ULS\n0;1;2", 2)]
    [InlineData("0;1;2;3", 1)]
    [InlineData("Phase;P;ELU", 1)]
    [InlineData("Phase;P;SLS\n0;1,5;2;3", 2)]
    public void MalformedEffortLineIsNamed(string content, int badLine)
    {
        var path = WriteFile(content.Split('\n'));

        var error = Assert.Throws<FormatException>(() => EffortFileReader.Read(path, new PhaseSource()));

        // The line number is 1-based and follows the path in the message.
        Assert.Contains(path + ", line " + badLine + ":", error.Message);
    }

    [Fact]
    public void FormatterWritesEachUnitSystem()
    {
        // Invariant culture fixes '.' as the decimal separator for the expected strings. It stays
        // set on this thread afterwards.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("1.250", DataFormatter.Formater(Length.FromMeters(1.25), EnumDataFormat.MeterMillimeterString).Get(EnumUnitSystem.Metric, ""));
        // 1.25 m / 0.3048 ≈ 4.101 ft, and the suffix passed in is appended.
        Assert.Equal("4.101 ft", DataFormatter.Formater(Length.FromMeters(1.25), EnumDataFormat.MeterMillimeterString).Get(EnumUnitSystem.Imperial, " ft"));
        // 0.075 m with Digits1 prints 7.5 in metric, while 3 inches prints 3.0 in imperial.
        Assert.Equal("7.5", DataFormatter.Formater(Length.FromMeters(0.075), EnumDataFormat.Digits1).Get(EnumUnitSystem.Metric, ""));
        Assert.Equal("3.0", DataFormatter.Formater(Length.FromInches(3), EnumDataFormat.Digits1).Get(EnumUnitSystem.Imperial, ""));
        Assert.Equal("12.5", DataFormatter.Formater(Mass.FromKilograms(12.5), EnumDataFormat.KilogramMass).Get(EnumUnitSystem.Metric, ""));
        Assert.Equal("22.0", DataFormatter.Formater(Mass.FromPounds(22), EnumDataFormat.KilogramMass).Get(EnumUnitSystem.Imperial, ""));
        // 0.002 kN·m = 2 N·m = 2000 N·mm.
        Assert.Equal("2000", DataFormatter.Formater(Torque.FromKilonewtonMeters(0.002), EnumDataFormat.NewtonMillimeterTorque).Get(EnumUnitSystem.Metric, ""));
        Assert.Equal("1000", DataFormatter.Formater(Force.FromKilonewtons(1), EnumDataFormat.NewtonForce).Get(EnumUnitSystem.Metric, ""));
        // 1 kN ≈ 224.8 lbf, printed as 225 in imperial.
        Assert.Equal("225", DataFormatter.Formater(Force.FromKilonewtons(1), EnumDataFormat.NewtonForce).Get(EnumUnitSystem.Imperial, ""));
        // Pairing a length with a mass format throws ArgumentException.
        Assert.Throws<ArgumentException>(() => DataFormatter.Formater(Length.FromMeters(1), EnumDataFormat.KilogramMass));
    }

    private static string WriteFile(params string[] lines)
    {
        // A GUID name keeps test files apart.
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".K5P");
        File.WriteAllLines(path, lines);
        return path;
    }
}

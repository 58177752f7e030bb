using System;
using System.IO;
using System.Linq;
using Automatic_Validation.Business;
using AutomaticValidation.Entites;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results;
using Xunit;

namespace Scage.Tests;

public class ValidationTests
{
    [Fact]
    public void RecalculatedProjectIsComparedWithTheStoredResultsAndReported()
    {
        var project = new ProjectValidation { Path = "wall.scg" };

        var same = ValidationFactory.CreateCase<IScageProject>(project, "Case 1", Project(0.5), Project(0.5 + 1e-9));
        Assert.True(same.IsValid);
        Assert.True(project.IsValid);

        var changed = ValidationFactory.CreateCase<IScageProject>(project, "Case 2", Project(0.5), Project(0.6));
        Assert.False(changed.IsValid);
        Assert.False(project.IsValid);
        var difference = Assert.Single(changed.Differences);
        Assert.Equal("IScageProject.Cage.CageResults.PhaseResults[0].Levels[0].TauFlexuralMobilised", difference.Path);
        Assert.Equal(("0.5", "0.6"), (difference.Stored, difference.Recalculated));

        var report = new ReportValidation { PathToValidate = "projects", KernelHash = "abc" };
        report.Projects.Add(project);
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        report.GetSerializerProxy().Serialize(path);
        var read = new ReportValidation();
        read.GetSerializerProxy().DeserializeFromFile(path);
        Assert.Equal("abc", read.KernelHash);
        Assert.Equal(report.StartDate, read.StartDate);
        Assert.Equal(new[] { true, false }, read.Projects.Single().Cases.Select(c => c.IsValid));
        Assert.Equal(difference.Path, read.Projects.Single().Cases[1].Differences.Single().Path);
    }

    [Fact]
    public void MissingResultsAndOtherCountsAreDifferences()
    {
        var stored = Project(0.5);
        var noResults = Project(0.5);
        noResults.Cage.CageResults = null;
        var moreLevels = Project(0.5);
        moreLevels.Cage.CageResults!.PhaseResults[0].Levels.Add(new LevelResult());
        var project = new ProjectValidation();

        Assert.Equal("IScageProject.Cage.CageResults", ValidationFactory.CreateCase<IScageProject>(project, "a", stored, noResults).Differences.Single().Path);
        Assert.Equal("IScageProject.Cage.CageResults.PhaseResults[0].Levels.Count", ValidationFactory.CreateCase<IScageProject>(project, "b", stored, moreLevels).Differences.Single().Path);
    }

    private static IScageProject Project(double mobilisation)
    {
        var project = new ScageProject();
        var result = new PhaseResult { Levels = { new LevelResult { Level = -1, TauFlexuralMobilised = mobilisation } } };
        project.Phasage.Phases.Add(result.Phase);
        project.Cage.CageResults = new CageResults { PhaseResults = { result } };
        return project;
    }
}

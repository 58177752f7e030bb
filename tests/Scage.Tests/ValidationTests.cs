/*
 * Tests automatic validation. ValidationFactory.CreateCase compares a stored project with a
 * recalculated one, records each difference as a property path with both values as text, and marks
 * the case and its ProjectValidation as invalid. A ReportValidation holding such projects is
 * written to XML and read back unchanged. The last test opens a two-case file through
 * MainViewModel, recalculates and saves both cases, then calls the application's
 * ScientificValidationHelper through reflection, with its private static fields set by hand.
 * Project builds a minimal project with one phase result at one level, so a single value can be
 * changed.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Automatic_Validation.Business;
using AutomaticValidation.Entites;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.Logging;
using ViewModels.Messages;
using ViewModels.ViewModel;
using Xunit;

namespace Scage.Tests;

public class ValidationTests
{
    [Fact]
    public void RecalculatedProjectIsComparedWithTheStoredResultsAndReported()
    {
        var project = new ProjectValidation { Path = "wall.scg" };

        // Values 1e-9 apart count as equal, so small floating-point noise in a recalculation is
        // not reported.
        var same = ValidationFactory.CreateCase<IScageProject>(project, "Case 1", Project(0.5), Project(0.5 + 1e-9));
        Assert.True(same.IsValid);
        Assert.True(project.IsValid);

        var changed = ValidationFactory.CreateCase<IScageProject>(project, "Case 2", Project(0.5), Project(0.6));
        Assert.False(changed.IsValid);
        // One invalid case makes the whole project invalid, even though Case 1 is still valid.
        Assert.False(project.IsValid);
        var difference = Assert.Single(changed.Differences);
        // The path starts with the compared type's name and follows the properties, with list
        // indices in brackets.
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
        // Both cases come back in order with their validity after the XML round trip.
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

        // When one side is null, a single difference is reported at that property and nothing
        // below it is compared.
        Assert.Equal("IScageProject.Cage.CageResults", ValidationFactory.CreateCase<IScageProject>(project, "a", stored, noResults).Differences.Single().Path);
        // Lists of different length give a single difference on their Count, with no element
        // differences added.
        Assert.Equal("IScageProject.Cage.CageResults.PhaseResults[0].Levels.Count", ValidationFactory.CreateCase<IScageProject>(project, "b", stored, moreLevels).Differences.Single().Path);
    }

    /// <summary>
    /// Validation past the window, which only hands over its MainViewModel: every case of a project is
    /// compared with that same case recalculated, not with the case the file opens on. The
    /// messenger is the test's own, so that no other test's view models hear it.
    /// </summary>
    [Fact]
    public void EveryStoredCaseIsComparedWithTheSameCaseRecalculated()
    {
        var messenger = new WeakReferenceMessenger();
        // The locator is installed globally because the code under test resolves its services
        // through ServiceLocator. IScageFile is transient, so each request creates a new file.
        IServiceLocator locator = new ServiceProviderLocator(new ServiceCollection().AddSingleton<IMessenger>(messenger)
            .AddSingleton<ILoggerService>(new FileLoggerService(Path.Combine(Path.GetTempPath(), "Scage.Tests.log")))
            .AddTransient<IScageFile, ScageFile>().BuildServiceProvider());
        ServiceLocator.SetLocatorProvider(() => locator);
        var main = MainViewModelTests.NewMainViewModel(messenger);
        // The two cases differ only in N, so comparing a case with the other case's results would
        // show differences.
        var cases = new[] { PileCase("Case 1", 1000), PileCase("Case 2", 2500) };
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".scg");
        // The file opens on Case 2, so a comparison made against the opened case instead of each
        // case's own would fail for Case 1.
        new ScageFile { ProjectCaseManager = { Cases = { cases[0], cases[1] }, CurrentCase = cases[1] } }.GetSerializerProxy().Serialize(path);
        main.OpenFileCommand.Execute(path);
        var caseManager = main.ProjectViewModel.CaseManagerViewModel;
        // Take(2) leaves out the AddCase placeholder. In reverse order, Case 2 and then Case 1 are
        // selected and calculated, so both have results before the file is saved.
        foreach (var caseItem in caseManager.Cases.Take(2).Reverse())
        {
            caseManager.SelectedItem = caseItem;
            messenger.Send(new LaunchCalculationMessage(CalculationType.Case));
        }
        main.CurrentFile!.GetSerializerProxy().Serialize(path);

        // The helper is found by name in the application assembly, and its fields and method are
        // private static, so reflection is the only way in.
        var helper = typeof(ServiceProviderLocator).Assembly.GetType("Scage.Validation.ScientificValidationHelper")!;
        var report = new ReportValidation();
        foreach (var (name, value) in new (string, object)[] { ("_mainViewModel", main), ("_report", report), ("_logger", locator.GetInstance<ILoggerService>()) })
            helper.GetField(name, BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, value);
        // The array of paths is passed as the method's single argument.
        helper.GetMethod("ValidateProjects", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [new[] { path }]);

        var project = Assert.Single(report.Projects);
        Assert.Equal(new[] { "Case 1", "Case 2" }, project.Cases.Select(c => c.Name));
        // No differences in either case shows that each one was compared with its own
        // recalculation.
        Assert.All(project.Cases, c => Assert.Empty(c.Differences));
    }

    private static ScageCase PileCase(string name, double n) => new()
    {
        Name = name,
        ScageProject = new ScageProject
        {
            CaseType = EnumCaseType.CircularPreliminaryDesign,
            CircularPreliminaryDesign = new CircularPreliminaryDesign
            {
                SearchParameters = { Diameters = { 0.8 }, BarDiameters = { 25 } },
                Piles = { new PileTorsors { PileName = "P1", Torsors = { new Torsor { Situation = "Fundamental", LimitState = EnumSlsUls.Uls, N = n, M = 200 } } } }
            }
        }
    };

    private static IScageProject Project(double mobilisation)
    {
        var project = new ScageProject();
        // The single level at -1 holds the mobilisation value under test, which the path checked
        // above points to.
        var result = new PhaseResult { Levels = { new LevelResult { Level = -1, TauFlexuralMobilised = mobilisation } } };
        project.Phasage.Phases.Add(result.Phase);
        project.Cage.CageResults = new CageResults { PhaseResults = { result } };
        return project;
    }
}

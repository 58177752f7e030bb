/*
 * Checks the service container the application builds, without opening a window. AppServices.Build
 * is wrapped in a ServiceProviderLocator and used the way the program uses it: the test resolves
 * MainViewModel and every interface the program asks for, and checks that the file and
 * phase-envelope view models give a new instance on each request.
 */
using System;
using CommonServiceLocator;
using Providers.Calculation;
using ScageBusinessLibrary;
using SolnerexLibrary.Logging;
using ViewModels.ViewModel;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using ViewModels.ViewModel.CircularSteelSections;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Project;
using Xunit;

namespace Scage.Tests;

public class AppServicesTests
{
    /// <summary>Start-up without the window: the locator the App sets gives the main window its view model, and the printers theirs.</summary>
    [Fact]
    public void LocatorGivesEveryServiceTheProgramAsksFor()
    {
        IServiceLocator locator = new ServiceProviderLocator(AppServices.Build());

        var main = locator.GetInstance<MainViewModel>();

        Assert.NotNull(main.ConcreteCalculatorViewModel);
        // Two requests give two different objects, so a new project file or envelope view model is
        // never shared between callers.
        Assert.NotSame(locator.GetInstance<IScageFile>(), locator.GetInstance<IScageFile>());
        Assert.NotSame(locator.GetInstance<IPhasesEnvelopesViewModel>(), locator.GetInstance<IPhasesEnvelopesViewModel>());
        // IsAssignableFrom checks that each object returned implements the interface it was
        // requested under.
        foreach (var type in new[] { typeof(ILoggerService), typeof(IScageCalculationProvider), typeof(IProjectViewModel), typeof(IMaterialsViewModel),
                     typeof(IConcreteCalculatorViewModel), typeof(ICircularSteelSectionsTabViewModel), typeof(ICircularCageEditorViewModel),
                     typeof(IPilePreliminaryDesignTabViewModel), typeof(IPilePreliminaryDesignResultViewModel),
                     typeof(IInteractionDiagramGeneratorPreliminaryDesignTabViewModel), typeof(IInteractionDiagramGeneratorPreliminaryDesignResultViewModel),
                     typeof(CommunityToolkit.Mvvm.Messaging.IMessenger) })
            Assert.IsAssignableFrom(type, locator.GetInstance(type));
    }
}

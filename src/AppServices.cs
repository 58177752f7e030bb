/*
 * Builds the dependency injection container and wraps it for CommonServiceLocator. Build registers
 * the messenger, logger, licence provider and calculation provider as singletons, so every
 * consumer shares one instance. It registers the file and view models as transients, so each
 * request constructs a new object with those singletons injected. ServiceProviderLocator forwards
 * the locator's lookups to that provider, so code that asks the locator gets the same
 * registrations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Providers.Calculation;
using Scage.Licence;
using ScageBusinessLibrary;
using SolnerexLibrary.Licence;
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

namespace Scage
{
    /// <summary>
    /// The program's services, registered in one place: a new empty file and new view models on
    /// each request (the printers ask for fresh ones), one messenger, logger, licence and
    /// calculation provider.
    /// </summary>
    public static class AppServices
    {
        public static IServiceProvider Build()
        {
            var services = new ServiceCollection();
            // Uses WeakReferenceMessenger.Default, the process-wide instance, so recipients
            // registered outside the container share it. It holds recipients weakly, so it does
            // not keep a view model alive.
            services.AddSingleton<IMessenger>(WeakReferenceMessenger.Default);
            // The log is written to Scage\Scage.log under the user's local application data
            // folder.
            services.AddSingleton<ILoggerService>(new FileLoggerService(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Scage", "Scage.log")));
            // Every licence question is answered by EvaluationLicenceProvider; the view models
            // pass its IsEvaluation flag to their graphs.
            services.AddSingleton<ILicenceProvider, EvaluationLicenceProvider>();
            services.AddSingleton<IScageCalculationProvider, ScageCalculationProvider>();
            // Transient: each resolution returns a new empty ScageFile, never a shared one.
            services.AddTransient<IScageFile, ScageFile>();
            // MainViewModel and PhasesEnvelopesSteelDesignViewModel are registered by their class
            // only, so they must be requested by class, not by interface.
            services.AddTransient<MainViewModel>();
            services.AddTransient<IProjectViewModel, ProjectViewModel>();
            services.AddTransient<IMaterialsViewModel, MaterialsViewModel>();
            services.AddTransient<IPhasesEnvelopesViewModel, PhasesEnvelopesViewModel>();
            services.AddTransient<PhasesEnvelopesSteelDesignViewModel>();
            services.AddTransient<ICircularSteelSectionsTabViewModel, CircularSteelSectionsTabViewModel>();
            services.AddTransient<ICircularCageEditorViewModel, CircularCageEditorViewModel>();
            services.AddTransient<IPilePreliminaryDesignTabViewModel, PilePreliminaryDesignTabViewModel>();
            services.AddTransient<IPilePreliminaryDesignResultViewModel, PilePreliminaryDesignResultViewModel>();
            services.AddTransient<IInteractionDiagramGeneratorPreliminaryDesignTabViewModel, InteractionDiagramGeneratorPreliminaryDesignTabViewModel>();
            services.AddTransient<IInteractionDiagramGeneratorPreliminaryDesignResultViewModel, InteractionDiagramGeneratorPreliminaryDesignResultViewModel>();
            services.AddTransient<IConcreteCalculatorViewModel, ConcreteCalculatorViewModel>();
            return services.BuildServiceProvider();
        }
    }

    /// <summary>The service locator over the service provider.</summary>
    public class ServiceProviderLocator : ServiceLocatorImplBase
    {
        private readonly IServiceProvider _provider;

        public ServiceProviderLocator(IServiceProvider provider)
        {
            _provider = provider;
        }

        /// <summary>
        /// The key is ignored, since each type has one registration. A type with no registration
        /// makes GetRequiredService throw InvalidOperationException.
        /// </summary>
        protected override object DoGetInstance(Type serviceType, string key) => _provider.GetRequiredService(serviceType);

        /// <summary>
        /// GetServices returns an empty sequence when nothing is registered for the type.
        /// </summary>
        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => _provider.GetServices(serviceType)!;
    }
}

/*
 * Shows the generator tab's search parameters. Its results view model is built here and driven by
 * the base class. Update rebuilds the parameters when a project is loaded, then lets the base
 * class update the results.
 */
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.PreliminaryDesign;
using SolnerexLibrary.Licence;
using ViewModels.ViewModel.CircularPreliminaryDesign;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

public class InteractionDiagramGeneratorPreliminaryDesignTabViewModel
    : PreliminaryDesignTabViewModelBase<IInteractionDiagramGeneratorPreliminaryDesignResultViewModel>, IInteractionDiagramGeneratorPreliminaryDesignTabViewModel
{
    public InteractionDiagramGeneratorPreliminaryDesignTabViewModel(IMessenger messenger, ILicenceProvider licence)
        : base(messenger, new InteractionDiagramGeneratorPreliminaryDesignResultViewModel(messenger, licence))
    {
    }

    /// <summary>
    /// Holds metric defaults until the first Update made with a project.
    /// </summary>
    public SearchParametersViewModel SearchParameters { get; private set; } = new(new PreliminaryDesignSearchParameters(), EnumUnitSystem.Metric);

    public override void Update()
    {
        if (Project != null)
        {
            // File is taken as set whenever Project is; its unit system decides the printed length
            // unit.
            SearchParameters = new SearchParametersViewModel(Project.CircularPreliminaryDesign.GeneratorSearchParameters, File!.ProjectInfos.UnitSystem);
            OnPropertyChanged(nameof(SearchParameters));
        }
        // Runs even without a project, so the results view model still updates.
        base.Update();
    }
}

using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.PreliminaryDesign;
using SolnerexLibrary.Licence;
using ViewModels.Messages;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

public class InteractionDiagramGeneratorPreliminaryDesignTabViewModel : FileViewModelBase, IInteractionDiagramGeneratorPreliminaryDesignTabViewModel
{
    public InteractionDiagramGeneratorPreliminaryDesignTabViewModel(IMessenger messenger, ILicenceProvider licence) : base(messenger)
    {
        Results = new InteractionDiagramGeneratorPreliminaryDesignResultViewModel(messenger, licence);
        messenger.Register<InteractionDiagramGeneratorPreliminaryDesignTabViewModel, RefreshMessage>(this, (vm, _) =>
        {
            vm.Update();
            vm.Refresh();
        });
    }

    public SearchParametersViewModel SearchParameters { get; private set; } = new(new PreliminaryDesignSearchParameters(), EnumUnitSystem.Metric);
    public IInteractionDiagramGeneratorPreliminaryDesignResultViewModel Results { get; }

    public override void SetDatas(IScageFile file)
    {
        base.SetDatas(file);
        Results.SetDatas(file);
    }

    public override void Update()
    {
        if (Project != null)
        {
            SearchParameters = new SearchParametersViewModel(Project.CircularPreliminaryDesign.GeneratorSearchParameters, File!.ProjectInfos.UnitSystem);
            OnPropertyChanged(nameof(SearchParameters));
        }
        Results.Update();
    }

    public override void Refresh() => Results.Refresh();

    public override void DisconnectMessaging()
    {
        base.DisconnectMessaging();
        Results.DisconnectMessaging();
    }

    public Task ReloadResults()
    {
        ReloadResultsSync();
        return Task.CompletedTask;
    }

    /// <summary>Loads the case's result files into the model, then shows them.</summary>
    public void ReloadResultsSync()
    {
        if (File != null)
            ResultsLoader.LoadPreliminaryDesignResults(File);
        Results.Update();
    }
}

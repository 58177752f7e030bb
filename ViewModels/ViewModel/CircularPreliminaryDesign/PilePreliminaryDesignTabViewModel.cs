using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.PreliminaryDesign;
using SolnerexLibrary.Licence;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

public class PilePreliminaryDesignTabViewModel : FileViewModelBase, IPilePreliminaryDesignTabViewModel
{
    public PilePreliminaryDesignTabViewModel(IMessenger messenger, ILicenceProvider licence) : base(messenger)
    {
        Results = new PilePreliminaryDesignResultViewModel(messenger, licence);
        messenger.Register<PilePreliminaryDesignTabViewModel, RefreshMessage>(this, (vm, _) =>
        {
            vm.Update();
            vm.Refresh();
        });
    }

    public SearchParametersViewModel SearchParameters { get; private set; } = new(new PreliminaryDesignSearchParameters(), EnumUnitSystem.Metric);
    public IReadOnlyList<PileTorsorsViewModel> Piles { get; private set; } = [];
    public IPilePreliminaryDesignResultViewModel Results { get; }

    public override void SetDatas(IScageFile file)
    {
        base.SetDatas(file);
        Results.SetDatas(file);
    }

    public override void Update()
    {
        if (Project != null)
        {
            var design = Project.CircularPreliminaryDesign;
            SearchParameters = new SearchParametersViewModel(design.SearchParameters, File!.ProjectInfos.UnitSystem);
            Piles = design.Piles.Select(p => new PileTorsorsViewModel(p)).ToList();
            OnPropertyChanged(string.Empty);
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

using CommunityToolkit.Mvvm.Messaging;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
/// A preliminary design tab: its inputs (read by Update in the subclass) and its results view
/// model, which follows the tab's life cycle.
/// </summary>
public abstract class PreliminaryDesignTabViewModelBase<TResults> : FileViewModelBase, IContainsResultViewModel
    where TResults : IInteractionDiagramsViewModel
{
    protected PreliminaryDesignTabViewModelBase(IMessenger messenger, TResults results) : base(messenger)
    {
        Results = results;
        messenger.Register<PreliminaryDesignTabViewModelBase<TResults>, RefreshMessage>(this, (vm, _) =>
        {
            vm.Update();
            vm.Refresh();
        });
    }

    public TResults Results { get; }

    public override void SetDatas(IScageFile file)
    {
        base.SetDatas(file);
        Results.SetDatas(file);
    }

    public override void Update() => Results.Update();

    public override void Refresh() => Results.Refresh();

    public override void DisconnectMessaging()
    {
        base.DisconnectMessaging();
        Results.DisconnectMessaging();
    }

    /// <summary>Loads the case's result files into the model, then shows them.</summary>
    public void ReloadResultsSync()
    {
        if (File != null)
            ResultsLoader.LoadPreliminaryDesignResults(File);
        Results.Update();
    }
}

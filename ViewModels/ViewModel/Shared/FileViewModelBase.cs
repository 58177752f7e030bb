using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using SolnerexLibrary.ViewModels;

namespace ViewModels.ViewModel.Shared;

/// <summary>
/// The life cycle the views and printers share: SetDatas attaches the current case of a file,
/// Update reads the model into the view model, Refresh rebuilds what is shown (graphs, lists),
/// DisconnectMessaging unregisters from the messenger.
/// </summary>
public interface IFileViewModel : IViewModelBased
{
    void SetDatas(IScageFile file);
    void Update();
    void DisconnectMessaging();
}

/// <summary>A view model that shows results: ReloadResultsSync loads the case's results into the model and the graphs.</summary>
public interface IContainsResultViewModel
{
    /// <summary>Loads on the calling thread: the validation compares right after calling it.</summary>
    Task ReloadResults()
    {
        ReloadResultsSync();
        return Task.CompletedTask;
    }

    void ReloadResultsSync();
}

public abstract class FileViewModelBase : ObservableObject, IFileViewModel
{
    protected FileViewModelBase(IMessenger messenger)
    {
        Messenger = messenger;
    }

    protected IMessenger Messenger { get; }

    public IScageFile? File { get; private set; }

    public IScageCase? CurrentCase => File?.ProjectCaseManager.CurrentCase;

    public IScageProject? Project => CurrentCase?.ScageProject;

    public virtual void SetDatas(IScageFile file)
    {
        File = file;
    }

    public virtual void Update()
    {
    }

    public virtual void Refresh()
    {
    }

    public virtual void DisconnectMessaging()
    {
        Messenger.UnregisterAll(this);
    }
}

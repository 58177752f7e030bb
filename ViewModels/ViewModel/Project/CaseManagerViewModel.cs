using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.Cases;
using ViewModels.Messages;

namespace ViewModels.ViewModel.Project;

/// <summary>
/// The cases of the file, each as a CaseViewModel, followed by one AddCase item; CurrentCase is
/// the file's current case.
/// </summary>
public class CaseManagerViewModel : ObservableObject
{
    private readonly IMessenger _messenger;
    private CaseManager? _caseManager;
    private CaseViewModel? _currentCase;

    public CaseManagerViewModel(IMessenger messenger)
    {
        _messenger = messenger;
    }

    public ObservableCollection<object> Cases { get; } = new();

    /// <summary>Choosing another case makes it the file's current case and refreshes the views.</summary>
    public CaseViewModel? CurrentCase
    {
        get => _currentCase;
        set
        {
            if (value == null || value == _currentCase || _caseManager == null)
                return;
            _caseManager.CurrentCase = value.Case;
            SetProperty(ref _currentCase, value);
            _messenger.Send(new RefreshMessage());
        }
    }

    /// <summary>Rebuilds the list only when the file's cases changed, so a refresh keeps the selection.</summary>
    public void Update(CaseManager? caseManager)
    {
        _caseManager = caseManager;
        var cases = caseManager?.Cases ?? new();
        if (!Cases.OfType<CaseViewModel>().Select(c => c.Case).SequenceEqual(cases))
        {
            Cases.Clear();
            foreach (var scageCase in cases)
                Cases.Add(new CaseViewModel(scageCase));
            Cases.Add(new AddCase());
        }
        _currentCase = Cases.OfType<CaseViewModel>().FirstOrDefault(c => c.Case == caseManager?.CurrentCase);
        OnPropertyChanged(nameof(CurrentCase));
    }
}

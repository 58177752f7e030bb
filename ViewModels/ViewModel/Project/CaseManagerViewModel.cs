using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Phasage;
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

    /// <summary>
    /// The item chosen in the list: a case becomes the current case; the AddCase item adds a new
    /// case, placed before it, and selects that case.
    /// </summary>
    public object? SelectedItem
    {
        get => CurrentCase;
        set
        {
            if (value is AddCase && _caseManager != null)
            {
                var scageCase = NewCase("Case " + (_caseManager.Cases.Count + 1));
                _caseManager.Cases.Add(scageCase);
                value = new CaseViewModel(scageCase);
                Cases.Insert(Cases.Count - 1, value);
            }
            CurrentCase = value as CaseViewModel;
            OnPropertyChanged();
        }
    }

    /// <summary>A circular cage case with one phase source, as a new file and the AddCase item make it.</summary>
    public static ScageCase NewCase(string name)
    {
        var scageCase = new ScageCase { Name = name, ScageProject = new ScageProject { CaseType = EnumCaseType.CircularCage } };
        scageCase.ScageProject.Phasage.PhaseSources.Add(new PhaseSource { Id = 1, Name = "Source 1" });
        return scageCase;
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
        OnPropertyChanged(nameof(SelectedItem));
    }
}

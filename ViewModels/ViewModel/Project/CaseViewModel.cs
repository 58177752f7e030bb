/*
 * Wraps one case for the case list, reading its name and project straight from the model. Refresh
 * re-announces every property after the model changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using SolnerexLibrary.ViewModels;

namespace ViewModels.ViewModel.Project;

/// <summary>One case of the case list.</summary>
public class CaseViewModel : ObservableObject, IViewModelBased
{
    public CaseViewModel(IScageCase scageCase)
    {
        Case = scageCase;
    }

    public IScageCase Case { get; }

    public IScageProject ScageProject => Case.ScageProject;

    public string Name => Case.Name;

    public void Refresh() => OnPropertyChanged(string.Empty);
}

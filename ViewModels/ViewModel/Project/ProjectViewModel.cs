/*
 * Shows the file's path and the current case's name, and owns the case list. Update rebuilds or
 * reselects the list from the file's case manager, while Refresh only re-announces values.
 */
using CommunityToolkit.Mvvm.Messaging;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Project;

public interface IProjectViewModel : IFileViewModel
{
    CaseManagerViewModel CaseManagerViewModel { get; }
}

/// <summary>The project tab: the file's path and its case list.</summary>
public class ProjectViewModel : FileViewModelBase, IProjectViewModel
{
    public ProjectViewModel(IMessenger messenger) : base(messenger)
    {
        CaseManagerViewModel = new CaseManagerViewModel(messenger);
    }

    public CaseManagerViewModel CaseManagerViewModel { get; }

    public string? ProjectFilePath => File?.ProjectInfos.ProjectFilePath;

    public string? CaseName => CurrentCase?.Name;

    public override void Update() => CaseManagerViewModel.Update(File?.ProjectCaseManager);

    public override void Refresh()
    {
        // Only the current case's item re-reads its name and project; the other items are not
        // touched.
        CaseManagerViewModel.CurrentCase?.Refresh();
        OnPropertyChanged(nameof(ProjectFilePath));
        OnPropertyChanged(nameof(CaseName));
    }
}

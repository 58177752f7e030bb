namespace ViewModels.ViewModel.Project;

/// <summary>The "add a case" item shown after the cases in the case list.</summary>
public class AddCase
{
}

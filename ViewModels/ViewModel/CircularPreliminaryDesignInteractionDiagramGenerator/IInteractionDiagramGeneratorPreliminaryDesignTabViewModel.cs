using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

/// <summary>The interaction diagram generator tab: the search inputs and the results.</summary>
public interface IInteractionDiagramGeneratorPreliminaryDesignTabViewModel : IFileViewModel, IContainsResultViewModel
{
    SearchParametersViewModel SearchParameters { get; }
    IInteractionDiagramGeneratorPreliminaryDesignResultViewModel Results { get; }
}

using System.Collections.Generic;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>The pile preliminary design tab: the search inputs, the torsors of each pile and the results.</summary>
public interface IPilePreliminaryDesignTabViewModel : IFileViewModel, IContainsResultViewModel
{
    SearchParametersViewModel SearchParameters { get; }
    IReadOnlyList<PileTorsorsViewModel> Piles { get; }
    IPilePreliminaryDesignResultViewModel Results { get; }
}

using System.Collections.Generic;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
/// The pile preliminary design results: one synthesis line per pile (null while there are no
/// results) and the interaction diagrams of the selected line.
/// </summary>
public interface IPilePreliminaryDesignResultViewModel : IInteractionDiagramsViewModel
{
    IReadOnlyList<PileSynthesisLineViewModel>? SynthesisTable { get; }
    PileSynthesisLineViewModel? SelectedResultLine { get; set; }
}

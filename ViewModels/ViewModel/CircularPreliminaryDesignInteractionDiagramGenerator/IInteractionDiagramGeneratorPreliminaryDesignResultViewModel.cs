using System.Collections.Generic;
using ScageBusinessLibrary.Shared;
using ViewModels.ViewModel.CircularPreliminaryDesign;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

/// <summary>
/// The generator's results: one line per searched diameter (null while there are no results),
/// the interaction diagrams of the selected line and the case's torsors of each limit state.
/// </summary>
public interface IInteractionDiagramGeneratorPreliminaryDesignResultViewModel : IInteractionDiagramsViewModel
{
    IReadOnlyList<DiameterLineViewModel>? Results { get; }
    DiameterLineViewModel? SelectedResultLine { get; set; }
    string LengthUnit { get; }
    IReadOnlyList<TorsorViewModel> GetTorsors(EnumSlsUls limitState);
}

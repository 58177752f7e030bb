using System.Collections.Generic;
using ScageBusinessLibrary.Results.Circular;
using SolnerexLibrary.GraphWithTable.ViewModel;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>
/// The interaction diagrams of a selected result line: its situations of each limit state, the
/// selected one (the first by default) and its diagram, the capacity curve with the situation's
/// torsors as points (M on x, N on y).
/// </summary>
public interface IInteractionDiagramsViewModel : IFileViewModel, IContainsResultViewModel
{
    IReadOnlyList<SituationDiagram> UlsSituationList { get; }
    IReadOnlyList<SituationDiagram> SlsSituationList { get; }
    SituationDiagram? SelectedUlsSituation { get; set; }
    SituationDiagram? SelectedSlsSituation { get; set; }
    string? SelectedUlsSituationName { get; }
    string? SelectedSlsSituationName { get; }
    bool SeveralUlsSituation { get; }
    bool SeveralSlsSituation { get; }
    bool ShowUlsInteractionDiagram { get; }
    bool ShowSlsInteractionDiagram { get; }
    IGraphWithTableViewModel UlsInteractionDiagram { get; }
    IGraphWithTableViewModel SlsInteractionDiagram { get; }
}

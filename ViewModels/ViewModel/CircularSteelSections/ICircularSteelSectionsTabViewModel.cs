using System.Windows.Input;
using SolnerexLibrary.GraphWithTable.ViewModel;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularSteelSections;

/// <summary>
/// The circular steel sections tab: the cage table, its elevation, the steel areas it offers
/// against level, and the Module 2 results of the selected envelope at the limit state shown.
/// </summary>
public interface ICircularSteelSectionsTabViewModel : IFileViewModel, IContainsResultViewModel
{
    ICommand ChangeSlsUlsToUlsCommand { get; }
    ICommand ChangeSlsUlsToSlsCommand { get; }
    ICircularCageEditorViewModel CircularCageEditor { get; }
    IDrawingService ElevationDrawingService { get; }
    IGraphWithTableViewModel LongitudinalSteelSection { get; }
    IGraphWithTableViewModel TransversalSteelSection { get; }
    IGraphWithTableViewModel TauFlexuralMobilised { get; }
    IGraphWithTableViewModel MCombined { get; }
    IGraphWithTableViewModel TauShearMobilised { get; }
    IGraphWithTableViewModel VCombined { get; }
    IGraphWithTableViewModel TensileSteelStress { get; }
    IGraphWithTableViewModel ConcreteCompressiveStress { get; }
    IGraphWithTableViewModel CircularSlsCrack { get; }
}

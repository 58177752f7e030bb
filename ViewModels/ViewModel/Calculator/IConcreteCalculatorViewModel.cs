using ScageBusinessLibrary.Calculator;
using ViewModels.ViewModel.Calculator.Circular;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator;

/// <summary>
/// The reinforced-concrete section calculator of a file: its section, the design laws of its
/// materials, its design lines per section shape and the results of the selected line.
/// </summary>
public interface IConcreteCalculatorViewModel : IFileViewModel, IMaterialValues
{
    ReinforcedConcreteCalculator? Calculator { get; }
    /// <summary>Null until Update has read a calculator.</summary>
    CalculatorGeometryViewModel? GeometryViewModel { get; }
    LineDesignsViewModel<IRectangularLineDesignViewModel> Design { get; }
    LineDesignsViewModel<ITSectionLineDesignViewModel> TSectionDesign { get; }
    LineDesignsViewModel<ICircularLineDesignViewModel> CircularDesign { get; }
    SectionResultsCardViewModel RectangularCalculatorResultsCardViewModel { get; }
    SectionResultsCardViewModel SectionTCalculatorResultsCardViewModel { get; }

    /// <summary>Calculates the calculator and loads its results before returning, then rebuilds the result cards.</summary>
    void RefreshSync();
}

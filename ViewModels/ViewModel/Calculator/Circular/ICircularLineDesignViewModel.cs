using System.Collections.Generic;
using UnitsNet;
using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.Calculator.Circular;

/// <summary>A design line of a circular section: its positioned bars and its loads.</summary>
public interface ICircularLineDesignViewModel
{
    string Name { get; }
    Length Level { get; }
    ICircularLongitudinalBarViewModel LongitudinalBar { get; }
    IReadOnlyList<CircularLoadViewModel> Loads { get; }
    CircularLoadViewModel? SelectedLoad { get; set; }
    /// <summary>The line's CheckCrackOpening: the crack width is part of its results.</summary>
    bool ShowCrackOpeningResults { get; }
}

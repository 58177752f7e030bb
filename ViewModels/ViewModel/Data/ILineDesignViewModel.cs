using System.Collections.Generic;
using ScageBusinessLibrary.Calculator;
using UnitsNet;

namespace ViewModels.ViewModel.Data;

/// <summary>A design line of the section calculator: its level, its reinforcement and its loads.</summary>
public interface ILineDesignViewModel
{
    string Name { get; }
    Length Level { get; }
    DesignLine Line { get; }
    IReadOnlyList<CalculatorLoad> Loads { get; }
    /// <summary>The load whose result the result cards show; the first load at first.</summary>
    CalculatorLoad? SelectedLoad { get; set; }
}

/// <summary>A design line of a rectangular section.</summary>
public interface IRectangularLineDesignViewModel : ILineDesignViewModel
{
}

/// <summary>A design line of a T-section.</summary>
public interface ITSectionLineDesignViewModel : ILineDesignViewModel
{
}

using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using ScageBusinessLibrary.Calculator;
using UnitsNet;

namespace ViewModels.ViewModel.Data;

/// <summary>A design line of a rectangular or T-section (the two differ only by the section they belong to).</summary>
public class LineDesignViewModel : ObservableObject, IRectangularLineDesignViewModel, ITSectionLineDesignViewModel
{
    private CalculatorLoad? _selectedLoad;

    public LineDesignViewModel(DesignLine line)
    {
        Line = line;
        _selectedLoad = line.Loads.FirstOrDefault();
    }

    public DesignLine Line { get; }

    public string Name => Line.Name;

    public Length Level => Length.FromMeters(Line.Level);

    public IReadOnlyList<CalculatorLoad> Loads => Line.Loads;

    public CalculatorLoad? SelectedLoad
    {
        get => _selectedLoad;
        set => SetProperty(ref _selectedLoad, value);
    }
}

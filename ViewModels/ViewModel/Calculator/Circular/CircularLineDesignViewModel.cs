/*
 * Shows one design line of the calculator: its name, level, longitudinal bars, crack check flag
 * and its loads, with one selectable view model per model load. Every load view model shares the
 * same calculator, line, licence flag and calculate delegate, so a recalculation started from any
 * load reruns the whole calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using ScageBusinessLibrary.Calculator;
using ScageBusinessLibrary.Options;
using UnitsNet;
using ViewModels.ViewModel.CircularCage;

namespace ViewModels.ViewModel.Calculator.Circular;

public class CircularLineDesignViewModel : ObservableObject, ICircularLineDesignViewModel
{
    private readonly DesignLine _line;
    private CircularLoadViewModel? _selectedLoad;

    /// <param name="calculate">Calculates the file and loads its results into the model.</param>
    public CircularLineDesignViewModel(ReinforcedConcreteCalculator calculator, DesignLine line, EnumUnitSystem unitSystem,
        bool isEvaluationLicence, Action calculate)
    {
        _line = line;
        LongitudinalBar = new CircularLongitudinalBarViewModel(line.Bars, unitSystem);
        // The load list is a snapshot taken here, so loads added to the line afterwards do not
        // appear.
        Loads = line.Loads.Select(l => new CircularLoadViewModel(calculator, line, l, isEvaluationLicence, calculate)).ToList();
        // This is null when the line has no loads.
        _selectedLoad = Loads.FirstOrDefault();
    }

    public string Name => _line.Name;

    public Length Level => Length.FromMeters(_line.Level);

    public ICircularLongitudinalBarViewModel LongitudinalBar { get; }

    public IReadOnlyList<CircularLoadViewModel> Loads { get; }

    public CircularLoadViewModel? SelectedLoad
    {
        get => _selectedLoad;
        set => SetProperty(ref _selectedLoad, value);
    }

    public bool ShowCrackOpeningResults => _line.CheckCrackOpening;
}

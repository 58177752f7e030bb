using System;
using CommunityToolkit.Mvvm.ComponentModel;
using ScageBusinessLibrary.Calculator;
using UnitsNet;

namespace ViewModels.ViewModel.Calculator.Circular;

/// <summary>A load of a circular design line (N compression positive, M, V) and its result.</summary>
public class CircularLoadViewModel : ObservableObject
{
    private readonly ReinforcedConcreteCalculator _calculator;
    private readonly DesignLine _line;
    private readonly CalculatorLoad _load;
    private readonly bool _isEvaluationLicence;
    private readonly Action _calculate;
    private LoadResult? _shownResult;
    private CircularLoadResultViewModel? _result;

    public CircularLoadViewModel(ReinforcedConcreteCalculator calculator, DesignLine line, CalculatorLoad load,
        bool isEvaluationLicence, Action calculate)
    {
        _calculator = calculator;
        _line = line;
        _load = load;
        _isEvaluationLicence = isEvaluationLicence;
        _calculate = calculate;
    }

    public string Name => _load.Name;
    public Force N => Force.FromKilonewtons(_load.N);
    public Torque M => Torque.FromKilonewtonMeters(_load.M);
    public Force V => Force.FromKilonewtons(_load.V);

    /// <summary>
    /// The model load's result, null while it has none; read from the model each time, so results
    /// loaded through any view model of the same file show here.
    /// </summary>
    public CircularLoadResultViewModel? Result
    {
        get
        {
            if (_load.Result != _shownResult)
            {
                _shownResult = _load.Result;
                _result = _shownResult == null ? null : new CircularLoadResultViewModel(_calculator, _line, _load, _shownResult, _isEvaluationLicence);
            }
            return _result;
        }
    }

    /// <summary>Calculates again and reloads the results, so that a missing result is computed.</summary>
    public void ResetResult()
    {
        _calculate();
        OnPropertyChanged(nameof(Result));
    }
}

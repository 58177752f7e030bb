using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ViewModels.ViewModel.Calculator;

/// <summary>
/// The design lines of one section shape (empty when the calculator has another shape) and the
/// line the result cards show.
/// </summary>
public class LineDesignsViewModel<T> : ObservableObject where T : class
{
    private readonly Action _selectionChanged;
    private IReadOnlyList<T> _designLines = [];
    private T? _selectedLineDesignViewModel;

    public LineDesignsViewModel(Action selectionChanged)
    {
        _selectionChanged = selectionChanged;
    }

    public IReadOnlyList<T> DesignLines
    {
        get => _designLines;
        private set => SetProperty(ref _designLines, value);
    }

    public T? SelectedLineDesignViewModel
    {
        get => _selectedLineDesignViewModel;
        set
        {
            if (SetProperty(ref _selectedLineDesignViewModel, value))
                _selectionChanged();
        }
    }

    /// <summary>Replaces the lines and selects the first one.</summary>
    public void SetLines(IEnumerable<T> lines)
    {
        DesignLines = lines.ToList();
        SelectedLineDesignViewModel = DesignLines.FirstOrDefault();
    }
}

/*
 * Lists the elements of the project's circular cage for the cage table, numbered from 1 in the
 * cage's own order. SetDatas only keeps the cage. Refresh sets the unit labels, rebuilds every row
 * and selects the first. The table therefore shows nothing until Refresh follows SetDatas.
 * SetCurrentElement lets the view select another row.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularCage;

/// <summary>The cage table of the current case: its elements from top to bottom.</summary>
public class CircularCageEditorViewModel : FileViewModelBase, ICircularCageEditorViewModel
{
    private ScageBusinessLibrary.Cages.CircularCage? _cage;
    private IReadOnlyList<ICircularCageElementEditorViewModel> _cageElementItems = [];
    private ICircularCageElementEditorViewModel? _currentElement;
    private string _lengthUnit = "";
    private string _massUnit = "";

    public CircularCageEditorViewModel(IMessenger messenger) : base(messenger)
    {
    }

    public IReadOnlyList<ICircularCageElementEditorViewModel> CageElementItems
    {
        get => _cageElementItems;
        private set => SetProperty(ref _cageElementItems, value);
    }

    public ICircularCageElementEditorViewModel? CurrentElement
    {
        get => _currentElement;
        private set => SetProperty(ref _currentElement, value);
    }

    public string LengthUnit
    {
        get => _lengthUnit;
        private set => SetProperty(ref _lengthUnit, value);
    }

    public string MassUnit
    {
        get => _massUnit;
        private set => SetProperty(ref _massUnit, value);
    }

    public override void SetDatas(IScageFile file)
    {
        base.SetDatas(file);
        // With no project, there is no cage and Refresh leaves the table empty.
        _cage = Project?.CircularCage;
    }

    public override void Refresh()
    {
        // Without a file, the labels fall back to metric units.
        var unitSystem = File?.ProjectInfos.UnitSystem ?? EnumUnitSystem.Metric;
        LengthUnit = UnitLabels.Length(unitSystem);
        MassUnit = UnitLabels.Mass(unitSystem);
        var cage = _cage;
        // Every row receives the cage's diameter, which its steel mass needs.
        CageElementItems = cage == null
            ? []
            : cage.Elements.Select((e, i) => new CircularCageElementEditorViewModel(e, i + 1, cage.Diameter, unitSystem)).ToList();
        // Each refresh drops the earlier selection; for an empty cage, the selection becomes null.
        CurrentElement = CageElementItems.FirstOrDefault();
    }

    public void SetCurrentElement(ICircularCageElementEditorViewModel element) => CurrentElement = element;
}

using System.Collections.Generic;
using ScageBusinessLibrary;
using UnitsNet;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularCage;

/// <summary>The cage table of a circular cage case: its elements from top to bottom.</summary>
public interface ICircularCageEditorViewModel
{
    void SetDatas(IScageFile file);
    void Refresh();
    void SetCurrentElement(ICircularCageElementEditorViewModel element);
    IReadOnlyList<ICircularCageElementEditorViewModel> CageElementItems { get; }
    string LengthUnit { get; }
    string MassUnit { get; }
}

public interface ICircularCageElementEditorViewModel
{
    int Number { get; }
    Length? Ztop { get; }
    Length? Zbottom { get; }
    Length Height { get; }
    /// <summary>Steel mass of the element's longitudinal bars and hoops.</summary>
    Mass TotalMass { get; }
    string LengthUnit { get; }
    IReadOnlyList<ICircularLongitudinalBarViewModel> LongitudinalBars { get; }
    IReadOnlyList<ICircularTransversalZoneViewModel> TransversalZones { get; }
}

/// <summary>A group of longitudinal bars, each positioned by its edge distance and angle.</summary>
public interface ICircularLongitudinalBarViewModel
{
    string CentimeterLengthUnit { get; }
    IReadOnlyList<IPositionedBarTypeViewModel> BarItems { get; }
}

public interface IPositionedBarTypeViewModel
{
    int Number { get; }
    Length? EdgeDistance { get; }
    Angle? Alpha { get; }
    /// <summary>The bar's name from its diameter, e.g. "HA25".</summary>
    string BarType { get; }
}

public interface ICircularTransversalZoneViewModel
{
    Length? Ztop { get; }
    Length? Spacing { get; }
    int SelectedNumberOfBars { get; }
    string BarType { get; }
    string LevelsCountText { get; }
}

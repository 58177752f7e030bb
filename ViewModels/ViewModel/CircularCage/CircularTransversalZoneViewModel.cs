/*
 * Turns one transversal zone into a table row. Its top and spacing become lengths, its hoop gets
 * the same name form as the longitudinal bars, and the caller's level count is kept as text.
 */
using System.Globalization;
using ScageBusinessLibrary.Cages;
using UnitsNet;

namespace ViewModels.ViewModel.CircularCage;

/// <summary>A transversal zone of an element: its hoops and how many levels of them it holds.</summary>
public class CircularTransversalZoneViewModel : ICircularTransversalZoneViewModel
{
    public CircularTransversalZoneViewModel(TransversalZone zone, int levelsCount)
    {
        Ztop = Length.FromMeters(zone.Ztop);
        Spacing = Length.FromMeters(zone.Spacing);
        SelectedNumberOfBars = zone.HoopsPerLevel;
        BarType = PositionedBarTypeViewModel.Name(zone.Diameter);
        // Unlike the bar names, the count is formatted with the current culture.
        LevelsCountText = levelsCount.ToString(CultureInfo.CurrentCulture);
    }

    public Length? Ztop { get; }
    public Length? Spacing { get; }
    public int SelectedNumberOfBars { get; }
    public string BarType { get; }
    public string LevelsCountText { get; }
}

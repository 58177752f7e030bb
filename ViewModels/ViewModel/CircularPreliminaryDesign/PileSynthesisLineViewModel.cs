/*
 * Shows one row of the pile results. The source line is kept so that selecting the row can pass it
 * to ShowLine. The diameter is read as metres and the bar diameter as millimetres.
 */
using ScageBusinessLibrary.Results.Circular;
using UnitsNet;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>The section chosen for one pile: steel ratio in %, work ratio over its torsors (1 = capacity).</summary>
public class PileSynthesisLineViewModel
{
    public PileSynthesisLineViewModel(PileSynthesisLine line)
    {
        Line = line;
        PileName = line.PileName;
        // A diameter of 1.2 becomes 1.2 m, while a bar diameter of 32 becomes 32 mm.
        Diameter = Length.FromMeters(line.Diameter);
        BarCount = line.BarCount;
        BarDiameter = Length.FromMillimeters(line.BarDiameter);
        SteelRatio = line.SteelRatio;
        WorkRatio = line.WorkRatio;
    }

    public PileSynthesisLine Line { get; }
    public string PileName { get; }
    public Length Diameter { get; }
    public int BarCount { get; }
    public Length BarDiameter { get; }
    public double SteelRatio { get; }
    public double WorkRatio { get; }
}

/*
 * Copies a ReinforcedConcreteCalculator's section shape and dimensions once, at construction,
 * turning each plain metre value into a UnitsNet Length. The properties are read-only copies, so
 * later edits to the calculator do not show here, and a new instance is needed to reflect them.
 */
using ScageBusinessLibrary.Calculator;
using UnitsNet;

namespace ViewModels.ViewModel.Calculator;

/// <summary>The calculator's section: its shape and dimensions (see ReinforcedConcreteCalculator).</summary>
public class CalculatorGeometryViewModel
{
    public CalculatorGeometryViewModel(ReinforcedConcreteCalculator calculator)
    {
        SectionShape = calculator.SectionShape;
        Width = Length.FromMeters(calculator.Width);
        Height = Length.FromMeters(calculator.Height);
        FlangeWidth = Length.FromMeters(calculator.FlangeWidth);
        FlangeThickness = Length.FromMeters(calculator.FlangeThickness);
        Diameter = Length.FromMeters(calculator.Diameter);
    }

    public EnumSectionShape SectionShape { get; }
    public Length Width { get; }
    public Length Height { get; }
    public Length FlangeWidth { get; }
    public Length FlangeThickness { get; }
    public Length Diameter { get; }
}

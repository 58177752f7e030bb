using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Circular;
using UnitsNet;
using ViewModels.ViewModel.CircularPreliminaryDesign;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

/// <summary>The section found for one searched diameter; Diameter in the project's length unit, steel ratio in %.</summary>
public class DiameterLineViewModel
{
    public DiameterLineViewModel(DiameterResultLine line, EnumUnitSystem unitSystem)
    {
        Line = line;
        Diameter = SearchParametersViewModel.ToLengthUnit(line.Diameter, unitSystem);
        BarCount = line.BarCount;
        BarDiameter = Length.FromMillimeters(line.BarDiameter);
        SteelRatio = line.SteelRatio;
    }

    public DiameterResultLine Line { get; }
    public double Diameter { get; }
    public int BarCount { get; }
    public Length BarDiameter { get; }
    public double SteelRatio { get; }
}

using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using ScageBusinessLibrary.Materials;
using SolnerexLibrary.GraphWithTable.ViewModel;

namespace ViewModels.ViewModel.Calculator;

/// <summary>The design stress-strain laws of the calculator's materials (strain ‰, stress MPa, compression positive).</summary>
public class StressesChartsViewModel
{
    public StressesChartsViewModel(bool isEvaluationLicence)
    {
        ConcreteCurve = new GraphWithTableViewModel("Concrete", "Strain (‰)", "Stress (MPa)", isEvaluationLicence);
        SteelCurve = new GraphWithTableViewModel("Steel", "Strain (‰)", "Stress (MPa)", isEvaluationLicence);
    }

    public GraphWithTableViewModel ConcreteCurve { get; }

    public GraphWithTableViewModel SteelCurve { get; }

    public void Build(Concrete concrete, Steel steel)
    {
        ConcreteCurve.SetCurves([new GraphCurve("Concrete", ConcreteLaw(concrete))]);
        SteelCurve.SetCurves([new GraphCurve("Steel", SteelLaw(steel))]);
    }

    /// <summary>
    /// EN 1992-1-1 3.1.7 parabola-rectangle: σ = fcd (1 - (1 - ε/εc2)^n) up to εc2, then fcd up to
    /// εcu2, with fcd = fck / γc and εc2, εcu2, n from Table 3.1.
    /// </summary>
    private static List<DataPoint> ConcreteLaw(Concrete concrete)
    {
        var fck = concrete.Fck;
        var fcd = fck / concrete.GammaC;
        var high = Math.Max(0, fck - 50);
        var epsC2 = fck <= 50 ? 2.0 : 2.0 + 0.085 * Math.Pow(high, 0.53);
        var epsCu2 = fck <= 50 ? 3.5 : 2.6 + 35 * Math.Pow((90 - fck) / 100, 4);
        var n = fck <= 50 ? 2.0 : 1.4 + 23.4 * Math.Pow((90 - fck) / 100, 4);
        var points = Enumerable.Range(0, 21)
            .Select(i => epsC2 * i / 20)
            .Select(e => new DataPoint(e, fcd * (1 - Math.Pow(1 - e / epsC2, n))))
            .ToList();
        points.Add(new DataPoint(epsCu2, fcd));
        return points;
    }

    /// <summary>
    /// EN 1992-1-1 3.2.7 bilinear law with a horizontal top branch: fyd = fyk / γs reached at
    /// εyd = fyd / Es, drawn from -10 ‰ to 10 ‰.
    /// </summary>
    private static List<DataPoint> SteelLaw(Steel steel)
    {
        var fyd = steel.Fyk / steel.GammaS;
        var epsYd = fyd / steel.Es * 1000;
        return [new(-10, -fyd), new(-epsYd, -fyd), new(0, 0), new(epsYd, fyd), new(10, fyd)];
    }
}

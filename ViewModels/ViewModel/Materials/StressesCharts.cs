using System;
using System.Collections.Generic;
using OxyPlot;
using ScageBusinessLibrary.Materials;
using SolnerexLibrary.GraphWithTable.ViewModel;

namespace ViewModels.ViewModel.Materials;

/// <summary>
/// The design stress-strain laws (strain in ‰, stress in MPa) of a concrete and a steel:
/// concrete parabola-rectangle σ = fcd·[1 - (1 - ε/εc2)²] up to εc2 = 2‰, then fcd up to
/// εcu2 = 3.5‰ (fck ≤ 50 MPa); steel elastic-perfectly plastic, Es·ε up to fyd, drawn to 10‰.
/// </summary>
public class StressesCharts
{
    private const double Epsc2 = 2.0;
    private const double Epscu2 = 3.5;
    private const double SteelDrawnStrain = 10.0;

    private readonly GraphWithTableViewModel _concreteCurve;
    private readonly GraphWithTableViewModel _steelCurve;

    public StressesCharts(bool isEvaluationLicence)
    {
        _concreteCurve = new GraphWithTableViewModel("Concrete", "ε (‰)", "σ (MPa)", isEvaluationLicence);
        _steelCurve = new GraphWithTableViewModel("Steel", "ε (‰)", "σ (MPa)", isEvaluationLicence);
    }

    public IGraphWithTableViewModel ConcreteCurve => _concreteCurve;

    public IGraphWithTableViewModel SteelCurve => _steelCurve;

    public void SetMaterials(Concrete concrete, Steel steel)
    {
        var fcd = concrete.Fcd;
        var concretePoints = new List<DataPoint>();
        for (var i = 0; i <= 20; i++)
        {
            var strain = Epsc2 * i / 20;
            concretePoints.Add(new DataPoint(strain, fcd * (1 - Math.Pow(1 - strain / Epsc2, 2))));
        }
        concretePoints.Add(new DataPoint(Epscu2, fcd));
        _concreteCurve.SetCurves([new GraphCurve("fcd = " + fcd.ToString("0.00") + " MPa", concretePoints)]);

        var fyd = steel.Fyd;
        var steelPoints = new List<DataPoint> { new(0, 0), new(fyd / steel.Es * 1000, fyd), new(SteelDrawnStrain, fyd) };
        _steelCurve.SetCurves([new GraphCurve("fyd = " + fyd.ToString("0.00") + " MPa", steelPoints)]);
    }
}

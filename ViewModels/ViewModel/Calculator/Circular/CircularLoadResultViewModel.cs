using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using ScageBusinessLibrary.Calculator;
using ScageBusinessLibrary.Results.Circular;
using SolnerexLibrary.GraphWithTable.ViewModel;
using UnitsNet;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator.Circular;

/// <summary>
/// The result of one load on a circular section: values, the ULS and SLS interaction diagrams
/// with the load, and the SLS stresses over the section's height (concrete by the linear cracked
/// law, steel as Es × strain at each bar; heights from the bottom of the section, m).
/// </summary>
public class CircularLoadResultViewModel
{
    public CircularLoadResultViewModel(ReinforcedConcreteCalculator calculator, DesignLine line, CalculatorLoad load,
        LoadResult result, bool isEvaluationLicence)
    {
        BendingRatio = result.BendingRatio;
        ShearCapacity = Force.FromKilonewtons(result.ShearCapacity);
        ShearRatio = result.ShearRatio;
        CrackWidth = Length.FromMillimeters(result.CrackWidth);
        SlsConcreteStress = Pressure.FromMegapascals(result.SlsConcreteStress);
        SlsSteelStress = Pressure.FromMegapascals(result.SlsSteelStress);

        UlsInteractionDiagramOxyModel = InteractionDiagram("ULS interaction diagram", result.UlsDiagram, load, isEvaluationLicence);
        SlsInteractionDiagramOxyModel = InteractionDiagram("SLS interaction diagram", result.SlsDiagram, load, isEvaluationLicence);

        var diameter = calculator.Diameter;
        var radius = diameter / 2;
        var (bottom, top) = (result.SlsBottomStrain, result.SlsTopStrain);
        var compressed = SectionStrains.CompressedRange(diameter, bottom, top);
        var compressedFace = Math.Max(bottom, top);
        var concrete = new[] { 0, compressed?.From ?? 0, compressed?.To ?? 0, diameter }
            .Distinct()
            .OrderBy(y => y)
            .Select(y => new DataPoint(compressed == null ? 0 : result.SlsConcreteStress * Math.Max(0, SectionStrains.At(y, diameter, bottom, top)) / compressedFace, y))
            .ToList();
        // A bar lies at R - edge distance from the centre, its angle α (°) measured from the top.
        var bars = line.Bars.Bars
            .Select(b => (Radius: radius - b.EdgeDistance, Angle: b.Angle * Math.PI / 180))
            .Select(b => new DataPoint(b.Radius * Math.Sin(b.Angle), radius + b.Radius * Math.Cos(b.Angle)))
            .ToList();
        var steel = bars
            .Select(b => new DataPoint(calculator.Steel.Es * SectionStrains.At(b.Y, diameter, bottom, top) / 1000, b.Y))
            .ToList();
        SlsStresDiagramOxyModel = new GraphWithTableViewModel("SLS stresses", "Stress (MPa)", "Height (m)", isEvaluationLicence);
        SlsStresDiagramOxyModel.SetCurves([new GraphCurve("Concrete", concrete), new GraphCurve("Steel", steel, true)]);
        SectionGeometrySlsStressDrawingService = new SlsStressDrawingService(diameter, bars, compressed, concrete, steel);
    }

    public double BendingRatio { get; }
    public Force ShearCapacity { get; }
    public double ShearRatio { get; }
    public Length CrackWidth { get; }
    /// <summary>Highest concrete compression at SLS.</summary>
    public Pressure SlsConcreteStress { get; }
    /// <summary>Highest steel tension at SLS.</summary>
    public Pressure SlsSteelStress { get; }

    public GraphWithTableViewModel UlsInteractionDiagramOxyModel { get; }
    public GraphWithTableViewModel SlsInteractionDiagramOxyModel { get; }
    public GraphWithTableViewModel SlsStresDiagramOxyModel { get; }
    public IDrawingService SectionGeometrySlsStressDrawingService { get; }

    private static GraphWithTableViewModel InteractionDiagram(string title, List<DiagramPoint> diagram, CalculatorLoad load, bool isEvaluationLicence)
    {
        var graph = new GraphWithTableViewModel(title, "M (kN.m)", "N (kN)", isEvaluationLicence);
        graph.SetCurves([
            new GraphCurve("Capacity", diagram.Select(p => new DataPoint(p.M, p.N)).ToList()),
            new GraphCurve(load.Name, [new DataPoint(load.M, load.N)], true)
        ]);
        return graph;
    }
}

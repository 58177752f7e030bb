using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using OxyPlot;
using ScageBusinessLibrary.Calculator;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.GraphWithTable.ViewModel;
using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Calculator;

/// <summary>
/// Results of the selected load of a rectangular or T-section line at the limit state shown:
/// strains over the section's height, and the section drawn with its steel layers and its
/// compressed zone (x across the section, y up from the bottom face, m). Only the charts of the
/// limit state shown are rebuilt.
/// </summary>
public class SectionResultsCardViewModel : ObservableObject
{
    private ReinforcedConcreteCalculator? _calculator;
    private ILineDesignViewModel? _line;
    private EnumSlsUls _limitState;

    public SectionResultsCardViewModel(bool isEvaluationLicence)
    {
        StrainChartUls = StrainChart(isEvaluationLicence);
        StrainChartSls = StrainChart(isEvaluationLicence);
        AsideDrawUls = new GraphWithTableViewModel("Section", "x (m)", "y (m)", isEvaluationLicence);
        AsideDrawSls = new GraphWithTableViewModel("Section", "x (m)", "y (m)", isEvaluationLicence);
        ChangeSlsUlsToUlsCommand = new RelayCommand(() => ChangeLimitState(EnumSlsUls.Uls));
        ChangeSlsUlsToSlsCommand = new RelayCommand(() => ChangeLimitState(EnumSlsUls.Sls));
    }

    public EnumSlsUls LimitState
    {
        get => _limitState;
        private set => SetProperty(ref _limitState, value);
    }

    public ICommand ChangeSlsUlsToUlsCommand { get; }
    public ICommand ChangeSlsUlsToSlsCommand { get; }
    public GraphWithTableViewModel StrainChartUls { get; }
    public GraphWithTableViewModel AsideDrawUls { get; }
    public GraphWithTableViewModel StrainChartSls { get; }
    public GraphWithTableViewModel AsideDrawSls { get; }

    /// <summary>Shows the selected load of this line of this calculator (nothing when either is null).</summary>
    public void Build(ReinforcedConcreteCalculator? calculator, ILineDesignViewModel? line)
    {
        _calculator = calculator;
        _line = line;
        Rebuild();
    }

    private void ChangeLimitState(EnumSlsUls limitState)
    {
        LimitState = limitState;
        Rebuild();
    }

    private void Rebuild()
    {
        var uls = LimitState == EnumSlsUls.Uls;
        var strainChart = uls ? StrainChartUls : StrainChartSls;
        var drawing = uls ? AsideDrawUls : AsideDrawSls;
        var result = _line?.SelectedLoad?.Result;
        if (_calculator == null || _line == null || result == null)
        {
            strainChart.SetCurves([]);
            drawing.SetCurves([]);
            return;
        }
        var height = _calculator.Height;
        var (bottom, top) = uls ? (result.UlsBottomStrain, result.UlsTopStrain) : (result.SlsBottomStrain, result.SlsTopStrain);
        strainChart.SetCurves([new GraphCurve("Strain", [new DataPoint(bottom, 0), new DataPoint(top, height)])]);
        drawing.SetCurves(Drawing(_calculator, _line.Line, bottom, top));
    }

    private static GraphWithTableViewModel StrainChart(bool isEvaluationLicence) =>
        new("Strains", "Strain (‰)", "Height (m)", isEvaluationLicence);

    private static List<GraphCurve> Drawing(ReinforcedConcreteCalculator calculator, DesignLine line, double bottom, double top)
    {
        var height = calculator.Height;
        // The section as a stack of centred blocks (from, to, width): the web, then the flange of a T.
        List<(double From, double To, double Width)> blocks = calculator.SectionShape == EnumSectionShape.TSection
            ? [(0, height - calculator.FlangeThickness, calculator.Width), (height - calculator.FlangeThickness, height, calculator.FlangeWidth)]
            : [(0, height, calculator.Width)];
        var curves = new List<GraphCurve> { new("Section", Outline(blocks)) };
        if (SectionStrains.CompressedRange(height, bottom, top) is { } range)
        {
            var compressed = blocks
                .Where(b => b.To > range.From && b.From < range.To)
                .Select(b => (Math.Max(b.From, range.From), Math.Min(b.To, range.To), b.Width))
                .ToList();
            curves.Add(new GraphCurve("Compressed zone", Outline(compressed)));
        }
        var cover = line.Cover;
        if (line.BottomSteelArea > 0)
            curves.Add(SteelLayer("Bottom steel", cover, blocks[0].Width, cover));
        if (line.TopSteelArea > 0)
            curves.Add(SteelLayer("Top steel", height - cover, blocks[^1].Width, cover));
        return curves;
    }

    /// <summary>The closed outline of a stack of centred blocks: up the right side, down the left.</summary>
    private static List<DataPoint> Outline(List<(double From, double To, double Width)> blocks)
    {
        var points = new List<DataPoint>();
        foreach (var b in blocks)
            points.AddRange([new(b.Width / 2, b.From), new(b.Width / 2, b.To)]);
        foreach (var b in Enumerable.Reverse(blocks))
            points.AddRange([new(-b.Width / 2, b.To), new(-b.Width / 2, b.From)]);
        points.Add(points[0]);
        return points;
    }

    private static GraphCurve SteelLayer(string title, double y, double width, double cover) =>
        new(title, [new(-width / 2 + cover, y), new(width / 2 - cover, y)]);
}

using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator.Circular;

/// <summary>
/// The circular section (centre at half its diameter above the bottom, m) with its bars and its
/// compressed zone, and beside it the SLS stress diagram over the same heights.
/// </summary>
public class SlsStressDrawingService : IDrawingService
{
    private readonly double _diameter;
    private readonly IReadOnlyList<DataPoint> _bars;
    private readonly (double From, double To)? _compressed;
    private readonly IReadOnlyList<DataPoint> _concreteStresses;
    private readonly IReadOnlyList<DataPoint> _steelStresses;

    /// <param name="bars">Bar centres (x, height).</param>
    /// <param name="concreteStresses">(stress MPa, height) along the section.</param>
    /// <param name="steelStresses">(stress MPa, height) at each bar.</param>
    public SlsStressDrawingService(double diameter, IReadOnlyList<DataPoint> bars, (double From, double To)? compressed,
        IReadOnlyList<DataPoint> concreteStresses, IReadOnlyList<DataPoint> steelStresses)
    {
        _diameter = diameter;
        _bars = bars;
        _compressed = compressed;
        _concreteStresses = concreteStresses;
        _steelStresses = steelStresses;
    }

    public PlotModel GetDrawing()
    {
        var radius = _diameter / 2;
        var model = new PlotModel { PlotType = PlotType.Cartesian };
        model.Axes.Add(new LinearAxis { Position = AxisPosition.Bottom, IsAxisVisible = false });
        model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, IsAxisVisible = false });
        model.Series.Add(Line("Section", Zone(radius, 0, _diameter)));
        if (_compressed is { } compressed)
            model.Series.Add(Line("Compressed zone", Zone(radius, compressed.From, compressed.To)));
        model.Series.Add(new LineSeries { Title = "Bars", ItemsSource = _bars, LineStyle = LineStyle.None, MarkerType = MarkerType.Circle });

        // The stress diagram stands on a vertical base line right of the section, its widest
        // stress drawn as long as the radius.
        var baseX = radius * 1.5;
        var largest = _concreteStresses.Concat(_steelStresses).Select(p => Math.Abs(p.X)).DefaultIfEmpty(0).Max();
        var scale = largest > 0 ? radius / largest : 0;
        var concrete = _concreteStresses.Select(p => new DataPoint(baseX + p.X * scale, p.Y)).ToList();
        concrete.Insert(0, new DataPoint(baseX, 0));
        concrete.Add(new DataPoint(baseX, _diameter));
        concrete.Add(concrete[0]);
        model.Series.Add(Line("Concrete stress", concrete));
        model.Series.Add(new LineSeries
        {
            Title = "Steel stress",
            ItemsSource = _steelStresses.Select(p => new DataPoint(baseX + p.X * scale, p.Y)).ToList(),
            LineStyle = LineStyle.None,
            MarkerType = MarkerType.Diamond
        });
        return model;
    }

    private static LineSeries Line(string title, List<DataPoint> points) => new() { Title = title, ItemsSource = points };

    /// <summary>
    /// The closed outline of the part of the disc between two heights: the right arc upwards, then
    /// the left arc downwards, joined by the chords.
    /// </summary>
    private static List<DataPoint> Zone(double radius, double from, double to)
    {
        var low = Math.Asin(Math.Clamp((from - radius) / radius, -1, 1));
        var high = Math.Asin(Math.Clamp((to - radius) / radius, -1, 1));
        var points = Arc(radius, low, high).Concat(Arc(radius, Math.PI - high, Math.PI - low)).ToList();
        points.Add(points[0]);
        return points;
    }

    private static IEnumerable<DataPoint> Arc(double radius, double start, double end) =>
        Enumerable.Range(0, 37)
            .Select(i => start + (end - start) * i / 36)
            .Select(a => new DataPoint(radius * Math.Cos(a), radius + radius * Math.Sin(a)));
}

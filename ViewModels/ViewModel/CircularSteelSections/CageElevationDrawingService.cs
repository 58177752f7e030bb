using System;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularSteelSections;

/// <summary>
/// The cage seen from the side: each element as the outline of the pile (-R to R) between its
/// levels, each longitudinal bar as a vertical line at (R - edge distance)·cos(angle), the
/// horizontal position of its axis seen in the plane of angle 0.
/// </summary>
public class CageElevationDrawingService : IDrawingService
{
    public ScageBusinessLibrary.Cages.CircularCage? Cage { get; set; }

    public PlotModel GetDrawing()
    {
        var model = new PlotModel();
        model.Axes.Add(new LinearAxis { Position = AxisPosition.Bottom, Title = "x (m)" });
        model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Title = "z (m)" });
        if (Cage == null)
            return model;
        var radius = Cage.Diameter / 2;
        foreach (var element in Cage.Elements)
        {
            model.Series.Add(Line(OxyColors.Black,
                new(-radius, element.Ztop), new(radius, element.Ztop), new(radius, element.Zbottom), new(-radius, element.Zbottom), new(-radius, element.Ztop)));
            foreach (var group in element.LongitudinalBars)
            {
                foreach (var bar in group.Bars)
                {
                    var x = (radius - bar.EdgeDistance) * Math.Cos(bar.Angle * Math.PI / 180);
                    model.Series.Add(Line(OxyColors.Red, new(x, element.Ztop), new(x, element.Zbottom)));
                }
            }
        }
        return model;
    }

    private static LineSeries Line(OxyColor color, params DataPoint[] points)
    {
        var series = new LineSeries { Color = color };
        series.Points.AddRange(points);
        return series;
    }
}

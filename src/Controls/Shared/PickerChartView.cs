/*
 * Extends the phase chart so that a left click on a line series reports where the user clicked.
 * For each plot view the chart publishes, the left-button binding is replaced with a command that
 * finds the clicked series' place among the non-red line series. It then converts the click to
 * data coordinates on the bottom and left axes and passes those, the hit data point and the
 * derived index to MouseLeftButtonDownCommand. Unloading ends the subscription and removes the
 * left-button binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Media;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace Scage.Controls.Shared;

public class PickerChartView : PhaseChartView
{
    /// <summary>
    /// Callback set by the host; while it is null, clicks are still hit-tested but nothing is
    /// reported.
    /// </summary>
    public static readonly DependencyProperty MouseLeftButtonDownCommandProperty =
        DependencyProperty.Register(nameof(MouseLeftButtonDownCommand), typeof(Action<Point, DataPoint, int>),
            typeof(PickerChartView),
            new PropertyMetadata(default(Action<Point, DataPoint, int>)));

    public Action<Point, DataPoint, int>? MouseLeftButtonDownCommand
    {
        get => (Action<Point, DataPoint, int>?)GetValue(MouseLeftButtonDownCommandProperty);
        set => SetValue(MouseLeftButtonDownCommandProperty, value);
    }

    private readonly IDisposable? _observeChart;

    public PickerChartView()
    {
        Unloaded += OnUnloaded;
        _observeChart = Chart.CurrentPlotViewSubject.AsObservable()
            .Subscribe(plotView =>
            {
                if (plotView is not null)
                {
                    // Unbinding first replaces any existing left-button binding, such as the base
                    // class's zoom rectangle, instead of adding a second one.
                    plotView.ActualController.UnbindMouseDown(OxyMouseButton.Left);
                    plotView.ActualController.BindMouseDown(OxyMouseButton.Left,
                        new DelegatePlotCommand<OxyMouseDownEventArgs>(
                            (view, _, args) =>
                            {
                                var rgba = OxyColor.FromArgb(Colors.Red.A, Colors.Red.R, Colors.Red.G, Colors.Red.B);
                                // Clicks that hit nothing, hit an item other than a DataPoint, or
                                // hit an element other than a LineSeries are ignored.
                                if (args.HitTestResult?.Item is DataPoint point)
                                {
                                    if (args.HitTestResult.Element is not LineSeries clickedSeries)
                                        return;

                                    var lineCounter = 0;
                                    // A series counts as the clicked one when both its item count
                                    // and its element hash code match; each non-red line series
                                    // before it adds one to the counter.
                                    foreach (var item in plotView.ActualModel.Series)
                                    {
                                        if (item is not LineSeries series) continue;
                                        if (Count(series.ItemsSource) == Count(clickedSeries.ItemsSource) &&
                                            series.GetElementHashCode() == clickedSeries.GetElementHashCode())
                                        {
                                            break;
                                        }

                                        if (series.Color != rgba) lineCounter++;
                                    }

                                    // Every two counted series share one index: 0 or 1 preceding
                                    // series give 0, and 5 give 2.
                                    int index = (int)Math.Floor(lineCounter / 2.0);

                                    Axis? xAxis = null;
                                    Axis? yAxis = null;

                                    // If several axes share a position the last one wins; a
                                    // missing axis stays null.
                                    foreach (var axis in view.ActualModel.Axes)
                                    {
                                        if (axis.Position == AxisPosition.Bottom)
                                        {
                                            xAxis = axis;
                                        }
                                        else if (axis.Position == AxisPosition.Left)
                                        {
                                            yAxis = axis;
                                        }
                                    }

                                    // Converts the click from screen position to data coordinates,
                                    // whereas point is the data point that was hit.
                                    var pointClick = Axis.InverseTransform(args.Position, xAxis, yAxis);
                                    MouseLeftButtonDownCommand?.Invoke(new Point(pointClick.X, pointClick.Y), point,
                                        index);
                                }
                            }));
                }
            });
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        Unloaded -= OnUnloaded;
        _observeChart?.Dispose();
        // Removes the picking binding from the current plot view and redraws it.
        Chart.CurrentPlotViewSubject.Value?.ActualController.UnbindMouseDown(OxyMouseButton.Left);
        Chart.CurrentPlotViewSubject.Value?.InvalidatePlot();
    }

    private int Count(IEnumerable? enumerable)
    {
        // Null counts as empty; collections report Count directly, and anything else is enumerated
        // to the end.
        if (enumerable == null) return 0;

        if (enumerable is ICollection collection)
            return collection.Count;

        var count = 0;
        var enumerator = enumerable.GetEnumerator();
        while (enumerator.MoveNext())
            count++;
        return count;
    }
}

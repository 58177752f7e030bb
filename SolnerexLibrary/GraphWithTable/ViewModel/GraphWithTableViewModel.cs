// SolnerexLibrary (written from the Scage callers): base of the view models that show one chart.
// No WPF type here: view models built on it run in the tests on Linux.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace SolnerexLibrary.GraphWithTable.ViewModel;

/// <summary>
/// Holds curves of points and builds a PlotModel from them on demand (title, bottom axis, left
/// axis, one line series per curve); UnloadGraph frees the model, keeping the curves.
/// </summary>
public class GraphWithTableViewModel : IGraphWithTableViewModel, INotifyPropertyChanged
{
    private readonly string _title;
    private readonly string _xAxisTitle;
    private readonly string _yAxisTitle;
    private IReadOnlyList<GraphCurve> _curves = [];
    private PlotModel? _model;

    public GraphWithTableViewModel(string title, string xAxisTitle, string yAxisTitle, bool isEvaluationLicence)
    {
        _title = title;
        _xAxisTitle = xAxisTitle;
        _yAxisTitle = yAxisTitle;
        IsEvaluationLicence = isEvaluationLicence;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public bool IsEvaluationLicence { get; }

    public IReadOnlyList<GraphCurve> Curves => _curves;

    /// <summary>
    /// The plot model, built from the current curves on first read, and built anew for a reader
    /// while the last one is shown in a plot view (a PlotModel sits in one plot view only).
    /// </summary>
    public PlotModel? OxyModel => _model is { PlotView: null } ? _model : _model = BuildModel();

    /// <summary>Replaces the curves; the model is dropped and listeners are told to read it again.</summary>
    public void SetCurves(IEnumerable<GraphCurve> curves)
    {
        _curves = curves.ToList();
        _model = null;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OxyModel)));
    }

    /// <summary>
    /// Drops the model (not announced, so a hidden chart does not rebuild it at once); the next
    /// read of OxyModel rebuilds it from the kept curves.
    /// </summary>
    public void UnloadGraph() => _model = null;

    private PlotModel BuildModel()
    {
        var model = new PlotModel { Title = _title };
        model.Axes.Add(new LinearAxis { Position = AxisPosition.Bottom, Title = _xAxisTitle });
        model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Title = _yAxisTitle });
        foreach (var curve in _curves)
        {
            var series = new LineSeries { Title = curve.Title, ItemsSource = curve.Points };
            if (curve.IsPointSet)
            {
                series.LineStyle = LineStyle.None;
                series.MarkerType = MarkerType.Circle;
            }
            model.Series.Add(series);
        }
        return model;
    }
}

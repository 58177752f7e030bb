// SolnerexLibrary (written from the Scage callers): a WPF control showing a PlotModel through one
// hosted OxyPlot.Wpf.PlotView, which CurrentPlotViewSubject yields to the chart views.
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using OxyPlot;
using OxyPlot.Wpf;
using SolnerexLibrary.GraphWithTable.ViewModel;

namespace SolnerexLibrary.GraphWithTable.Control;

public class SolnerexPlotView : ContentControl
{
    public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
        nameof(Model), typeof(PlotModel), typeof(SolnerexPlotView),
        new PropertyMetadata(null, (d, e) => ((SolnerexPlotView)d)._plotView.Model = (PlotModel?)e.NewValue));

    private readonly PlotView _plotView = new();

    public SolnerexPlotView()
    {
        Content = _plotView;
        CurrentPlotViewSubject = new BehaviorSubject<PlotView?>(_plotView);
        // Shows the model of the graph view model it is given as DataContext, until a model is
        // set directly (printing does).
        SetBinding(ModelProperty, new Binding(nameof(IGraphWithTableViewModel.OxyModel)));
    }

    public PlotModel? Model
    {
        get => (PlotModel?)GetValue(ModelProperty);
        set => SetValue(ModelProperty, value);
    }

    /// <summary>Yields the hosted plot view (at once to each new subscriber).</summary>
    public BehaviorSubject<PlotView?> CurrentPlotViewSubject { get; }
}

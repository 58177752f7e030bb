/*
 * Shows a chart and changes its mouse handling: each plot view the chart publishes gets hover snap
 * tracking on mouse enter and a zoom rectangle on left-button drag in place of the default
 * left-button action. The subscription lasts until the control is first unloaded. A lazily created
 * command exports the chart as a bitmap unless the licence is an evaluation one, and hiding the
 * chart tells its view model to unload the graph.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Input;
using CommonServiceLocator;
using OxyPlot;
using OxyPlot.Wpf;
using SolnerexLibrary.GraphWithTable.ViewModel;
using SolnerexLibrary.Licence;
using SolnerexLibrary.ViewModels;
using System.Windows.Input;

namespace Scage.Controls.Shared;

public partial class PhaseChartView : UserControl
{
    private ICommand? _saveCommand;
    private readonly IDisposable? _observeChart;

    public PhaseChartView()
    {
        InitializeComponent();
        Unloaded += OnUnloaded;
        _observeChart = Chart.CurrentPlotViewSubject.AsObservable()
            .Subscribe(plotView =>
            {
                // Null plot views are skipped, so bindings are applied only to a real view.
                if (plotView is not null)
                {
                    plotView.ActualController.UnbindMouseDown(OxyMouseButton.Left);
                    plotView.ActualController.BindMouseEnter(PlotCommands.HoverSnapTrack);
                    plotView.ActualController.BindMouseDown(OxyMouseButton.Left, PlotCommands.ZoomRectangle);
                }
            });
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        Unloaded -= OnUnloaded;
        _observeChart?.Dispose();
    }

    public ICommand ExportBitmapCommand
    {
        get
        {
            // Created on first access and reused; the command calls CanExport whenever its
            // availability is queried, so the licence is checked each time.
            _saveCommand ??= new RelayCommand(
                () => { ExportBitmap(); },
                CanExport);

            return _saveCommand;
        }
    }

    private bool CanExport()
    {
        var licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>();
        return !licenceProvider.IsEvaluation;
    }

    private void ExportBitmap()
    {
        // The cast throws if DataContext is anything other than null or an
        // IGraphWithTableViewModel.
        Utils.ExportBitmap(Chart, (IGraphWithTableViewModel?)DataContext);
    }

    private void AdjustChart(object sender, RoutedEventArgs e)
    {
        Chart.CurrentPlotViewSubject.Value?.ResetAllAxes();
    }

    private void Chart_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Only a change to hidden unloads the graph; becoming visible again does nothing here.
        if (DataContext is IGraphWithTableViewModel viewModel && e.NewValue is bool isVisible && !isVisible)
        {
            viewModel.UnloadGraph();
        }
    }
}

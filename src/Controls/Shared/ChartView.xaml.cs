/*
 * Wraps a plot in a user control and rebinds mouse input on each plot view the chart publishes, so
 * that a left-button drag zooms to a rectangle and hovering shows a snapping tracker. That
 * subscription lasts until the control unloads. A bitmap export command is enabled only for a
 * graph view model without an evaluation licence. A copy-to-clipboard command property drives
 * ShowCopyToClipboard through a manual PropertyChanged notification.
 */
using OxyPlot;
using OxyPlot.Wpf;
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SolnerexLibrary.CommandHelpers;
using SolnerexLibrary.GraphWithTable.Control;
using SolnerexLibrary.GraphWithTable.ViewModel;
using SolnerexLibrary.ViewModels;

namespace Scage.Controls.Shared;

public partial class ChartView : UserControl, INotifyPropertyChanged
{
    #region Properties

    /// <summary>
    /// Created lazily by ExportBitmapCommand and then reused, so every binding gets the same
    /// command instance.
    /// </summary>
    private ICommand? _saveCommand;
    /// <summary>
    /// Kept so OnUnloaded can end the plot view subscription.
    /// </summary>
    private readonly IDisposable? _chartObservable;

    public ChartView()
    {
        InitializeComponent();

        Unloaded += OnUnloaded;

        _chartObservable = PlotView.CurrentPlotViewSubject.AsObservable().Subscribe(plotView =>
        {
            // Null values are skipped.
            if (plotView != null)
            {
                // The left button is unbound before it is rebound, so rectangle zoom replaces its
                // previous action instead of sitting beside it.
                plotView.ActualController.UnbindMouseDown(OxyMouseButton.Left);
                plotView.ActualController.BindMouseEnter(PlotCommands.HoverSnapTrack);
                plotView.ActualController.BindMouseDown(OxyMouseButton.Left, PlotCommands.ZoomRectangle);
            }
        });
    }
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // The handler detaches itself, so cleanup runs only once for this control.
        Unloaded -= OnUnloaded;
        _chartObservable?.Dispose();
    }

    /// <summary>
    /// Resets every axis of the current plot view, and does nothing when there is none.
    /// </summary>
    private void AdjustChart(object sender, RoutedEventArgs e)
    {
        PlotView.CurrentPlotViewSubject.Value?.ResetAllAxes();
    }

    public ICommand ExportBitmapCommand
    {
        get
        {
            return _saveCommand ??= new RelayCommand(_ =>
            {
                // The cast relies on CanExport having already confirmed the DataContext type.
                Utils.ExportBitmap(PlotView, (IGraphWithTableViewModel)DataContext);
            }, x => CanExport());
        }
    }

    /// <summary>
    /// Registered with a change callback, so setting or clearing the command re-raises
    /// ShowCopyToClipboard.
    /// </summary>
    public static readonly DependencyProperty CopyValuesToClipboardCommandProperty = DependencyProperty.Register(nameof(CopyValuesToClipboardCommand), typeof(ICommand), typeof(ChartView), new PropertyMetadata(null, OnCopyValuesToClipboardCommandChange));

    public ICommand? CopyValuesToClipboardCommand
    {
        get { return (ICommand)GetValue(CopyValuesToClipboardCommandProperty); }
        set { SetValue(CopyValuesToClipboardCommandProperty, value); }
    }

    /// <summary>
    /// Computed rather than stored, so bindings only see a change because the callback calls
    /// Refresh.
    /// </summary>
    public bool ShowCopyToClipboard => CopyValuesToClipboardCommand != null;

    /// <summary>
    /// A static callback shared by all instances; the type test ignores any other owner.
    /// </summary>
    private static void OnCopyValuesToClipboardCommandChange(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
        if (depObj is not ChartView view)
        {
            return;
        }

        view.Refresh();
    }

    public void Refresh()
    {
        OnPropertyChanged(nameof(ShowCopyToClipboard));
    }
    private bool CanExport()
    {
        // False when DataContext is null, is of another type, or has an evaluation licence.
        return DataContext is IGraphWithTableViewModel vm && !vm.IsEvaluationLicence;
    }
    #endregion

    public new event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// CallerMemberName fills in the caller's name when no name is passed; Refresh passes one
    /// explicitly.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string? name = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}

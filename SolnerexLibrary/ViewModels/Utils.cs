// SolnerexLibrary (written from the Scage callers): chart helpers of the chart views.
using System.IO;
using Microsoft.Win32;
using OxyPlot.SkiaSharp;
using SolnerexLibrary.GraphWithTable.Control;
using SolnerexLibrary.GraphWithTable.ViewModel;

namespace SolnerexLibrary.ViewModels;

public static class Utils
{
    /// <summary>
    /// Saves the view model's chart as a PNG file chosen in a save dialog, at the control's size
    /// (800x600 before layout). Does nothing without a view model or under an evaluation licence.
    /// </summary>
    public static void ExportBitmap(SolnerexPlotView plotView, IGraphWithTableViewModel? viewModel)
    {
        if (viewModel == null || viewModel.IsEvaluationLicence) return;
        var model = viewModel.OxyModel;
        if (model == null) return;
        var dialog = new SaveFileDialog { Filter = "PNG (*.png)|*.png", DefaultExt = ".png", AddExtension = true };
        if (dialog.ShowDialog() != true) return;
        var width = plotView.ActualWidth > 0 ? (int)plotView.ActualWidth : 800;
        var height = plotView.ActualHeight > 0 ? (int)plotView.ActualHeight : 600;
        using var stream = File.Create(dialog.FileName);
        lock (model.SyncRoot)
        {
            new PngExporter { Width = width, Height = height }.Export(model, stream);
        }
    }
}

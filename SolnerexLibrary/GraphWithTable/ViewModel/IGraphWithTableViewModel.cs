// SolnerexLibrary (written from the Scage callers): a view model behind one chart.
using OxyPlot;

namespace SolnerexLibrary.GraphWithTable.ViewModel;

public interface IGraphWithTableViewModel
{
    PlotModel? OxyModel { get; }

    bool IsEvaluationLicence { get; }

    /// <summary>Frees the plot model; the next read of OxyModel rebuilds it.</summary>
    void UnloadGraph();
}

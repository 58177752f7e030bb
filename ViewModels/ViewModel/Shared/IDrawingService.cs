using OxyPlot;

namespace ViewModels.ViewModel.Shared;

/// <summary>
/// A picture (the cage elevation, the SLS stress distribution on a section) described as a
/// PlotModel, so that one renderer serves every drawing.
/// </summary>
public interface IDrawingService
{
    PlotModel GetDrawing();
}

// SolnerexLibrary (written from the Scage callers): one curve of a GraphWithTableViewModel.
using System.Collections.Generic;
using OxyPlot;

namespace SolnerexLibrary.GraphWithTable.ViewModel;

/// <summary>A titled curve; IsPointSet draws its points as markers only, with no line.</summary>
public record GraphCurve(string Title, IReadOnlyList<DataPoint> Points, bool IsPointSet = false);

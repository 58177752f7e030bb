// SolnerexLibrary (written from the Scage callers): printed tables, one data line (one cell per column).
using System.Collections.Generic;

namespace SolnerexLibrary.PrintingHelpers.FlowDocTable;

public class Row : IRow
{
    public List<IRunFormattedText> Cells { get; set; } = new();
}

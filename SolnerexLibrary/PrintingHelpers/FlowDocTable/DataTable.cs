// SolnerexLibrary (written from the Scage callers): printed tables, a table's columns and data lines.
using System.Collections.Generic;

namespace SolnerexLibrary.PrintingHelpers.FlowDocTable;

public class DataTable : IDataTable
{
    public List<Column> Columns { get; set; } = new();

    public List<IRow> DataLines { get; set; } = new();
}

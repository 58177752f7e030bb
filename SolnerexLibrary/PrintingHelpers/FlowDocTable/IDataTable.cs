// SolnerexLibrary (written from the Scage callers): printed tables, a table's columns and data lines.
using System.Collections.Generic;

namespace SolnerexLibrary.PrintingHelpers.FlowDocTable;

public interface IDataTable
{
    List<Column> Columns { get; set; }

    List<IRow> DataLines { get; set; }
}

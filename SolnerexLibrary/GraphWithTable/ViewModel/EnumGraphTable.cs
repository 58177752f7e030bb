// SolnerexLibrary (written from the Scage callers): what a graph-with-table view shows.
namespace SolnerexLibrary.GraphWithTable.ViewModel;

public enum EnumGraphTable
{
    OnlyGraph,
    OnlyTable,
    GraphAndTable
}

// SolnerexLibrary (written from the Scage callers): a view model that can rebuild what it shows.
namespace SolnerexLibrary.ViewModels;

public interface IViewModelBased
{
    void Refresh();
}

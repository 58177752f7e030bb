using CommunityToolkit.Mvvm.ComponentModel;
using ViewModels.ViewModel.Shared;

namespace Scage.Printing.Sections
{
    /// <summary>The title of a printed table section.</summary>
    public class TablePrintSectionVm : ObservableObject
    {
        public string? Title { get; set; }

        /// <summary>Tells the bindings that every property may have changed.</summary>
        public void RaiseAll() => OnPropertyChanged(string.Empty);
    }

    /// <summary>A printed drawing: the service that draws it and its title.</summary>
    public class PrintSectionVm
    {
        public IDrawingService DrawingService { get; set; } = null!;
        public string? Title { get; set; }
    }
}

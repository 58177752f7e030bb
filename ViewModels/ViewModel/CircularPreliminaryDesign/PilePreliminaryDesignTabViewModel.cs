/*
 * Shows the pile tab's inputs: the search parameters and each pile with its torsors. It builds its
 * own results view model and hands it to the base class, which forwards SetDatas, Update and
 * Refresh to it. Update rebuilds the inputs only when a project is loaded.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.PreliminaryDesign;
using SolnerexLibrary.Licence;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

public class PilePreliminaryDesignTabViewModel : PreliminaryDesignTabViewModelBase<IPilePreliminaryDesignResultViewModel>, IPilePreliminaryDesignTabViewModel
{
    public PilePreliminaryDesignTabViewModel(IMessenger messenger, ILicenceProvider licence)
        : base(messenger, new PilePreliminaryDesignResultViewModel(messenger, licence))
    {
    }

    /// <summary>
    /// Holds metric defaults until the first Update made with a project.
    /// </summary>
    public SearchParametersViewModel SearchParameters { get; private set; } = new(new PreliminaryDesignSearchParameters(), EnumUnitSystem.Metric);
    public IReadOnlyList<PileTorsorsViewModel> Piles { get; private set; } = [];

    public override void Update()
    {
        if (Project != null)
        {
            var design = Project.CircularPreliminaryDesign;
            // File is taken as set whenever Project is; the unit system it gives only affects how
            // the search parameters are printed.
            SearchParameters = new SearchParametersViewModel(design.SearchParameters, File!.ProjectInfos.UnitSystem);
            Piles = design.Piles.Select(p => new PileTorsorsViewModel(p)).ToList();
            // An empty name raises a change for every property, so both SearchParameters and Piles
            // rebind.
            OnPropertyChanged(string.Empty);
        }
        // Runs even without a project, so the results view model still updates.
        base.Update();
    }
}

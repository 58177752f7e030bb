/*
 * Shows the pile results. Update turns each result line into a row and selects the first row.
 * Selecting a row passes its line to ShowLine, which fills the ULS and SLS diagrams of the base
 * class.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using SolnerexLibrary.Licence;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

public class PilePreliminaryDesignResultViewModel : InteractionDiagramsViewModelBase, IPilePreliminaryDesignResultViewModel
{
    private PileSynthesisLineViewModel? _selectedResultLine;

    public PilePreliminaryDesignResultViewModel(IMessenger messenger, ILicenceProvider licence) : base(messenger, licence)
    {
    }

    /// <summary>
    /// Null while the project has no pile results; otherwise it holds one row per result line, in
    /// the results' order.
    /// </summary>
    public IReadOnlyList<PileSynthesisLineViewModel>? SynthesisTable { get; private set; }

    public PileSynthesisLineViewModel? SelectedResultLine
    {
        get => _selectedResultLine;
        set
        {
            _selectedResultLine = value;
            // A null row passes a null line, which empties both situation lists and graphs.
            ShowLine(value?.Line);
        }
    }

    /// <summary>Reads the case's results into the table and selects its first line.</summary>
    public override void Update()
    {
        var results = Project?.CircularPreliminaryDesign.PilePreliminaryDesignResults;
        SynthesisTable = results?.Lines.Select(l => new PileSynthesisLineViewModel(l)).ToList();
        // Set through the property so the diagrams follow. A null or empty table selects null.
        SelectedResultLine = SynthesisTable?.FirstOrDefault();
    }
}

/*
 * Shows the generator results. Update makes one row per searched diameter, in the project's length
 * unit, and selects the first row. The selected row reaches ShowLine, which fills the diagrams.
 * GetTorsors filters the case's generator torsors by limit state.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.Licence;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

public class InteractionDiagramGeneratorPreliminaryDesignResultViewModel : InteractionDiagramsViewModelBase, IInteractionDiagramGeneratorPreliminaryDesignResultViewModel
{
    private DiameterLineViewModel? _selectedResultLine;

    public InteractionDiagramGeneratorPreliminaryDesignResultViewModel(IMessenger messenger, ILicenceProvider licence) : base(messenger, licence)
    {
    }

    /// <summary>
    /// Null while the case has no generator results.
    /// </summary>
    public IReadOnlyList<DiameterLineViewModel>? Results { get; private set; }

    public DiameterLineViewModel? SelectedResultLine
    {
        get => _selectedResultLine;
        set
        {
            _selectedResultLine = value;
            // A null row empties both situation lists and graphs.
            ShowLine(value?.Line);
        }
    }

    /// <summary>
    /// Read from the current unit system on every access.
    /// </summary>
    public string LengthUnit => UnitLabels.Length(UnitSystem);

    /// <summary>
    /// Builds a new list on every call; without a project the list is empty.
    /// </summary>
    public IReadOnlyList<TorsorViewModel> GetTorsors(EnumSlsUls limitState) =>
        Project?.CircularPreliminaryDesign.GeneratorTorsors.Where(t => t.LimitState == limitState).Select(t => new TorsorViewModel(t)).ToList() ?? [];

    /// <summary>Reads the case's results into the lines and selects the first one.</summary>
    public override void Update()
    {
        var results = Project?.CircularPreliminaryDesign.InteractionDiagramGeneratorPreliminaryDesignResults;
        // Diameters are converted with the unit system current at Update, so a unit change shows
        // in the rows only after the next Update; Refresh alone does not do it.
        Results = results?.Lines.Select(l => new DiameterLineViewModel(l, UnitSystem)).ToList();
        SelectedResultLine = Results?.FirstOrDefault();
    }
}

/*
 * Holds one case to print, with one switch per report section. The interface exposes the switches
 * read-only, while the class lets them be set. Every switch starts as true, so a new print case
 * asks for the full report until the caller turns sections off. CaseName is read from the case on
 * each call rather than stored.
 */
using ScageBusinessLibrary.Cases;

namespace ViewModels.ViewModel.Print;

/// <summary>One case to print and the report sections chosen for it.</summary>
public interface IPrintCaseViewModel
{
    IScageCase Case { get; }
    string CaseName { get; }
    bool GeneralData { get; }
    bool BehavioralLaw { get; }
    bool PartialFactors { get; }
    bool EnvelopesList { get; }
    bool PhaseDesignGraph { get; }
    bool PhaseDesignTable { get; }
    bool CageComposition { get; }
    bool CircularElevation { get; }
    bool AvailableSectionsGraphs { get; }
    bool UlsResult { get; }
    bool SlsResult { get; }
    bool PilePreliminaryDesign { get; }
    bool InteractionDiagramGenerator { get; }
}

/// <summary>Every section is printed unless switched off.</summary>
public class PrintCaseViewModel : IPrintCaseViewModel
{
    public PrintCaseViewModel(IScageCase scageCase)
    {
        Case = scageCase;
    }

    /// <summary>
    /// Kept as the interface reference passed in, so the values printed are those the case holds
    /// when it is read.
    /// </summary>
    public IScageCase Case { get; }
    public string CaseName => Case.Name;
    public bool GeneralData { get; set; } = true;
    public bool BehavioralLaw { get; set; } = true;
    public bool PartialFactors { get; set; } = true;
    public bool EnvelopesList { get; set; } = true;
    public bool PhaseDesignGraph { get; set; } = true;
    public bool PhaseDesignTable { get; set; } = true;
    public bool CageComposition { get; set; } = true;
    public bool CircularElevation { get; set; } = true;
    public bool AvailableSectionsGraphs { get; set; } = true;
    public bool UlsResult { get; set; } = true;
    public bool SlsResult { get; set; } = true;
    public bool PilePreliminaryDesign { get; set; } = true;
    public bool InteractionDiagramGenerator { get; set; } = true;
}

using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

namespace Scage.Printing.Sections;

/// <summary>Turns the interaction diagram generator's torsors into a flow-document table.</summary>
internal static class InteractionDiagramGeneratorRenderer
{
    /// <summary>One row per torsor of the given limit state.</summary>
    public static IDataTable GetResultTorsorTabledata(IInteractionDiagramGeneratorPreliminaryDesignResultViewModel vm, EnumSlsUls slsUls, IProjectInfos projectInfos)
    {
        var dataTable = PilePreliminaryDesignRenderer.GetTorsorTable(projectInfos, withPile: false);
        foreach (var torsor in vm.GetTorsors(slsUls))
        {
            dataTable.DataLines.Add(PilePreliminaryDesignRenderer.GetTorsorLine(null, torsor, projectInfos));
        }
        return dataTable;
    }
}

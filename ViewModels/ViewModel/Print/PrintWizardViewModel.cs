/*
 * Builds the print choices for a file. At construction it makes one PrintCaseViewModel per case of
 * the file's case manager, in the same order, with every section on.
 */
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary;

namespace ViewModels.ViewModel.Print;

/// <summary>What to print: the file and one print case per case of it.</summary>
public interface IPrintWizardViewModel
{
    IScageFile CurrentFile { get; }
    IReadOnlyList<IPrintCaseViewModel> PrintCases { get; }
}

public class PrintWizardViewModel : IPrintWizardViewModel
{
    public PrintWizardViewModel(IScageFile currentFile)
    {
        CurrentFile = currentFile;
        // The list is built once; cases added to the file later get no print case.
        PrintCases = currentFile.ProjectCaseManager.Cases.Select(c => new PrintCaseViewModel(c)).ToList();
    }

    public IScageFile CurrentFile { get; }

    public IReadOnlyList<IPrintCaseViewModel> PrintCases { get; }
}

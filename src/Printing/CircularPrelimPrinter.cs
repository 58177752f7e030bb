/*
 * Builds the printed report for circular preliminary designs by appending WPF flow-document blocks
 * to a shared document, one section at a time. Calculate runs the calculation provider on the file
 * and blocks until it ends. PrintSpecificData then prints the pile preliminary design and the
 * interaction diagram generator, in that order, each behind its own print-case flag. For each
 * part, view models are taken from the service locator and loaded on the calling thread, while
 * every UI element is created and added inside a synchronous dispatcher call. After each finished
 * step, the shared printedItems counter goes up and is reported through the synchronize callback,
 * together with the total from CountItemsToPrint.
 */
using System.Windows.Controls;
using System.Windows.Documents;
using CommonServiceLocator;
using Scage.Printing.Sections;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Shared;
using SolnerexLibrary.Localisation;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using ViewModels.ViewModel.Print;
using System;
using System.Linq;
using System.Windows.Threading;
using Providers.Calculation;
using SolnerexLibrary.GraphWithTable.ViewModel;

namespace Scage.Printing
{
    /// <summary>
    /// Relies on the base class for the shared fields _flowToPrint, _dispatcher and _synchronize,
    /// which every print step below uses.
    /// </summary>
    public class CircularPrelimPrinter : Printer
    {
        /// <summary>
        /// Passes all arguments unchanged to the base constructor; this class keeps no state of its
        /// own.
        /// </summary>
        public CircularPrelimPrinter(IPrintWizardViewModel printWizard, IPrintCaseViewModel scagePrintCase, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
            : base(printWizard, scagePrintCase, flowToPrint, synchronize, dispatcher)
        { }

        /// <summary>
        /// Handles only the two preliminary design parts; the GeneralData, BehavioralLaw and
        /// PartialFactors flags counted in CountItemsToPrint are not acted on in this method.
        /// printedItems is passed by reference through every step so that all of them advance the
        /// same counter.
        /// </summary>
        protected override void PrintSpecificData(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {

            if (PrintCase.PilePreliminaryDesign)
            {
                PrintPilePreliminaryDesign(currentFile, itemsToPrint, ref printedItems);
            }

            if(PrintCase.InteractionDiagramGenerator)
            {
                PrintInteractionDiagramGenerator(currentFile, itemsToPrint, ref printedItems);
            }
        }

        protected override void Calculate(IScageFile currentFile)
        {
            var calculationProvider = ServiceLocator.Current.GetInstance<IScageCalculationProvider>();
            // Wait blocks the calling thread until the calculation task finishes, so this method
            // returns only once the calculation has completed; an exception from the task surfaces
            // here wrapped in an AggregateException.
            calculationProvider.Calculate(false, currentFile).Wait();
        }

        /// <summary>
        /// Gives the total passed as the first argument to _synchronize. Example with all five
        /// flags set: 1 + 1 + 1 + 4 + 4 = 11.
        /// </summary>
        public override int CountItemsToPrint()
        {
            var count = 0;
            if (PrintCase.GeneralData)
            {
                count++;
            }

            if (PrintCase.BehavioralLaw)
            {
                count++;
            }

            if (PrintCase.PartialFactors)
            {
                count++;
            }

            if (PrintCase.PilePreliminaryDesign)
            {
                // The pile design path adds one per finished step (search parameters, torsors,
                // synthesis, diagrams), which makes four when the synthesis table exists and two
                // when it is null.
                count += 4;
            }

            if (PrintCase.InteractionDiagramGenerator)
            {
                // The generator path adds one for the search parameters and one each for the ULS
                // and SLS torsor tables, then one per result line; with no results it stops after
                // its Results heading.
                count += 4;
            }

            return count;
        }

        #region Pile preliminary design

        private void PrintPilePreliminaryDesign(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            // Messaging is disconnected before the data is set, then the view model is updated,
            // refreshed and has its results reloaded synchronously, all on the calling thread and
            // outside the dispatcher call.
            var vm = ServiceLocator.Current.GetInstance<IPilePreliminaryDesignTabViewModel>();

            vm.DisconnectMessaging();
            vm.SetDatas(currentFile);

            vm.Update();
            vm.Refresh();

            vm.ReloadResultsSync();

            // Dispatcher.Invoke runs the block synchronously on the dispatcher thread that owns
            // the WPF sections and the flow document, and the method waits until the blocks are
            // added.
            _dispatcher.Invoke(() =>
            {
                var title = new TitleSection();
                title.Title.Text = LocalizationProvider.Get("PilePreliminaryDesign");

                // An empty section with BreakPageBefore makes the title that follows start on a
                // new page.
                _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
            });

            PrintPreliminaryDesignSearchParameters(vm, itemsToPrint, ref printedItems);

            PrintPreliminaryDesignTorsors(currentFile, vm, itemsToPrint, ref printedItems);

            // Without a synthesis table the results pages are skipped, leaving only the title,
            // search parameters and torsors for this part.
            if (vm.Results.SynthesisTable != null)
            {
                PrintPreliminaryDesignResults(currentFile, vm, itemsToPrint, ref printedItems);
            }
        }

        private void PrintPreliminaryDesignSearchParameters(IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            _dispatcher.Invoke(() =>
            {
                var searchParametersSection = new PilePreliminaryDesignResearchParametersSection();
                // The section's bindings read the search parameters straight from the tab view
                // model.
                searchParametersSection.DocSection.DataContext = vm.SearchParameters;
                _flowToPrint.FlowDoc.Blocks.AddRange(searchParametersSection.FlowDoc.Blocks.ToList());
            });

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        private void PrintPreliminaryDesignTorsors(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            // The table data is built outside the dispatcher; only the rendering into UI
            // components runs inside it.
            var tableDataTorsors = PilePreliminaryDesignRenderer.GetTorsorListTableData(vm, currentFile.ProjectInfos);
            _dispatcher.Invoke(() =>
            {
                // Each component returned by Render gets its own section carrying the same title,
                // so a table that comes back as several components prints the title above each
                // one.
                foreach (var component in DocumentRenderer.Render(tableDataTorsors, 13, 80))
                {
                    var torsorsSection = new TablePrintSection();
                    var torsorVm = new TablePrintSectionVm
                    {
                        Title = LocalizationProvider.Get("TorsorsToEvaluateByPile")
                    };

                    torsorsSection.DocSection.DataContext = torsorVm;
                    torsorVm.RaiseAll();

                    torsorsSection.InnerStack.Children.Add(component);
                    _flowToPrint.FlowDoc.Blocks.AddRange(torsorsSection.FlowDoc.Blocks.ToList());
                }
            });

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        private void PrintPreliminaryDesignResults(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm,
            int itemsToPrint, ref int printedItems)
        {
            _dispatcher.Invoke(() =>
            {
                var title = new TitleSection();
                title.Title.Text = LocalizationProvider.Get("Results");

                _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
            });

            // The synthesis table comes before the per-line interaction diagrams, all under the
            // Results page started above.
            PrintPreliminaryDesignResultSynthesis(currentFile, vm, itemsToPrint, ref printedItems);

            PrintPreliminaryDesignResultInteractionDiagrams(currentFile, vm, itemsToPrint, ref printedItems);
        }

        private void PrintPreliminaryDesignResultSynthesis(IScageFile currentFile,
            IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            var tableDataTableSynthesis =
                PilePreliminaryDesignRenderer.GetTableSynthesisTableData(vm.Results, currentFile.ProjectInfos);
            _dispatcher.Invoke(() =>
            {
                foreach (var component in DocumentRenderer.Render(tableDataTableSynthesis, 13, 80))
                {
                    var resultsSection = new TablePrintSection();
                    var resultsVM = new TablePrintSectionVm
                    {
                        Title = LocalizationProvider.Get("ResultsByPiles")
                    };
                    resultsSection.DocSection.DataContext = resultsVM;
                    resultsVM.RaiseAll();

                    resultsSection.InnerStack.Children.Add(component);
                    _flowToPrint.FlowDoc.Blocks.AddRange(resultsSection.FlowDoc.Blocks.ToList());
                }
            });

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        private void PrintPreliminaryDesignResultInteractionDiagrams(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            // Each synthesis line gets a fresh result view model loaded from the file and pointed
            // at line i. The loop bound comes from the tab view model while the index check uses
            // the fresh one, so the loop ends at whichever table is shorter.
            for (var i = 0; i < vm.Results.SynthesisTable.Count; i++)
            {
                var resultVm =
                    ServiceLocator
                        .Current
                        .GetInstance<IPilePreliminaryDesignResultViewModel>();

                resultVm.SetDatas(currentFile);
                resultVm.DisconnectMessaging();
                resultVm.Update();
                resultVm.ReloadResultsSync();

                // Leaving here skips the remaining lines; the diagram step is still counted once
                // after the loop.
                if (i >= resultVm.SynthesisTable.Count)
                {
                    break;
                }

                resultVm.SelectedResultLine = resultVm.SynthesisTable[i];
                resultVm.Refresh();

                _dispatcher.Invoke(() =>
                {
                    // The header binds to the result view model with line i already selected.
                    var header = new PilePreliminaryDesignInteractionDiagramHeaderSection();
                    header.DocSection.DataContext = resultVm;

                    _flowToPrint.FlowDoc.Blocks.Add(new Section() {BreakPageBefore = true});
                    _flowToPrint.FlowDoc.Blocks.AddRange(header.FlowDoc.Blocks.ToList());
                });

                // A second view model is built when two situations of one kind must appear side by
                // side: several ULS situations, or several SLS situations while the ULS diagram is
                // shown.
                IPilePreliminaryDesignResultViewModel resultVm2 = null;
                if (resultVm.SeveralUlsSituation || (resultVm.SeveralSlsSituation && resultVm.ShowUlsInteractionDiagram))
                {
                    resultVm2 = ServiceLocator.Current.GetInstance<IPilePreliminaryDesignResultViewModel>();
                    resultVm2.SetDatas(currentFile);
                    resultVm2.DisconnectMessaging();
                    resultVm2.Update();
                    resultVm2.ReloadResultsSync();

                    // The header for line i has already been added when this check runs.
                    if (i >= resultVm2.SynthesisTable.Count)
                    {
                        break;
                    }
                    resultVm2.SelectedResultLine = resultVm2.SynthesisTable[i];
                    resultVm2.Refresh();

                    // The second view model takes the second situation, index 1, of each list that
                    // has several. The first view model is moved to index 0 only where several
                    // situations exist.
                    if (resultVm2.SeveralUlsSituation)
                    {
                        resultVm2.SelectedUlsSituation = resultVm2.UlsSituationList[1];
                    }

                    if (resultVm2.SeveralSlsSituation)
                    {
                        resultVm2.SelectedSlsSituation = resultVm2.SlsSituationList[1];
                    }

                    if (resultVm.SeveralUlsSituation)
                    {
                        resultVm.SelectedUlsSituation = resultVm.UlsSituationList[0];
                    }

                    if (resultVm.SeveralSlsSituation)
                    {
                        resultVm.SelectedSlsSituation = resultVm.SlsSituationList[0];
                    }
                }

                // First pair: slot 1 holds the ULS diagram when shown, else the SLS one; slot 2
                // holds the second ULS situation, or the SLS diagram when both kinds are shown
                // with one situation each. Example: ULS and SLS shown, one situation each, gives
                // the single pair ULS | SLS.
                _dispatcher.Invoke(() =>
                {
                    var dualSection = new DualGraphSection();
                    if (resultVm.ShowUlsInteractionDiagram)
                    {
                        PreparePreliminaryDesignResultInteractionDiagrams(
                            dualSection, 1, resultVm.UlsInteractionDiagram, LocalizationProvider.Get("UlsInteractionDiagram"), resultVm.SelectedUlsSituationName);
                    }
                    else
                    {
                        PreparePreliminaryDesignResultInteractionDiagrams(
                            dualSection, 1, resultVm.SlsInteractionDiagram, LocalizationProvider.Get("SlsInteractionDiagram"), resultVm.SelectedSlsSituationName);
                    }
                    if (resultVm.SeveralUlsSituation)
                    {
                        // resultVm2 is set whenever SeveralUlsSituation holds (condition above).
                        PreparePreliminaryDesignResultInteractionDiagrams(
                            dualSection, 2, resultVm2.UlsInteractionDiagram, "", resultVm2.SelectedUlsSituationName);
                    }
                    else if(resultVm.ShowUlsInteractionDiagram && resultVm.ShowSlsInteractionDiagram && !resultVm.SeveralSlsSituation)
                    {
                        PreparePreliminaryDesignResultInteractionDiagrams(
                            dualSection, 2, resultVm.SlsInteractionDiagram, LocalizationProvider.Get("SlsInteractionDiagram"), resultVm.SelectedSlsSituationName);
                    }
                    _flowToPrint.FlowDoc.Blocks.AddRange(dualSection.FlowDoc.Blocks.ToList());
                    
                    // A second pair carries SLS when it did not fit in the first. Example: ULS
                    // shown with one situation and SLS with two gives ULS | empty, then SLS
                    // situation 0 | SLS situation 1; ULS shown with two situations and one SLS
                    // gives ULS 0 | ULS 1, then SLS alone in slot 1.
                    if ((resultVm.ShowUlsInteractionDiagram && resultVm.SeveralSlsSituation) || (resultVm.SeveralUlsSituation && resultVm.ShowSlsInteractionDiagram))
                    {
                        var secondDualSection = new DualGraphSection();
                        PreparePreliminaryDesignResultInteractionDiagrams(
                            secondDualSection, 1, resultVm.SlsInteractionDiagram, LocalizationProvider.Get("SlsInteractionDiagram"), resultVm.SelectedSlsSituationName);
                        if (resultVm.SeveralSlsSituation)
                        {
                            PreparePreliminaryDesignResultInteractionDiagrams(
                                secondDualSection, 2, resultVm2.SlsInteractionDiagram, "", resultVm2.SelectedSlsSituationName);
                        }

                        _flowToPrint.FlowDoc.Blocks.AddRange(secondDualSection.FlowDoc.Blocks.ToList());
                    }
                });

            }
            // Counted once for all lines of this part, whatever their number.
            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// plotNumber 1 fills Title1, SubTitle1 and Chart1; any other value fills the second slot.
        /// Callers pass an empty title for the second plot of a kind, so it shows only its
        /// situation name beside the titled first plot.
        /// </summary>
        private void PreparePreliminaryDesignResultInteractionDiagrams(DualGraphSection resultSection, int plotNumber,
            IGraphWithTableViewModel graphVm, string title, string subTitle)
        {
            if (plotNumber == 1)
            {
                resultSection.Title1.Text = title;
                resultSection.SubTitle1.Text = subTitle;
                PrintUtils.RenderGraph(resultSection.ParentGrid, resultSection.Chart1, graphVm.OxyModel);
            }
            else
            {
                resultSection.Title2.Text = title;
                resultSection.SubTitle2.Text = subTitle;
                PrintUtils.RenderGraph(resultSection.ParentGrid, resultSection.Chart2, graphVm.OxyModel);
            }
        }

        #endregion

        #region Interaction diagram generator

        private void PrintInteractionDiagramGenerator(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            // The generator tab is loaded with the same sequence as the pile tab: disconnect, set
            // data, update, refresh, reload synchronously.
            var vm = ServiceLocator.Current.GetInstance<IInteractionDiagramGeneratorPreliminaryDesignTabViewModel>();

            vm.DisconnectMessaging();
            vm.SetDatas(currentFile);

            vm.Update();
            vm.Refresh();

            vm.ReloadResultsSync();

            _dispatcher.Invoke(() =>
            {
                var title = new TitleSection();
                title.Title.Text = LocalizationProvider.Get("InteractionDiagramGenerator");

                _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
            });

            PrintInteractionDiagramGeneratorSearchParameters(vm, itemsToPrint, ref printedItems);

            // The Results heading is added before the null check, so when there are no results
            // that heading ends the generator part.
            _dispatcher.Invoke(() =>
            {
                var title = new TitleSection();
                title.Title.Text = LocalizationProvider.Get("Results");

                _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
            });

            // A null Results object and a null Results list both stop here, before any torsor or
            // diagram step is counted.
            if (vm.Results?.Results == null)
            {
                return;
            }

            // ULS torsors, then SLS torsors, then the diagrams per line, each torsor table counted
            // as one step.
            PrintInteractionDiagramGeneratorResultsTorsors(currentFile, vm.Results, EnumSlsUls.Uls, LocalizationProvider.Get("UlsTorsors"), itemsToPrint, ref printedItems);

            PrintInteractionDiagramGeneratorResultsTorsors(currentFile, vm.Results, EnumSlsUls.Sls, LocalizationProvider.Get("SlsTorsors"), itemsToPrint, ref printedItems);

            PrintInteractionDiagramGeneratorResults(currentFile, vm.Results, itemsToPrint, ref printedItems);
        }

        private void PrintInteractionDiagramGeneratorSearchParameters(IInteractionDiagramGeneratorPreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            _dispatcher.Invoke(() =>
            {
                var searchParametersSection = new InteractionDiagramSearchParametersSection();
                searchParametersSection.DocSection.DataContext = vm.SearchParameters;
                _flowToPrint.FlowDoc.Blocks.AddRange(searchParametersSection.FlowDoc.Blocks.ToList());
            });

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        private void PrintInteractionDiagramGeneratorResultsTorsors(IScageFile currentFile, IInteractionDiagramGeneratorPreliminaryDesignResultViewModel vm, EnumSlsUls slsUls, string title,int itemsToPrint, ref int printedItems)
        {
            // The EnumSlsUls value picks which torsors the table lists; the title comes from the
            // caller, so one method serves both tables.
            var tableDataTorsorsUls = InteractionDiagramGeneratorRenderer.GetResultTorsorTabledata(vm, slsUls, currentFile.ProjectInfos);
            _dispatcher.Invoke(() =>
            {
                foreach (var component in DocumentRenderer.Render(tableDataTorsorsUls, 13, 80))
                {
                    var torsorsSection = new TablePrintSection();
                    var torsorVm = new TablePrintSectionVm
                    {
                        Title = title
                    };

                    torsorsSection.DocSection.DataContext = torsorVm;
                    torsorVm.RaiseAll();

                    torsorsSection.InnerStack.Children.Add(component);
                    _flowToPrint.FlowDoc.Blocks.AddRange(torsorsSection.FlowDoc.Blocks.ToList());
                }
            });

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        private void PrintInteractionDiagramGeneratorResults(IScageFile currentFile, IInteractionDiagramGeneratorPreliminaryDesignResultViewModel vm,
            int itemsToPrint, ref int printedItems)
        {
            // Every line gets two fresh view models, each checked against its own result count, so
            // the loop ends at the shortest of the three lists.
            for (var i = 0; i < vm.Results.Count; i++)
            {
                var resultVm =
                    ServiceLocator
                        .Current
                        .GetInstance<IInteractionDiagramGeneratorPreliminaryDesignResultViewModel>();

                resultVm.SetDatas(currentFile);
                resultVm.DisconnectMessaging();
                resultVm.Update();
                resultVm.ReloadResultsSync();

                if (i >= resultVm.Results.Count)
                {
                    break;
                }

                resultVm.SelectedResultLine = resultVm.Results[i];
                // Each line is drawn for two situations. The first view model takes index 0 and
                // the second takes index 1, of each list that holds them; with a single situation,
                // the second view model shows that one too.
                if (resultVm.ShowUlsInteractionDiagram)
                {
                    resultVm.SelectedUlsSituation = resultVm.UlsSituationList[0];
                }

                if (resultVm.ShowSlsInteractionDiagram)
                {
                    resultVm.SelectedSlsSituation = resultVm.SlsSituationList[0];
                }
                // Refresh runs only after the line and the situations are chosen, so the diagrams
                // reflect both selections.
                resultVm.Refresh();

                var resultVm2 =
                    ServiceLocator
                        .Current
                        .GetInstance<IInteractionDiagramGeneratorPreliminaryDesignResultViewModel>();

                resultVm2.SetDatas(currentFile);
                resultVm2.DisconnectMessaging();
                resultVm2.Update();
                resultVm2.ReloadResultsSync();

                // When this breaks, nothing for line i has been added to the document yet.
                if (i >= resultVm2.Results.Count)
                {
                    break;
                }

                resultVm2.SelectedResultLine = resultVm2.Results[i];
                if (resultVm2.SeveralUlsSituation)
                {
                    resultVm2.SelectedUlsSituation = resultVm2.UlsSituationList[1];
                }

                if (resultVm2.SeveralSlsSituation)
                {
                    resultVm2.SelectedSlsSituation = resultVm2.SlsSituationList[1];
                }
                resultVm2.Refresh();

                _dispatcher.Invoke(() =>
                {
                    var title = new TitleSection();
                    // Example: with Diameter 0.6 and LengthUnit "m", the heading reads the
                    // localized text for the Diameter key followed by " : 0.6 m".
                    title.Title.Text = LocalizationProvider.Get("Diameter") + " : " + resultVm.SelectedResultLine.Diameter + " " + resultVm.LengthUnit;
                    _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                    _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
                });

                _dispatcher.Invoke(() =>
                {
                    // Four graphs follow: ULS for the first view model, ULS for the second, SLS
                    // for the first, SLS for the second. The second of each pair has no title,
                    // only its situation name, and all four are added whatever the Show flags
                    // hold.
                    var ulsDiagSection = new GraphSection();
                    ulsDiagSection.Title.Text = LocalizationProvider.Get("UlsInteractionDiagram");
                    ulsDiagSection.SubTitle.Text = resultVm.SelectedUlsSituationName;
                    PrintUtils.RenderGraph(ulsDiagSection.ParentGrid, ulsDiagSection.Chart, resultVm.UlsInteractionDiagram.OxyModel);
                    _flowToPrint.FlowDoc.Blocks.AddRange(ulsDiagSection.FlowDoc.Blocks.ToList());

                    var ulsDiagSection2 = new GraphSection();
                    ulsDiagSection2.SubTitle.Text = resultVm2.SelectedUlsSituationName;
                    PrintUtils.RenderGraph(ulsDiagSection2.ParentGrid, ulsDiagSection2.Chart, resultVm2.UlsInteractionDiagram.OxyModel);
                    _flowToPrint.FlowDoc.Blocks.AddRange(ulsDiagSection2.FlowDoc.Blocks.ToList());

                    var slsDiagSection = new GraphSection();
                    slsDiagSection.Title.Text = LocalizationProvider.Get("SlsInteractionDiagram");
                    slsDiagSection.SubTitle.Text = resultVm.SelectedSlsSituationName;
                    PrintUtils.RenderGraph(slsDiagSection.ParentGrid, slsDiagSection.Chart, resultVm.SlsInteractionDiagram.OxyModel);
                    _flowToPrint.FlowDoc.Blocks.AddRange(slsDiagSection.FlowDoc.Blocks.ToList());

                    var slsDiagSection2 = new GraphSection();
                    slsDiagSection2.SubTitle.Text = resultVm2.SelectedSlsSituationName;
                    PrintUtils.RenderGraph(slsDiagSection2.ParentGrid, slsDiagSection2.Chart, resultVm2.SlsInteractionDiagram.OxyModel);
                    _flowToPrint.FlowDoc.Blocks.AddRange(slsDiagSection2.FlowDoc.Blocks.ToList());
                });
                // Unlike the pile path, one step is counted per diameter line here.
                printedItems++;
                _synchronize(itemsToPrint, printedItems);

            }
        }
        #endregion
    }
}

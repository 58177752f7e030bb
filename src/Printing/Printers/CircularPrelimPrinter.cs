/*
 * Builds the printed report of a circular preliminary design case by appending blocks to a shared
 * WPF flow document for two optional parts: a pile preliminary design and an interaction diagram
 * generator. Calculate, LoadResults, CountItemsToPrint and PrintSpecificData override CasePrinter
 * members; the last of these writes the two parts in that order. Each part resolves view models
 * from the service locator, loads them synchronously with messaging disconnected, then creates and
 * fills document sections inside callbacks passed to DispatcherHelper.SafeInvoke with the shared
 * dispatcher. After each printed step, printedItems is incremented by reference and the total and
 * current count are passed to _synchronize to report progress.
 */
using CommonServiceLocator;
using Scage.Printing.Sections;
using Scage.Printing.Sections.Case.Circular;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Threading;
using SolnerexLibrary.Localisation;
using SolnerexLibrary.ViewModels;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using ViewModels.ViewModel.Print;
using Providers.Files.Results;
using Providers.Calculation;
using SolnerexLibrary.Threading;
using System.Windows.Controls;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;
using Section = System.Windows.Documents.Section;

namespace Scage.Printing.Printers
{
    public class CircularPrelimPrinter : CasePrinter
    {
        /// <summary>
        /// Keeps no state of its own; the _flowToPrint document, _synchronize progress callback and
        /// _dispatcher used below are the base members built from these arguments.
        /// </summary>
        public CircularPrelimPrinter(IPrintWizardViewModel printWizard, IPrintCaseViewModel scagePrintCase, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
          : base(printWizard, scagePrintCase, flowToPrint, synchronize, dispatcher)
        {
        }

        /// <summary>
        /// The pile part is written before the interaction diagram generator part, and each runs
        /// only when its print flag is set; printedItems is passed by reference so both parts add
        /// to one running progress count.
        /// </summary>
        protected override void PrintSpecificData(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            if (PrintCase.PilePreliminaryDesign)
                PrintPilePreliminaryDesign(currentFile, itemsToPrint, ref printedItems);
            if (PrintCase.InteractionDiagramGenerator)
                PrintInteractionDiagramGenerator(currentFile, itemsToPrint, ref printedItems);
        }

        protected override void Calculate(IScageFile currentFile)
        {
            // Wait blocks the printing thread until the calculation task has finished; a fault
            // inside the task comes back from Wait wrapped in an AggregateException.
            var calcService = ServiceLocator.Current.GetInstance<IScageCalculationProvider>();
            Task task = calcService.Calculate(false, currentFile);
            task.Wait();
        }

        /// <summary>
        /// Returns true only when both result sets are found. If the pile results load but the
        /// interaction diagram results do not, the pile results are already stored on the project
        /// when false is returned.
        /// </summary>
        protected override bool LoadResults(IScageFile currentFile)
        {
            var scageCase = currentFile.ProjectCaseManager.CurrentCase;
            var filePath = currentFile.ProjectInfos.ProjectFilePath;

            // Results are read per project file path and case id, so each case of a file loads its
            // own stored results.
            ScageFileResultProvider<IModule1CircularPreliminaryDesignResults> resultProvider = new CircularPrelimDesignFileResultProvider(filePath, scageCase.Id);
            var results = resultProvider.GetResults();
            if (results != null)
            {
                scageCase.ScageProject.CircularPreliminaryDesign.PilePreliminaryDesignResults = results;
                ScageFileResultProvider<IModule1CircularInteractionDiagramResults> resultProviderGenerator = new CircularInteractionDiagramFileResultProvider(filePath, scageCase.Id);
                var resultsGenerator = resultProviderGenerator.GetResults();
                if (resultsGenerator != null)
                {
                    scageCase.ScageProject.CircularPreliminaryDesign.InteractionDiagramGeneratorPreliminaryDesignResults = resultsGenerator;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each flag adds its number of progress steps; for example GeneralData plus
        /// PilePreliminaryDesign gives 1 + 4 = 5. The four pile steps match the four progress
        /// updates made when synthesis results exist, and the four generator steps match its search
        /// parameters, ULS torsors, SLS torsors and diagrams updates.
        /// </summary>
        public override int CountItemsToPrint()
        {
            int count = 0;

            //case data
            if (this.PrintCase.GeneralData)
                count++;

            if (this.PrintCase.BehavioralLaw)
                count++;

            if (this.PrintCase.PartialFactors)
                count++;

            //pile preliminary design
            if (PrintCase.PilePreliminaryDesign)
            {
                //Search params, torsors, table and diagrams
                count += 4;
            }

            //interaction diagram generator
            if (PrintCase.InteractionDiagramGenerator)
            {
                //Search params, uls torsors, sls torsors and diagrams
                count += 4;
            }

            return count;
        }

        /// <summary>
        /// The view model is loaded in a fixed order (disconnect messaging, set data, update,
        /// refresh, reload results synchronously) so that its search parameters, torsors and
        /// results are complete before any section reads them.
        /// </summary>
        private void PrintPilePreliminaryDesign(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var vm = ServiceLocator.Current.GetInstance<IPilePreliminaryDesignTabViewModel>();

            //We don't want to generate almost 10.000 messages...
            vm.DisconnectMessaging();

            vm.SetDatas(currentFile);
            vm.Update();
            vm.Refresh();

            vm.ReloadResultsSync();
            // The empty Section with BreakPageBefore starts a new page, and the title blocks
            // follow it. ToList takes a snapshot first because moving a block into this document
            // takes it out of the section's own collection, which would otherwise change while it
            // is being enumerated.
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var section = new TitleSection();
                section.Title.Text = LocalizationProvider.Get("PilePreliminaryDesign");
                this._flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });

            PrintPreliminaryDesignSearchParameters(vm, itemsToPrint, ref printedItems);
            PrintPreliminaryDesignTorsors(currentFile, vm, itemsToPrint, ref printedItems);

            //results are available
            if (vm.Results.SynthesisTable != null)
            {
                PrintPreliminaryDesignResults(currentFile, vm, itemsToPrint, ref printedItems);
            }
        }

        private void PrintPreliminaryDesignSearchParameters(IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            {
                // The section's bindings read the search parameters through its DataContext, so
                // the data must already be loaded when this runs.
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var section = new PilePreliminaryDesignResearchParametersSection();
                    section.DocSection.DataContext = vm.SearchParameters;
                    this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                });
            }
            printedItems += 1;
            this._synchronize(itemsToPrint, printedItems);
        }

        private void PrintPreliminaryDesignTorsors(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            // The table data is built outside the dispatcher callback, and only the rendering into
            // pages and the section creation happen inside it.
            var tableDataTorsors = PilePreliminaryDesignRenderer.GetTorsorListTableData(vm, currentFile.ProjectInfos);
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // Each page returned by the renderer is placed in its own table section carrying
                // the same title, so a long torsor list repeats its heading on every page.
                var pages = DocumentRenderer.Render(tableDataTorsors, 13, 80);
                foreach (var page in pages)
                {
                    var section = new TablePrintSection();
                    var vmSection = new TablePrintSectionVm { Title = LocalizationProvider.Get("TorsorsToEvaluateByPile") };
                    section.DocSection.DataContext = vmSection;
                    vmSection.RaiseAll();
                    section.InnerStack.Children.Add(page);

                    this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                }
            });
            printedItems += 1;
            this._synchronize(itemsToPrint, printedItems);
        }

        private void PrintPreliminaryDesignResults(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            // The results heading starts on a new page and is followed by the synthesis table and
            // then by the interaction diagrams of every synthesis line.
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var section = new TitleSection();
                section.Title.Text = LocalizationProvider.Get("Results");
                this._flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });
            PrintPreliminaryDesignResultSynthesis(currentFile, vm, itemsToPrint, ref printedItems);
            PrintPreliminaryDesignResultInteractionDiagrams(currentFile, vm, itemsToPrint, ref printedItems);
        }

        private void PrintPreliminaryDesignResultSynthesis(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            // Same paging as the torsor table, but built from the view model's results, titled by
            // pile.
            var tableDataTableSynthesis = PilePreliminaryDesignRenderer.GetTableSynthesisTableData(vm.Results, currentFile.ProjectInfos);
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var pages = DocumentRenderer.Render(tableDataTableSynthesis, 13, 80);
                foreach (var page in pages)
                {
                    var section = new TablePrintSection();
                    var vmSection = new TablePrintSectionVm { Title = LocalizationProvider.Get("ResultsByPiles") };
                    section.DocSection.DataContext = vmSection;
                    vmSection.RaiseAll();
                    section.InnerStack.Children.Add(page);

                    this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                }
            });

            printedItems += 1;
            this._synchronize(itemsToPrint, printedItems);
        }

        private void PrintPreliminaryDesignResultInteractionDiagrams(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm,
            int itemsToPrint, ref int printedItems)
        {
            // Each synthesis line gets a fresh result view model, loaded the same way as the tab
            // view model, with the line at the same index selected. The whole loop counts as a
            // single progress step.
            for (int iResult = 0; iResult < vm.Results.SynthesisTable.Count; iResult++)
            {
                var resultVm = ServiceLocator.Current.GetInstance<IPilePreliminaryDesignResultViewModel>();
                resultVm.SetDatas(currentFile);
                resultVm.DisconnectMessaging();
                resultVm.Update();
                resultVm.ReloadResultsSync();
                // The loop bound comes from the tab view model while the index is read from the
                // freshly reloaded table, so this stops the loop if the reloaded table is shorter.
                if (iResult >= resultVm.SynthesisTable.Count)
                    break;

                // The line is selected before Refresh so the diagrams and situation lists follow
                // the chosen line.
                resultVm.SelectedResultLine = resultVm.SynthesisTable[iResult];
                resultVm.Refresh();

                // Every synthesis line starts on a new page with a header section bound to its
                // result view model.
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var section = new PilePreliminaryDesignInteractionDiagramHeaderSection();
                    section.DocSection.DataContext = resultVm;

                    this._flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                    this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                });

                //On prend les seconds torseurs chacun de son côté
                IPilePreliminaryDesignResultViewModel? resultVm2 = null;
                // A second view model is built when ULS has two situations, or SLS has two and the
                // ULS diagram is also shown; it holds the second situation of each list that has
                // one, so both can be printed side by side with the first.
                if (resultVm.SeveralUlsSituation
                    || resultVm.SeveralSlsSituation && resultVm.ShowUlsInteractionDiagram)
                {
                    // This second view model is loaded and set to the same line exactly as the
                    // first one.
                    resultVm2 = ServiceLocator.Current.GetInstance<IPilePreliminaryDesignResultViewModel>();
                    resultVm2.SetDatas(currentFile);
                    resultVm2.DisconnectMessaging();
                    resultVm2.Update();
                    resultVm2.ReloadResultsSync();
                    // Breaking here leaves the header already added for this line without its
                    // diagrams, and ends the loop.
                    if (iResult >= resultVm2.SynthesisTable.Count)
                        break;

                    resultVm2.SelectedResultLine = resultVm2.SynthesisTable[iResult];
                    resultVm2.Refresh();


                    //when we have 2 situation to display, we takes the second torsor of both

                    if (resultVm2.SeveralUlsSituation)
                        resultVm2.SelectedUlsSituation = resultVm2.UlsSituationList[1];
                    // With several situations, index 1 is read from each list that has them, while
                    // the first view model is set to index 0 below, giving the pair situations 0
                    // and 1.
                    if (resultVm2.SeveralSlsSituation)
                        resultVm2.SelectedSlsSituation = resultVm2.SlsSituationList[1];

                    if (resultVm.SeveralUlsSituation)
                    {
                        resultVm.SelectedUlsSituation = resultVm.UlsSituationList[0];
                    }
                    if (resultVm.SeveralSlsSituation)
                    {
                        resultVm.SelectedSlsSituation = resultVm.SlsSituationList[0];
                    }
                }

                // Slot layout, traced: ULS and SLS shown with one situation each gives ULS in slot
                // 1 and SLS in slot 2 and no second section; two ULS situations give ULS situation
                // 0 and 1 side by side, then SLS in a second section; ULS shown with two SLS
                // situations leaves slot 2 of the first section empty and puts SLS situations 0
                // and 1 in the second.
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var section = new DualGraphSection();
                    if (resultVm.ShowUlsInteractionDiagram)
                    {
                        // Slot 1 holds the ULS diagram when it is shown, otherwise the SLS diagram
                        // of the first situation.
                        PreparePreliminaryDesignResultInteractionDiagrams(section, 1, resultVm.UlsInteractionDiagram, LocalizationProvider.Get("UlsInteractionDiagram"),
                            resultVm.SelectedUlsSituationName);
                    }
                    else
                    {
                        PreparePreliminaryDesignResultInteractionDiagrams(section, 1, resultVm.SlsInteractionDiagram, LocalizationProvider.Get("SlsInteractionDiagram"),
                            resultVm.SelectedSlsSituationName);
                    }
                    if (resultVm.SeveralUlsSituation)
                    {
                        // The second slot shows the second ULS situation from resultVm2, which
                        // exists here because SeveralUlsSituation alone created it.
                        PreparePreliminaryDesignResultInteractionDiagrams(section, 2, resultVm2!.UlsInteractionDiagram, "", resultVm2.SelectedUlsSituationName!);
                    }
                    else if (resultVm.ShowUlsInteractionDiagram && resultVm.ShowSlsInteractionDiagram && !resultVm.SeveralSlsSituation)
                    {
                        // Slot 2 takes the SLS diagram only when both diagrams are shown and SLS
                        // has a single situation; with two SLS situations the SLS diagrams go to
                        // the second section instead.
                        PreparePreliminaryDesignResultInteractionDiagrams(section, 2, resultVm.SlsInteractionDiagram, LocalizationProvider.Get("SlsInteractionDiagram"),
                            resultVm.SelectedSlsSituationName);
                    }

                    this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());

                    //We show lis case in case of both uls and a 3d situation
                    //Else, this is the same graph, not necesssary to reprint it
                    if (resultVm.ShowUlsInteractionDiagram && resultVm.SeveralSlsSituation
                        || resultVm.SeveralUlsSituation && resultVm.ShowSlsInteractionDiagram)
                    {
                        // The second section repeats the slot pattern for SLS: the selected SLS
                        // situation of the first view model in slot 1, and the second SLS
                        // situation from resultVm2 in slot 2 when there are two.
                        var section2 = new DualGraphSection();

                        PreparePreliminaryDesignResultInteractionDiagrams(section2, 1, resultVm.SlsInteractionDiagram, LocalizationProvider.Get("SlsInteractionDiagram"),
                            resultVm.SelectedSlsSituationName);
                        if (resultVm.SeveralSlsSituation)
                        {
                            PreparePreliminaryDesignResultInteractionDiagrams(section2, 2, resultVm2!.SlsInteractionDiagram, "", resultVm2.SelectedSlsSituationName!);
                        }

                        this._flowToPrint.FlowDoc.Blocks.AddRange(section2.FlowDoc.Blocks.ToList());
                    }
                });
            }
            // Progress advances once for all diagram pages, matching the single diagrams step
            // counted in CountItemsToPrint.
            printedItems += 1;
            this._synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// A plotNumber of 1 fills the first titles and chart of the dual section; any other value
        /// fills the second ones. Each chart is rendered from the graph view model's OxyModel into
        /// the section's parent grid.
        /// </summary>
        private void PreparePreliminaryDesignResultInteractionDiagrams(DualGraphSection resultSection, int plotNumber,
            SolnerexLibrary.GraphWithTable.ViewModel.IGraphWithTableViewModel graphVm, string title, string subTitle)
        {
            if (plotNumber == 1)
            {
                resultSection.Title1.Text = title;
                resultSection.SubTitle1.Text = subTitle;
                PrintUtils.RenderGraphSafe(resultSection.ParentGrid, resultSection.Chart1, graphVm.OxyModel);
            }
            else
            {
                resultSection.Title2.Text = title;
                resultSection.SubTitle2.Text = subTitle;
                PrintUtils.RenderGraphSafe(resultSection.ParentGrid, resultSection.Chart2, graphVm.OxyModel);
            }
        }

        /// <summary>
        /// Loads the generator tab view model in the same order as the pile part, then writes its
        /// title, search parameters and a results heading, each starting with a page break where
        /// shown.
        /// </summary>
        private void PrintInteractionDiagramGenerator(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var vm = ServiceLocator.Current.GetInstance<IInteractionDiagramGeneratorPreliminaryDesignTabViewModel>();

            //We don't want to generate almost 10.000 messages...
            vm.DisconnectMessaging();

            vm.SetDatas(currentFile);
            vm.Update();
            vm.Refresh();

            vm.ReloadResultsSync();
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var section = new TitleSection();
                section.Title.Text = LocalizationProvider.Get("InteractionDiagramGenerator");
                this._flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });

            // The search parameters and the results heading are written even when no results
            // exist, so the early return below leaves the heading with nothing under it.
            PrintInteractionDiagramGeneratorSearchParameters(vm, itemsToPrint, ref printedItems);

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var section = new TitleSection();
                section.Title.Text = LocalizationProvider.Get("Results");
                this._flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });

            // no results available
            if (vm.Results?.Results == null)
                return;

            //Uls
            PrintInteractionDiagramGeneratorResultsTorsors(currentFile, vm.Results, EnumSlsUls.Uls, LocalizationProvider.Get("UlsTorsors"), itemsToPrint, ref printedItems);

            //Sls
            PrintInteractionDiagramGeneratorResultsTorsors(currentFile, vm.Results, EnumSlsUls.Sls, LocalizationProvider.Get("SlsTorsors"), itemsToPrint, ref printedItems);

            // The diagram pages come after both torsor tables, as their final progress step.
            PrintInteractionDiagramGeneratorResults(currentFile, vm.Results, itemsToPrint, ref printedItems);
        }

        private void PrintInteractionDiagramGeneratorSearchParameters(IInteractionDiagramGeneratorPreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
           {
               var section = new InteractionDiagramSearchParametersSection();
               section.DocSection.DataContext = vm.SearchParameters;
               this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
           });
            printedItems += 1;
            this._synchronize(itemsToPrint, printedItems);
        }

        private void PrintInteractionDiagramGeneratorResultsTorsors(IScageFile currentFile, IInteractionDiagramGeneratorPreliminaryDesignResultViewModel vm,
            EnumSlsUls slsUls, string title, int itemsToPrint, ref int printedItems)
        {
            // The slsUls value chooses which torsors fill the table; the title passed in is
            // repeated on every page the renderer produces.
            var tableDataTorsorsUls = InteractionDiagramGeneratorRenderer.GetResultTorsorTabledata(vm, slsUls, currentFile.ProjectInfos);
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var pages = DocumentRenderer.Render(tableDataTorsorsUls, 13, 80);
                foreach (var page in pages)
                {
                    var section = new TablePrintSection();
                    var vmSection = new TablePrintSectionVm { Title = title };
                    section.DocSection.DataContext = vmSection;
                    vmSection.RaiseAll();
                    section.InnerStack.Children.Add(page);
                    this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                }
            });
            printedItems += 1;
            this._synchronize(itemsToPrint, printedItems);
        }

        private void PrintInteractionDiagramGeneratorResults(IScageFile currentFile,
            IInteractionDiagramGeneratorPreliminaryDesignResultViewModel vm, int itemsToPrint, ref int printedItems)
        {
            // For each result line two fresh view models are loaded and set to the same line: the
            // first shows situation 0 of each shown list, the second situation 1 where a list has
            // several. The whole loop is one progress step.
            for (int iResult = 0; iResult < vm.Results.Count; iResult++)
            {
                var resultVm = ServiceLocator.Current.GetInstance<IInteractionDiagramGeneratorPreliminaryDesignResultViewModel>();
                resultVm.SetDatas(currentFile);
                resultVm.DisconnectMessaging();
                resultVm.Update();
                resultVm.ReloadResultsSync();
                // Same guard as in the pile diagrams: the index is checked against the reloaded
                // list, and the loop stops if it is shorter.
                if (iResult >= resultVm.Results.Count)
                    break;

                resultVm.SelectedResultLine = resultVm.Results[iResult];

                // Index 0 and index 1 are read only from the situation lists that hold them; with a
                // single situation, the second view model shows that one too.
                if (resultVm.ShowUlsInteractionDiagram)
                    resultVm.SelectedUlsSituation = resultVm.UlsSituationList[0];
                if (resultVm.ShowSlsInteractionDiagram)
                    resultVm.SelectedSlsSituation = resultVm.SlsSituationList[0];
                // Refresh follows the line and situation selections so the diagrams reflect them.
                resultVm.Refresh();

                //On prend les seconds torseurs chacun de son côté
                var resultVm2 = ServiceLocator.Current.GetInstance<IInteractionDiagramGeneratorPreliminaryDesignResultViewModel>();
                resultVm2.SetDatas(currentFile);
                resultVm2.DisconnectMessaging();
                resultVm2.Update();
                resultVm2.ReloadResultsSync();
                // A break at this point leaves this line without its title or diagrams, as neither
                // has been added yet.
                if (iResult >= resultVm2.Results.Count)
                    break;

                resultVm2.SelectedResultLine = resultVm2.Results[iResult];
                if (resultVm2.SeveralUlsSituation)
                    resultVm2.SelectedUlsSituation = resultVm2.UlsSituationList[1];
                if (resultVm2.SeveralSlsSituation)
                    resultVm2.SelectedSlsSituation = resultVm2.SlsSituationList[1];
                // Refresh runs after the second view model's situation choices, which differ from
                // the first's only when a list holds several situations.
                resultVm2.Refresh();

                //Title with diameter.
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var section = new TitleSection();
                    // The heading joins the localized "Diameter" label, the selected line's
                    // diameter and the view model's length unit, for example label, " : ", 0.8, "
                    // ", unit.
                    section.Title.Text = LocalizationProvider.Get("Diameter") + " : " + resultVm.SelectedResultLine.Diameter + " " + resultVm.LengthUnit;

                    this._flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                    this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                });

                // Four graph sections are always added per line, in the order ULS first, ULS
                // second, SLS first, SLS second; only the first of each pair gets a title, and the
                // second of each pair carries its situation name as subtitle.
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var section = new GraphSection();
                    section.Title.Text = LocalizationProvider.Get("UlsInteractionDiagram");
                    section.SubTitle.Text = resultVm.SelectedUlsSituationName;
                    PrintUtils.RenderGraphSafe(section.ParentGrid, section.Chart, resultVm.UlsInteractionDiagram.OxyModel);

                    this._flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());

                    var section2 = new GraphSection();
                    section2.SubTitle.Text = resultVm2.SelectedUlsSituationName;
                    PrintUtils.RenderGraphSafe(section2.ParentGrid, section2.Chart, resultVm2.UlsInteractionDiagram.OxyModel);

                    this._flowToPrint.FlowDoc.Blocks.AddRange(section2.FlowDoc.Blocks.ToList());

                    var section3 = new GraphSection();
                    section3.Title.Text = LocalizationProvider.Get("SlsInteractionDiagram");
                    section3.SubTitle.Text = resultVm.SelectedSlsSituationName;
                    PrintUtils.RenderGraphSafe(section3.ParentGrid, section3.Chart, resultVm.SlsInteractionDiagram.OxyModel);

                    this._flowToPrint.FlowDoc.Blocks.AddRange(section3.FlowDoc.Blocks.ToList());

                    var section4 = new GraphSection();
                    section4.SubTitle.Text = resultVm2.SelectedSlsSituationName;
                    PrintUtils.RenderGraphSafe(section4.ParentGrid, section4.Chart, resultVm2.SlsInteractionDiagram.OxyModel);

                    this._flowToPrint.FlowDoc.Blocks.AddRange(section4.FlowDoc.Blocks.ToList());
                });
            }

            // A single progress step covers every diameter's diagrams, matching the one diagrams
            // step counted in CountItemsToPrint.
            printedItems += 1;
            this._synchronize(itemsToPrint, printedItems);
        }
    }
}

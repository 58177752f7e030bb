/*
 * Builds the printed report for a circular-cage case by adding WPF flow-document sections to the
 * shared print document held by the CasePrinter base. PrintSpecificData fixes the order of the
 * report. The envelope list and the phase design for each envelope come first. Composition,
 * elevation, available-section graphs and the ULS/SLS results for each envelope follow, but only
 * when the cage passes validation. Each print helper sets up view models taken from the service
 * locator, creates its sections inside a dispatcher call, and moves their blocks into
 * _flowToPrint. It then increments the shared printed-item counter and reports progress through
 * _synchronize against the total from CountItemsToPrint. The per-envelope steps rely on
 * Phasage.SelectedEnvelope being set before each call, because PrintPhaseDesign reads the envelope
 * from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using CommonServiceLocator;
using Providers.Calculation;
using Providers.Files.Results;
using Providers.Validation.ModelValidation.CircularCage;

using Scage.Printing.Sections;
using Scage.Printing.Sections.Case.Circular;
using Scage.Printing.Sections.Case.Rectangular;

using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;

using SolnerexLibrary.GraphWithTable.ViewModel;
using SolnerexLibrary.Localisation;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;
using SolnerexLibrary.Threading;

using SolnerexLibrary.ViewModels;

using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.CircularSteelSections;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Print;

namespace Scage.Printing.Printers
{
    /// <summary>
    /// Prints the circular-cage parts of a case. It also supplies calculation, result loading and
    /// item counting by overriding CasePrinter members.
    /// </summary>
    public class CircularPrinter : CasePrinter
    {
        /// <summary>
        /// Every argument goes straight to CasePrinter. The _flowToPrint, _synchronize and
        /// _dispatcher members used below are inherited from it.
        /// </summary>
        public CircularPrinter(IPrintWizardViewModel printWizard, IPrintCaseViewModel scagePrintCase, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
            : base(printWizard, scagePrintCase, flowToPrint, synchronize, dispatcher) { }

        /// <summary>
        /// Adds each selected part in a fixed order. printedItems is passed by reference so each
        /// helper called here can advance the same counter that drives progress reporting.
        /// </summary>
        protected override void PrintSpecificData(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            // The project comes through the current case, so the printed data is whichever case
            // ProjectCaseManager has selected at call time.
            var currentProject = currentFile.ProjectCaseManager.CurrentCase.ScageProject;
            var phasage = currentProject.Phasage;

            if (PrintCase.EnvelopesList)
            {
                PrintEnvelopeList(currentFile, itemsToPrint, ref printedItems);
            }

            // PrintPhaseDesign takes no envelope parameter and reads Phasage.SelectedEnvelope
            // instead, so the selection must be set before each call. A single call covers both
            // the graph and the table flags, and only the graph flag is passed on.
            foreach (var envelope in phasage.Envelopes)
            {
                currentProject.Phasage.SelectedEnvelope = envelope;

                if (PrintCase.PhaseDesignGraph || PrintCase.PhaseDesignTable)
                {
                    PrintPhaseDesign(currentFile, PrintCase.PhaseDesignGraph, itemsToPrint, ref printedItems);
                }
            }

            #region Control

            // Validation gates everything after it. When the check fails, composition, elevation,
            // section graphs and results are skipped, although the envelope list and phase design
            // above have already been added.
            var cageIsOk = new ValidatableCircularCage(currentProject.CircularCage, currentProject, currentFile.ProjectInfos).Validate();

            if (!cageIsOk)
                return;

            // This steel-sections view model is loaded with the file's data and results in this
            // order, then shared by the three cage helpers below. The ULS and SLS helpers fetch
            // and reload their own instance from the locator.
            var steelSectionsVm = ServiceLocator.Current.GetInstance<ICircularSteelSectionsTabViewModel>();
            steelSectionsVm.SetDatas(currentFile);
            steelSectionsVm.Update();
            steelSectionsVm.Refresh();

            steelSectionsVm.ReloadResultsSync();

            #endregion

            if (PrintCase.CageComposition)
            {
                PrintCageComposition(currentFile, steelSectionsVm, itemsToPrint, ref printedItems);
            }

            if (PrintCase.CircularElevation)
            {
                PrintCageElevation(currentFile, steelSectionsVm, itemsToPrint, ref printedItems);
            }

            if (PrintCase.AvailableSectionsGraphs)
            {
                PrintAvailableSectionsGraphs(currentFile, steelSectionsVm, itemsToPrint, ref printedItems);
            }

            // Second pass over the envelopes, for results. PrintUlsResults receives no envelope,
            // so the selection set here is what differs between its calls. A result part prints
            // only when the envelope has at least one phase of the matching limit state, and
            // SlsUls phases count for both. For example, an envelope whose phases are all Sls gets
            // an SLS part but no ULS part.
            foreach (var envelope in phasage.Envelopes)
            {
                currentProject.Phasage.SelectedEnvelope = envelope;

                if (PrintCase.UlsResult)
                {
                    if (currentProject.Phasage.GetPhasesForEnvelope(envelope).Any(x => x.LimitState == EnumLimitState.Uls || x.LimitState == EnumLimitState.SlsUls))
                    {
                        PrintUlsResults(currentFile, itemsToPrint, ref printedItems);
                    }
                }

                if (PrintCase.SlsResult)
                {
                    if (currentProject.Phasage.GetPhasesForEnvelope(envelope).Any(x => x.LimitState == EnumLimitState.Sls || x.LimitState == EnumLimitState.SlsUls))
                    {
                        PrintSlsResults(currentFile, envelope, itemsToPrint, ref printedItems);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the module calculation for the file and blocks on the returned task with Wait, so
        /// this method returns only after the computation has finished. A faulted task rethrows
        /// here wrapped in an AggregateException.
        /// </summary>
        protected override void Calculate(IScageFile currentFile)
        {
            ServiceLocator.Current.GetInstance<IScageCalculationProvider>().CalculateModule2(true, currentFile, false).Wait();
        }

        /// <summary>
        /// Reads the stored results for the current case and attaches them to the live project
        /// model. Returns false when the provider yields no results, so the caller can tell that
        /// nothing was attached.
        /// </summary>
        protected override bool LoadResults(IScageFile currentFile)
        {
            var selectedCase = currentFile.ProjectCaseManager.CurrentCase;
            var resultProvider = new RectangularCageFileResultProvider(currentFile.ProjectInfos.ProjectFilePath, selectedCase.Id);
            var cageResults = resultProvider.GetResults(null);

            if (cageResults is null)
                return false;

            // Each stored phase result is rebound to the phase object in the current phasage that
            // has the same PhaseSourceId, replacing the phase instance it came with. It is then
            // added to that phase's reference envelope, so results are reached through the
            // project's own phases and envelopes.
            foreach (var phaseResult in cageResults.PhaseResults)
            {
                var phase = selectedCase.ScageProject.Phasage.Phases.FindFirst(p => p.PhaseSourceId == phaseResult.Phase.PhaseSourceId);
                phaseResult.Phase = phase;
                phase.RefEnvelope.Module2Results.Add(phaseResult);
            }
            // The offset length and the whole result set are stored on the project's Cage after
            // all phase results are attached.
            selectedCase.ScageProject.Cage.CageProperties.Offset = cageResults.OffsetLength;
            selectedCase.ScageProject.Cage.CageResults = cageResults;

            return true;
        }

        /// <summary>
        /// Returns the total that is passed to _synchronize as the progress target. Each selected
        /// flag adds one item, except the two phase design flags, which each add one per envelope.
        /// For example, 3 envelopes with GeneralData, PhaseDesignGraph, PhaseDesignTable and
        /// UlsResult selected give 1 + 3 + 3 + 1 = 8.
        /// </summary>
        public override int CountItemsToPrint()
        {
            int envelopeNumber = PrintCase.Case.ScageProject.Phasage.Envelopes.Count;

            int flatNumbers = 0;
            if (PrintCase.GeneralData) flatNumbers += 1;
            if (PrintCase.BehavioralLaw) flatNumbers += 1;
            if (PrintCase.PartialFactors) flatNumbers += 1;
            if (PrintCase.EnvelopesList) flatNumbers += 1;
            if (PrintCase.PhaseDesignGraph) flatNumbers += envelopeNumber;
            if (PrintCase.PhaseDesignTable) flatNumbers += envelopeNumber;

            if (PrintCase.CageComposition) flatNumbers += 1;
            if (PrintCase.AvailableSectionsGraphs) flatNumbers += 1;
            if (PrintCase.CircularElevation) flatNumbers += 1;
            if (PrintCase.UlsResult) flatNumbers += 1;
            if (PrintCase.SlsResult) flatNumbers += 1;

            return flatNumbers;
        }

        /// <summary>
        /// Prints the design graphs of the selected envelope, ULS first and then SLS. Each part
        /// runs only when the envelope has phases of that limit state. The phases view model is set
        /// up even when printPhaseDesignGraph is false.
        /// </summary>
        private void PrintPhaseDesign(IScageFile currentFile, bool printPhaseDesignGraph, int itemsToPrint, ref int printedItems)
        {
            var currentProject = currentFile.ProjectCaseManager.CurrentCase.ScageProject;
            var envelope = currentProject.Phasage.SelectedEnvelope;

            #region FlowDocument ULS
            if (currentProject.Phasage.GetPhasesForEnvelope(envelope).Any(x => x.LimitState == EnumLimitState.Uls || x.LimitState == EnumLimitState.SlsUls))
            {
                // The view model is switched to ULS after Update and before ReloadResultsSync. It
                // is also set to show graphs only before its graph models are read below.
                var vm = ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
                vm.SetDatas(currentFile);
                vm.Update();
                vm.ChangeSlsUlsToUlsCommand.Execute(null);

                vm.ReloadResultsSync();
                vm.ShowGraphTable = EnumGraphTable.OnlyGraph;

                if (printPhaseDesignGraph)
                {
                    CircularPhaseDesignGraphSection envelopeGraphs = null;
                    // Visible ULS graphs are gathered in a fixed order: bending moments X and Y,
                    // axial forces, then shear forces X and Y, so there are at most five. Item1 is
                    // always true, because an entry is added only when its flag is set. Only Item2
                    // is read later.
                    var graphs = new List<System.Tuple<bool, IGraphWithTableViewModel>>();

                    if (vm.ShowBendingMomentsX)
                        graphs.Add(new System.Tuple<bool, IGraphWithTableViewModel>(vm.ShowBendingMomentsX, vm.BendingMomentsX));

                    if (vm.ShowBendingMomentsY)
                        graphs.Add(new System.Tuple<bool, IGraphWithTableViewModel>(vm.ShowBendingMomentsY, vm.BendingMomentsY));

                    if (vm.ShowAxialForces)
                        graphs.Add(new System.Tuple<bool, IGraphWithTableViewModel>(vm.ShowAxialForces, vm.AxialForces));

                    if (vm.ShowShearForcesX)
                        graphs.Add(new System.Tuple<bool, IGraphWithTableViewModel>(vm.ShowShearForcesX, vm.ShearForcesX));

                    if (vm.ShowShearForcesY)
                        graphs.Add(new System.Tuple<bool, IGraphWithTableViewModel>(vm.ShowShearForcesY, vm.ShearForcesY));

                    // With no visible graph there is nothing to lay out, and the SLS part follows.
                    if (graphs.Count != 0) DispatcherHelper.SafeInvoke(_dispatcher, () =>
                    {
                        // Lays the graphs out three per section, each section a fresh
                        // CircularPhaseDesignGraphSection. The graphs on a section share a width
                        // of 720. With five graphs, the first pass has 5 remaining and gives each
                        // of three slots 720 / 3 = 240. The second pass has 2 remaining, gives
                        // each 720 / 2 = 360, and collapses slot 3.
                        for (int i = 0; i < graphs.Count; i += 3)
                        {
                            var paginedNumber = graphs.Count - i;
                            var section = 720 / (paginedNumber > 3 ? 3 : paginedNumber);
                            envelopeGraphs = new CircularPhaseDesignGraphSection();
                            envelopeGraphs.DocSection.DataContext = vm;
                            envelopeGraphs.UlsSlsText.BoundText = LocalizationProvider.Get("Uls");
                            if (paginedNumber >= 1)
                            {
                                envelopeGraphs.Graph1.Width = section;
                                envelopeGraphs.Graph1MinMax.DataContext = graphs[i].Item2;
                                envelopeGraphs.Graph1Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.Graph1, graphs[i].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphs.Graph1Part.Visibility = Visibility.Collapsed;
                            }
                            if (paginedNumber >= 2)
                            {
                                envelopeGraphs.Graph2.Width = section;
                                envelopeGraphs.Graph2MinMax.DataContext = graphs[i + 1].Item2;
                                envelopeGraphs.Graph2Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.Graph2, graphs[i + 1].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphs.Graph2Part.Visibility = Visibility.Collapsed;
                            }
                            if (paginedNumber >= 3)
                            {
                                envelopeGraphs.Graph3.Width = section;
                                envelopeGraphs.Graph3MinMax.DataContext = graphs[i + 2].Item2;
                                envelopeGraphs.Graph3Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.Graph3, graphs[i + 2].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphs.Graph3Part.Visibility = Visibility.Collapsed;
                            }
                            // The section's blocks are copied into a list before AddRange. This
                            // way the section's own block collection is not being enumerated while
                            // its blocks are handed to the print document.
                            _flowToPrint.FlowDoc.Blocks.AddRange(envelopeGraphs.FlowDoc.Blocks.ToList());
                        }

                    });
                }
            }
            #endregion

            #region FlowDocument SLS
            if (currentProject.Phasage.GetPhasesForEnvelope(envelope).Any(x => x.LimitState == EnumLimitState.Sls || x.LimitState == EnumLimitState.SlsUls))
            {
                // The SLS part sets up a view model the same way as the ULS part, but switches it
                // to SLS and also calls Refresh after reloading results.
                var vm = ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
                vm.SetDatas(currentFile);
                vm.Update();
                vm.ChangeSlsUlsToSlsCommand.Execute(null);

                vm.ReloadResultsSync();
                vm.ShowGraphTable = EnumGraphTable.OnlyGraph;

                vm.Refresh();

                if (printPhaseDesignGraph)
                {
                    CircularPhaseDesignGraphSection envelopeGraphsSls = null;
                    // Only bending moments X and Y and axial forces are collected for SLS. With at
                    // most three graphs, the loop below yields a single section.
                    var graphs = new List<System.Tuple<bool, IGraphWithTableViewModel>>();

                    if (vm.ShowBendingMomentsX)
                        graphs.Add(new System.Tuple<bool, IGraphWithTableViewModel>(vm.ShowBendingMomentsX, vm.BendingMomentsX));

                    if (vm.ShowBendingMomentsY)
                        graphs.Add(new System.Tuple<bool, IGraphWithTableViewModel>(vm.ShowBendingMomentsY, vm.BendingMomentsY));

                    if (vm.ShowAxialForces)
                        graphs.Add(new System.Tuple<bool, IGraphWithTableViewModel>(vm.ShowAxialForces, vm.AxialForces));

                    // Same three-per-section layout as the ULS part, headed with the localized SLS
                    // text. With two visible graphs, the single section has two 360-wide slots and
                    // slot 3 collapsed.
                    if (graphs.Count != 0) DispatcherHelper.SafeInvoke(_dispatcher, () =>
                    {
                        for (int i = 0; i < graphs.Count; i += 3)
                        {
                            var paginedNumber = graphs.Count - i;
                            var section = 720 / (paginedNumber > 3 ? 3 : paginedNumber);
                            envelopeGraphsSls = new CircularPhaseDesignGraphSection();
                            envelopeGraphsSls.DocSection.DataContext = vm;
                            envelopeGraphsSls.UlsSlsText.BoundText = LocalizationProvider.Get("Sls");
                            if (paginedNumber >= 1)
                            {
                                envelopeGraphsSls.Graph1.Width = section;
                                envelopeGraphsSls.Graph1MinMax.DataContext = graphs[i].Item2;
                                envelopeGraphsSls.Graph1Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphsSls.ParentGrid, envelopeGraphsSls.Graph1, graphs[i].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphsSls.Graph1Part.Visibility = Visibility.Collapsed;
                            }
                            if (paginedNumber >= 2)
                            {
                                envelopeGraphsSls.Graph2.Width = section;
                                envelopeGraphsSls.Graph2MinMax.DataContext = graphs[i + 1].Item2;
                                envelopeGraphsSls.Graph2Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphsSls.ParentGrid, envelopeGraphsSls.Graph2, graphs[i + 1].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphsSls.Graph2Part.Visibility = Visibility.Collapsed;
                            }
                            if (paginedNumber >= 3)
                            {
                                envelopeGraphsSls.Graph3.Width = section;
                                envelopeGraphsSls.Graph3MinMax.DataContext = graphs[i + 2].Item2;
                                envelopeGraphsSls.Graph3Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphsSls.ParentGrid, envelopeGraphsSls.Graph3, graphs[i + 2].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphsSls.Graph3Part.Visibility = Visibility.Collapsed;
                            }
                            _flowToPrint.FlowDoc.Blocks.AddRange(envelopeGraphsSls.FlowDoc.Blocks.ToList());
                        }
                    });
                }
            }
            #endregion

            // Exactly one item is counted per call, whatever the flags and whichever limit-state
            // parts were added.
            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Prints the cage composition, starting on a new page. First come the general cage
        /// properties. Then each cage element gets its title, a section and table for each
        /// longitudinal bar, and its transversal zones table.
        /// </summary>
        private void PrintCageComposition(IScageFile currentFile, ICircularSteelSectionsTabViewModel steelSectionsVm, int itemsToPrint, ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var title = new TitleSection();
                title.Title.Text = LocalizationProvider.Get("CageComposition");

                // An empty Section with BreakPageBefore set pushes the composition title onto a
                // new page.
                _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
            });

            // Data tables are built outside the dispatcher calls. Only the WPF sections are
            // created and appended inside SafeInvoke on _dispatcher.
            var circularCageEditor = ServiceLocator.Current.GetInstance<ICircularCageEditorViewModel>();
            circularCageEditor.SetDatas(currentFile);
            circularCageEditor.Refresh();

            IDataTable tableElementData = CircularCageRenderer.GetCagePropertiesTableData(circularCageEditor, currentFile.ProjectInfos);
            CircularCagePropertiesSection circularCageProperties = null;
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                circularCageProperties = new CircularCagePropertiesSection();
                circularCageProperties.DocSection.DataContext = circularCageEditor;

                _flowToPrint.FlowDoc.Blocks.AddRange(circularCageProperties.FlowDoc.Blocks.ToList());
            });

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // DocumentRenderer.Render returns the table as a sequence of grid parts, and each
                // part gets its own titled TablePrintSection. The same Render arguments are used
                // for all three tables in this method.
                foreach (var gridPartTable in DocumentRenderer.Render(tableElementData, 13, 80))
                {
                    var section = new TablePrintSection();

                    // The title falls back to an empty string when the localization lookup returns
                    // null, so the section never binds a null title.
                    var localizeVm = new TablePrintSectionVm()
                    {
                        Title = LocalizationProvider.Get("CageProperties") ?? ""
                    };
                    section.DocSection.DataContext = localizeVm;
                    localizeVm.RaiseAll();

                    section.InnerStack.Children.Add(gridPartTable);
                    _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                }
            });


            // Elements are read from steelSectionsVm.CircularCageEditor. The locally fetched
            // circularCageEditor is moved to each element with SetCurrentElement before that
            // element's bars are printed.
            foreach (var cageElementItem in steelSectionsVm.CircularCageEditor.CageElementItems)
            {
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var title = new TitleSection();
                    title.Title.Text = string.Format("{0} - {1}", LocalizationProvider.Get("Element"), cageElementItem.Number);

                    _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
                });

                circularCageEditor.SetCurrentElement(cageElementItem);

                // Bars are numbered from 1 in their titles, so the bar at index 0 prints as
                // LongitudinalBars - 1.
                for (var i = 0; i < cageElementItem.LongitudinalBars.Count; ++i)
                {
                    ICircularLongitudinalBarViewModel longitudnalBar = cageElementItem.LongitudinalBars[i];
                    IDataTable tableLongitudinalBarData = CircularCageRenderer.GetLongitudinalBarsTableData(longitudnalBar, currentFile.ProjectInfos);
                    DispatcherHelper.SafeInvoke(_dispatcher, () =>
                    {
                        var section = new CircularLongitudinalBarSection();
                        section.Title.Text = string.Format("{0} - {1}", LocalizationProvider.Get("LongitudinalBars"), i + 1);
                        section.DocSection.DataContext = longitudnalBar;
                        _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());

                        foreach (var gridPartTable in DocumentRenderer.Render(tableLongitudinalBarData, 13, 80))
                        {
                            var sectionTable = new TablePrintSection();

                            var localizeVm = new TablePrintSectionVm()
                            {
                                Title = LocalizationProvider.Get("Bars_Maj") ?? ""
                            };
                            sectionTable.DocSection.DataContext = localizeVm;
                            localizeVm.RaiseAll();

                            sectionTable.InnerStack.Children.Add(gridPartTable);
                            _flowToPrint.FlowDoc.Blocks.AddRange(sectionTable.FlowDoc.Blocks.ToList());
                        }
                    });
                }

                // Transversal zones get one table set per element, placed after all of that
                // element's longitudinal bar sections.
                IDataTable tableTransversalBarData = CircularCageRenderer.GetTransversalBarsTableData(cageElementItem, currentFile.ProjectInfos);
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    foreach (var gridPartTable in DocumentRenderer.Render(tableTransversalBarData, 13, 80))
                    {
                        var section = new TablePrintSection();

                        var localizeVm = new TablePrintSectionVm()
                        {
                            Title = LocalizationProvider.Get("TransversalZones") ?? ""
                        };
                        section.DocSection.DataContext = localizeVm;
                        localizeVm.RaiseAll();

                        section.InnerStack.Children.Add(gridPartTable);
                        _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                    }
                });
            }

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Renders the elevation drawing from the shared steel-sections view model's drawing
        /// service as one titled item, then counts one item.
        /// </summary>
        private void PrintCageElevation(IScageFile currentFile, ICircularSteelSectionsTabViewModel steelSectionsVm, int itemsToPrint, ref int printedItems)
        {
            PrintSectionVm elevationVm = new PrintSectionVm()
            {
                DrawingService = steelSectionsVm.ElevationDrawingService,
                Title = LocalizationProvider.Get("ElevationView") + " : "
            };

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                PrintUtils.RenderInteractiveDrawing(elevationVm, _flowToPrint, 640, 850);
            });

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Places the longitudinal and transversal available-section graphs side by side. 720 / 2
        /// is integer division and gives exactly 360 for each, and slot 3 is collapsed.
        /// </summary>
        private void PrintAvailableSectionsGraphs(IScageFile currentFile, ICircularSteelSectionsTabViewModel steelSectionsVm, int itemsToPrint, ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                double width = 720 / 2;
                var doc = new CircularPhaseDesignGraphSection();
                doc.DocSection.DataContext = steelSectionsVm;
                doc.UlsSlsText.BoundText = LocalizationProvider.Get("AvailableSectionsGraphs");

                doc.Graph1.Width = width;
                doc.Graph1MinMax.DataContext = steelSectionsVm.LongitudinalSteelSection;
                doc.Graph1Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(doc.ParentGrid, doc.Graph1, steelSectionsVm.LongitudinalSteelSection.OxyModel);

                doc.Graph2.Width = width;
                doc.Graph2MinMax.DataContext = steelSectionsVm.TransversalSteelSection;
                doc.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(doc.ParentGrid, doc.Graph2, steelSectionsVm.TransversalSteelSection.OxyModel);

                doc.Graph3Part.Visibility = Visibility.Collapsed;

                _flowToPrint.FlowDoc.Blocks.AddRange(doc.FlowDoc.Blocks.ToList());
            });

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Prints ULS results as two sections of two graphs each: flexural tau beside combined M,
        /// then shear tau beside combined V, all 360 wide with slot 3 collapsed. Here the view
        /// model is switched to ULS before SetDatas, Update, Refresh and ReloadResultsSync, whereas
        /// PrintPhaseDesign switches after Update.
        /// </summary>
        private void PrintUlsResults(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var steelSectionsVm = ServiceLocator.Current.GetInstance<ICircularSteelSectionsTabViewModel>();
            steelSectionsVm.ChangeSlsUlsToUlsCommand.Execute(null);
            steelSectionsVm.SetDatas(currentFile);
            steelSectionsVm.Update();
            steelSectionsVm.Refresh();
            steelSectionsVm.ReloadResultsSync();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                double width = 720 / 2;
                var doc = new CircularPhaseDesignGraphSection();
                doc.DocSection.DataContext = steelSectionsVm;
                doc.UlsSlsText.BoundText = LocalizationProvider.Get("UlsResults");

                doc.Graph1.Width = width;
                doc.Graph1MinMax.DataContext = steelSectionsVm.TauFlexuralMobilised;
                doc.Graph1Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(doc.ParentGrid, doc.Graph1, steelSectionsVm.TauFlexuralMobilised.OxyModel);

                doc.Graph2.Width = width;
                doc.Graph2MinMax.DataContext = steelSectionsVm.MCombined;
                doc.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(doc.ParentGrid, doc.Graph2, steelSectionsVm.MCombined.OxyModel);

                doc.Graph3Part.Visibility = Visibility.Collapsed;

                _flowToPrint.FlowDoc.Blocks.AddRange(doc.FlowDoc.Blocks.ToList());

                // Nested member initializers without new set properties on the objects that the
                // section's constructor already created. The effect is the same as the plain
                // assignments used for doc above.
                var doc2 = new CircularPhaseDesignGraphSection()
                {
                    DocSection = { DataContext = steelSectionsVm },
                    UlsSlsText = { BoundText = LocalizationProvider.Get("UlsResults") },
                    Graph1 = { Width = width },
                    Graph1MinMax = { DataContext = steelSectionsVm.TauShearMobilised },
                    Graph1Part = { Visibility = Visibility.Visible }
                };
                PrintUtils.RenderGraphSafe(doc2.ParentGrid, doc2.Graph1, steelSectionsVm.TauShearMobilised.OxyModel);
                doc2.Graph2.Width = width;
                doc2.Graph2MinMax.DataContext = steelSectionsVm.VCombined;
                doc2.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(doc2.ParentGrid, doc2.Graph2, steelSectionsVm.VCombined.OxyModel);

                doc2.Graph3Part.Visibility = Visibility.Collapsed;

                _flowToPrint.FlowDoc.Blocks.AddRange(doc2.FlowDoc.Blocks.ToList());
            });

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Prints SLS results as two sections. The envelope argument is read only to decide whether
        /// the crack graph is shown.
        /// </summary>
        private void PrintSlsResults(IScageFile currentFile, IEnvelope envelope, int itemsToPrint, ref int printedItems)
        {
            var steelSectionsVm = ServiceLocator.Current.GetInstance<ICircularSteelSectionsTabViewModel>();
            steelSectionsVm.ChangeSlsUlsToSlsCommand.Execute(null);
            steelSectionsVm.SetDatas(currentFile);
            steelSectionsVm.Update();
            steelSectionsVm.Refresh();
            steelSectionsVm.ReloadResultsSync();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                int width = 360;
                var doc = new CircularPhaseDesignGraphSection()
                {
                    DocSection = { DataContext = steelSectionsVm },
                    UlsSlsText = { BoundText = LocalizationProvider.Get("SlsResults") },
                    Graph1 = { Width = width },
                    Graph1MinMax = { DataContext = steelSectionsVm.TauFlexuralMobilised },
                    Graph1Part = { Visibility = Visibility.Visible }
                };
                PrintUtils.RenderGraphSafe(doc.ParentGrid, doc.Graph1, steelSectionsVm.TauFlexuralMobilised.OxyModel);
                doc.Graph2.Width = width;
                doc.Graph2MinMax.DataContext = steelSectionsVm.MCombined;
                doc.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(doc.ParentGrid, doc.Graph2, steelSectionsVm.MCombined.OxyModel);

                doc.Graph3Part.Visibility = Visibility.Collapsed;

                _flowToPrint.FlowDoc.Blocks.AddRange(doc.FlowDoc.Blocks.ToList());

                var doc2 = new CircularPhaseDesignGraphSection()
                {
                    DocSection = { DataContext = steelSectionsVm },
                    UlsSlsText = { BoundText = LocalizationProvider.Get("SlsResults") }
                };
                // Only the SlsC situation adds the crack graph as a third slot, narrowing all
                // three to 240 so they still total 720 (3 x 240). Otherwise two 360-wide graphs
                // are shown and slot 3 is collapsed. Changing width here does not affect doc,
                // whose widths were fixed when its initializer ran.
                bool displayCrackMax = envelope.SlsSituation == EnumSlsSituation.SlsC;

                if (displayCrackMax)
                    width = 240;

                doc2.Graph1.Width = width;
                doc2.Graph1MinMax.DataContext = steelSectionsVm.TensileSteelStress;
                doc2.Graph1Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(doc2.ParentGrid, doc2.Graph1, steelSectionsVm.TensileSteelStress.OxyModel);
                doc2.Graph2.Width = width;
                doc2.Graph2MinMax.DataContext = steelSectionsVm.ConcreteCompressiveStress;
                doc2.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(doc2.ParentGrid, doc2.Graph2, steelSectionsVm.ConcreteCompressiveStress.OxyModel);
                if (displayCrackMax)
                {
                    doc2.Graph3.Width = width;
                    doc2.Graph3MinMax.DataContext = steelSectionsVm.CircularSlsCrack;
                    doc2.Graph3Part.Visibility = Visibility.Visible;
                    PrintUtils.RenderGraphSafe(doc2.ParentGrid, doc2.Graph3, steelSectionsVm.CircularSlsCrack.OxyModel);
                }
                else
                {
                    doc2.Graph3Part.Visibility = Visibility.Collapsed;
                }
                _flowToPrint.FlowDoc.Blocks.AddRange(doc2.FlowDoc.Blocks.ToList());
            });

            // One item per call, counted whether or not the crack graph was added.
            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }
    }
}

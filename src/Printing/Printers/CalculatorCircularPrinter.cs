/*
 * Builds the circular-section part of a calculator printout by appending blocks to the shared flow
 * document held by the base printer. Print first lets the base class add dimensions, materials,
 * behaviour law and partial factors. It then adds, for every design line, a parameter page,
 * longitudinal bar tables and one page per load with its results. Each line is computed on its own
 * newly resolved calculator view model fed from the same file, so selecting loads and refreshing
 * does not touch the base view model. Every edit to the document runs through the dispatcher,
 * while the computation itself runs on the calling thread.
 */
using CommonServiceLocator;
using Scage.Printing.Sections;
using Scage.Printing.Sections.Calculator.Circular;
using ScageBusinessLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SolnerexLibrary.Localisation;
using SolnerexLibrary.Logging;
using SolnerexLibrary.PrintingHelpers;
using SolnerexLibrary.PrintingHelpers.FlowDocTable;
using SolnerexLibrary.Threading;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.Calculator.Circular;
using ViewModels.ViewModel.Print;

namespace Scage.Printing.Printers
{
    public class CalculatorCircularPrinter : CalculatorPrinter
    {
        /// <summary>
        /// Fails fast when the print control or its flow document is missing, so the dispatcher
        /// callbacks never meet a null document partway through a print. The checks read the
        /// inherited field after the base constructor has run.
        /// </summary>
        public CalculatorCircularPrinter(IPrintWizardViewModel printWizard, MainPrint flowToPrint, Action<int, int> synchronize, System.Windows.Threading.Dispatcher dispatcher)
            : base(printWizard, flowToPrint, synchronize, dispatcher)
        {
            // Validate initialization
            if (_flowToPrint == null)
            {
                throw new System.ArgumentNullException(nameof(flowToPrint),
                    "flowToPrint parameter cannot be null. This usually indicates that the MainPrint control failed to initialize on the UI thread.");
            }

            if (_flowToPrint.FlowDoc == null)
            {
                throw new System.InvalidOperationException(
                    "flowToPrint.FlowDoc is null - MainPrint control not properly initialized. " +
                    "Ensure the control is created on the UI thread and properly loaded.");
            }
        }

        /// <summary>
        /// The whole printout advances progress by one item, matching CountItemsToPrint, however
        /// many lines and loads are printed.
        /// </summary>
        public override void Print(int itemsToPrint, ref int printedItems)
        {
            // The base call must come first: it sets _scageFile and _calculatorVm, which the loop
            // and PrintLine read.
            base.Print(itemsToPrint, ref printedItems);

            // Lines come from the base view model, but each is recomputed on its own view model
            // inside PrintLine.
            for (int i = 0; i < _calculatorVm.CircularDesign.DesignLines.Count; i++)
            {
                PrintLine(_calculatorVm.CircularDesign.DesignLines[i]);
            }

            printedItems++;
        }

        /// <summary>
        /// Appends one line's pages: parameters, bar tables, then for each load its torsor and
        /// results. The line must be selected and the calculator refreshed before the loads are
        /// walked, because the load pages read line.SelectedLoad.Result.
        /// </summary>
        private void PrintLine(ICircularLineDesignViewModel line)
        {
            //  -- RESULTS --
            // Need to create new CalculatorVm for each line to be sure
            // that each line is between the other and the call
            // to RefreshSync hereafter doesn't affect line computing
            var calculatorVm = ServiceLocator.Current.GetInstance<IConcreteCalculatorViewModel>();
            // Prepared from the same file as the base view model but without Refresh; results come
            // later from RefreshSync, once this line is selected.
            calculatorVm.SetDatas(_scageFile);
            calculatorVm.DisconnectMessaging();
            calculatorVm.Update();

            // Print dimensions of lines (name, height
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // The empty section with BreakPageBefore makes every line start on a new page.
                _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                var dimSection = new CircularCalculatorLineParameterSection();
                dimSection.DocSection.DataContext = line;
                // ToList takes a snapshot of the section's blocks before they are added to the
                // main document.
                _flowToPrint.FlowDoc.Blocks.AddRange(dimSection.FlowDoc.Blocks.ToList());
            });

            // Print page 1: Reinforcement geometry for the current line
            var tableLongitudinalBarData = CircularCageRenderer.GetLongitudinalBarsTableData(line.LongitudinalBar, _scageFile.ProjectInfos);
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // Render returns a sequence of table pages, and each one gets its own untitled
                // section below.
                var tablesPages = DocumentRenderer.Render(tableLongitudinalBarData, 13, 80);
                foreach (var table in tablesPages)
                {
                    // Create titles section for each tables page
                    var tableSection = new TablePrintSection();
                    var vm = new TablePrintSectionVm() { Title = "" };
                    tableSection.DocSection.DataContext = vm;
                    vm.RaiseAll();

                    tableSection.InnerStack.Children.Add(table);

                    _flowToPrint.FlowDoc.Blocks.AddRange(tableSection.FlowDoc.Blocks.ToList());
                }
            });

            // Set currently printed line on the calculator view model
            calculatorVm.CircularDesign.SelectedLineDesignViewModel = line;

            // Calculate all loads
            try
            {
                // RefreshSync computes synchronously, so results exist before the load pages are
                // built.
                calculatorVm.RefreshSync();
                // Loads that still have no result after the refresh are each made the selected
                // load and then have ResetResult called. The loop below selects loads in the same
                // way.
                if (calculatorVm.CircularDesign.SelectedLineDesignViewModel?.Loads?.Any(l => l.Result == null) == true)
                {
                    foreach (var load in calculatorVm.CircularDesign.SelectedLineDesignViewModel.Loads)
                    {
                        if (load.Result == null)
                        {
                            calculatorVm.CircularDesign.SelectedLineDesignViewModel.SelectedLoad = load;
                            load.ResetResult();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed calculation is logged and swallowed, so the line's load pages still
                // print. A load without a result gets only its torsor and the Results title.
                var logger = ServiceLocator.Current.GetInstance<ILoggerService>();
                logger?.Error("Calculation failed during printing: " + ex.Message);
                // Continue printing even if calculation failed
            }

            // Print each load on a new page
            foreach (var load in calculatorVm.CircularDesign.SelectedLineDesignViewModel.Loads)
            {
                // Line was assigned as the selected line above, and the callbacks below read this
                // load back through line.SelectedLoad.
                calculatorVm.CircularDesign.SelectedLineDesignViewModel.SelectedLoad = load;

                // Torsor description
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    // Each load starts on its own page.
                    _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                    var dimSection = new CircularCalculatorTorsorLineSection();
                    dimSection.DocSection.DataContext = line.SelectedLoad;
                    _flowToPrint.FlowDoc.Blocks.AddRange(dimSection.FlowDoc.Blocks.ToList());

                    // Results section
                    var title = new TitleSection();
                    title.Title.Text = LocalizationProvider.Get("Results");
                    _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());

                    // Everything from bending to crack opening needs a result; without one the
                    // load page ends after the Results title.
                    if (line.SelectedLoad?.Result != null)
                    {
                        // Bending
                        var bendSection = new CircularCalculatorBendingResultSection();
                        bendSection.DocSection.DataContext = line.SelectedLoad.Result;
                        _flowToPrint.FlowDoc.Blocks.AddRange(bendSection.FlowDoc.Blocks.ToList());

                        // It. diagram 2 graphs
                        var graphSection = new DualGraphSection();
                        graphSection.SubTitle1.Text = LocalizationProvider.Get("UlsInteractionDiagram");
                        // Each chart is drawn only when its model exists. The dual section is
                        // appended either way, so a missing model leaves that chart empty.
                        if (line.SelectedLoad.Result.UlsInteractionDiagramOxyModel?.OxyModel != null)
                        {
                            PrintUtils.RenderGraphSafe(
                                graphSection.ParentGrid,
                                graphSection.Chart1,
                                line.SelectedLoad.Result.UlsInteractionDiagramOxyModel.OxyModel);
                        }

                        graphSection.SubTitle2.Text = LocalizationProvider.Get("SlsInteractionDiagram");
                        if (line.SelectedLoad.Result.SlsInteractionDiagramOxyModel?.OxyModel != null)
                        {
                            PrintUtils.RenderGraphSafe(
                                graphSection.ParentGrid,
                                graphSection.Chart2,
                                line.SelectedLoad.Result.SlsInteractionDiagramOxyModel.OxyModel);
                        }
                        _flowToPrint.FlowDoc.Blocks.AddRange(graphSection.FlowDoc.Blocks.ToList());

                        // SLS
                        if (line.SelectedLoad.Result.SectionGeometrySlsStressDrawingService != null)
                        {
                            PrintUtils.RenderInteractiveDrawing(
                                new PrintSectionVm()
                                {
                                    DrawingService = line.SelectedLoad.Result.SectionGeometrySlsStressDrawingService,
                                    Title = LocalizationProvider.Get("SectionGeometrySlsStressesDistribution")
                                },
                                _flowToPrint,
                                640,
                                175);
                        }

                        var slsSection = new GraphSection();
                        slsSection.SubTitle.Text = LocalizationProvider.Get("SlsStressDiagram");
                        // Same pattern as the interaction diagrams: the section is added even when
                        // its chart stays empty.
                        if (line.SelectedLoad.Result.SlsStresDiagramOxyModel?.OxyModel != null)
                        {
                            PrintUtils.RenderGraphSafe(
                                slsSection.ParentGrid,
                                slsSection.Chart,
                                line.SelectedLoad.Result.SlsStresDiagramOxyModel.OxyModel);
                        }
                        _flowToPrint.FlowDoc.Blocks.AddRange(slsSection.FlowDoc.Blocks.ToList());

                        // Shear
                        var shearSection = new CircularCalculatorShearResultSection();
                        shearSection.DocSection.DataContext = line.SelectedLoad.Result;
                        _flowToPrint.FlowDoc.Blocks.AddRange(shearSection.FlowDoc.Blocks.ToList());

                        // Crack opening
                        if (line.ShowCrackOpeningResults)
                        {
                            // Crack opening results are added only when the line has them switched
                            // on.
                            var crackOpeningResultSection = new CircularCalculatorCrackOpeningResultSection();
                            crackOpeningResultSection.DocSection.DataContext = line.SelectedLoad.Result;
                            _flowToPrint.FlowDoc.Blocks.AddRange(crackOpeningResultSection.FlowDoc.Blocks.ToList());
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Called by the base Print after the view model is computed and before the materials
        /// section. It repeats the null checks so a broken print control fails with a clear message
        /// here rather than inside the dispatcher callback.
        /// </summary>
        protected override void PrintDimensions()
        {
            if (_flowToPrint == null)
            {
                throw new System.InvalidOperationException(
                    "_flowToPrint is null in PrintDimensions(). This indicates a constructor initialization issue.");
            }

            if (_flowToPrint.FlowDoc == null)
            {
                throw new System.InvalidOperationException(
                    "_flowToPrint.FlowDoc is null in PrintDimensions(). The MainPrint control was not properly initialized.");
            }

            // Print dimension section
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var dimensionSection = new CircularDimensionSection();
                // Lays the control out at its desired size, with no size limit, before the data
                // context is set and its blocks are taken.
                dimensionSection.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                dimensionSection.Arrange(new Rect(dimensionSection.DesiredSize));
                dimensionSection.DocSection.DataContext = _calculatorVm.GeometryViewModel;
                // If the section has no blocks, nothing is added and no error is raised.
                if (dimensionSection.FlowDoc?.Blocks != null)
                {
                    _flowToPrint.FlowDoc.Blocks.AddRange(dimensionSection.FlowDoc.Blocks.ToList());
                }
            });
        }
    }
}

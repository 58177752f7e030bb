/*
 * Prints a rectangular-section calculator into the shared print flow document: after the base
 * calculator printout, it adds one cross-section details block per design line. The design lines
 * are taken from the base's `_calculatorVm` and sorted by descending level. Each line is printed
 * from a separate calculator view model that `PrintLine` prepares from `_scageFile`, selects the
 * line on, and refreshes. All section controls and chart rendering run inside
 * `DispatcherHelper.SafeInvoke` on `_dispatcher`, with the results appended to
 * `_flowToPrint.FlowDoc`.
 */
using Scage.Printing.Sections;
using Scage.Printing.Sections.Calculator.Rectangular;
using ScageBusinessLibrary;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using SolnerexLibrary.Threading;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Print;

namespace Scage.Printing.Printers
{
    public class CalculatorRectangularPrinter : CalculatorPrinter
    {
        #region Constructors

        public CalculatorRectangularPrinter(IPrintWizardViewModel printWizard, MainPrint flowToPrint,
            Action<int, int> synchronize, Dispatcher dispatcher) : base(printWizard, flowToPrint,
            synchronize, dispatcher)
        {

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The base `Print` runs first, so anything it emits comes before the dimensions and the
        /// per-line sections added here.
        /// </summary>
        public override void Print(int itemsToPrint, ref int printedItems)
        {
            base.Print(itemsToPrint, ref printedItems);
            // The descending sort puts the highest level first: levels 1, 3, 2 print as 3, 2, 1.
            // Copying into a new collection gives the loop a fixed list to index.
            ObservableCollection<IRectangularLineDesignViewModel> parts =
                new ObservableCollection<IRectangularLineDesignViewModel>(_calculatorVm.Design.DesignLines
                .OrderByDescending(x => x.Level.Value));

            for (int j = 0; j < parts.Count; ++j)
            {
                PrintLine(parts[j], j + 1);
            }

            // Counts the whole calculator as one printed item, however many design lines were
            // printed.
            printedItems++;
        }

        /// <summary>
        /// The view model comes from the service locator and is loaded from `_scageFile`, not from
        /// the live `_calculatorVm`. Switching it between ULS and SLS therefore leaves the
        /// on-screen calculator as it was.
        /// </summary>
        private void PrintLine(IRectangularLineDesignViewModel line, int index)
        {
            IConcreteCalculatorViewModel tempCalculatorVm = CommonServiceLocator.ServiceLocator.Current
                .GetInstance<IConcreteCalculatorViewModel>();
            // Disconnected before SetDatas and Update, as in the base printer, so this temporary
            // instance does not react to messages meant for the live calculator.
            tempCalculatorVm.DisconnectMessaging();
            tempCalculatorVm.SetDatas(_scageFile);
            tempCalculatorVm.Update();
            tempCalculatorVm.Design.SelectedLineDesignViewModel = line;
            tempCalculatorVm.RefreshSync();

            // The ULS/SLS switch, chart rendering and section creation touch WPF objects, so they
            // run through the dispatcher.
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // Switching to ULS resets state, so the line is selected again and refreshed
                // before the ULS strain and aside charts are rendered into Chart1 and Chart2.
                tempCalculatorVm.RectangularCalculatorResultsCardViewModel.ChangeSlsUlsToUlsCommand.Execute(null);
                tempCalculatorVm.Design.SelectedLineDesignViewModel = line;
                tempCalculatorVm.RefreshSync();
                CrossSectionDetailsSection crossSection = new CrossSectionDetailsSection();
                crossSection.DocSection.DataContext = tempCalculatorVm;

                PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart1, tempCalculatorVm.RectangularCalculatorResultsCardViewModel
                    .StrainChartUls.OxyModel);
                PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart2, tempCalculatorVm.RectangularCalculatorResultsCardViewModel.
                    AsideDrawUls.OxyModel);

                // After the SLS switch, a refresh is needed before Chart3 and Chart4 take the SLS
                // strain and aside models.
                tempCalculatorVm.RectangularCalculatorResultsCardViewModel.ChangeSlsUlsToSlsCommand.Execute(null);
                tempCalculatorVm.RefreshSync();

                PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart3, tempCalculatorVm.RectangularCalculatorResultsCardViewModel
                    .StrainChartSls.OxyModel);
                PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart4, tempCalculatorVm.RectangularCalculatorResultsCardViewModel.
                    AsideDrawSls.OxyModel);

                // `ToList` snapshots the section's blocks, so `AddRange` does not enumerate the
                // section's own collection while the blocks are moved.
                _flowToPrint.FlowDoc.Blocks.AddRange(crossSection.FlowDoc.Blocks.ToList());
            }, CancellationToken.None, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Binds the rectangular dimension section to the live calculator's geometry view model,
        /// then appends its blocks.
        /// </summary>
        protected override void PrintDimensions()
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                RectangularDimensionSection dims = new RectangularDimensionSection();
                dims.DocSection.DataContext = _calculatorVm.GeometryViewModel;
                _flowToPrint.FlowDoc.Blocks.AddRange(dims.FlowDoc.Blocks.ToList());
            }, CancellationToken.None, DispatcherPriority.Normal);
        }
        #endregion
    }
}

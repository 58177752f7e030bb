/*
 * Prints a T-section calculator into the shared print flow document, adding one details block per
 * T-section design line after the base calculator printout. Unlike the rectangular printer, it
 * drives the live `_calculatorVm` directly. For each line it switches to ULS, selects the line,
 * renders two charts, then switches to SLS and renders two more, all inside a single
 * `DispatcherHelper.SafeInvoke` call. When printing ends, `_calculatorVm` is left in SLS mode with
 * the last printed line selected.
 */
using Scage.Printing.Sections;
using Scage.Printing.Sections.Calculator;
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
    public class CalculatorTSectionPrinter : CalculatorPrinter
    {
        #region Constructors
        public CalculatorTSectionPrinter(IPrintWizardViewModel printWizard, MainPrint flowToPrint,
            Action<int, int> synchronize, Dispatcher dispatcher) : base(printWizard, flowToPrint,
            synchronize, dispatcher)
        {

        }
        #endregion

        /// <summary>
        /// Lines are ordered by descending `Level.Value`, so the highest line comes first, as in
        /// the rectangular printer.
        /// </summary>
        public override void Print(int itemsToPrint, ref int printedItems)
        {
            base.Print(itemsToPrint, ref printedItems);
            ObservableCollection<ITSectionLineDesignViewModel> parts =
                new ObservableCollection<ITSectionLineDesignViewModel>(_calculatorVm.TSectionDesign.DesignLines
                .OrderByDescending(x => x.Level.Value));

            for (int j = 0; j < parts.Count; ++j)
            {
                PrintLine(parts[j], j + 1);
            }

            // The whole calculator counts as a single printed item.
            printedItems++;
        }

        private void PrintLine(ITSectionLineDesignViewModel line, int index)
        {
            // The whole sequence runs in one dispatcher call because it changes view-model state
            // and builds WPF controls. The section binds to `_calculatorVm` itself, so the bound
            // values match whatever line and limit state are selected when the section is built.
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // The ULS switch comes first, then the line selection and `RefreshSync`, so the
                // ULS strain and aside charts reflect this line.
                _calculatorVm.SectionTCalculatorResultsCardViewModel.ChangeSlsUlsToUlsCommand.Execute(null);
                _calculatorVm.TSectionDesign.SelectedLineDesignViewModel = line;
                _calculatorVm.RefreshSync();
                TSectionDetailsSection crossSection = new TSectionDetailsSection();
                crossSection.DocSection.DataContext = _calculatorVm;

                PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart1, _calculatorVm.SectionTCalculatorResultsCardViewModel
                    .StrainChartUls.OxyModel);
                PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart2, _calculatorVm.SectionTCalculatorResultsCardViewModel.
                    AsideDrawUls.OxyModel);

                // After switching to SLS, the refresh recomputes the SLS models drawn into Chart3
                // and Chart4.
                _calculatorVm.SectionTCalculatorResultsCardViewModel.ChangeSlsUlsToSlsCommand.Execute(null);
                _calculatorVm.RefreshSync();

                PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart3, _calculatorVm.SectionTCalculatorResultsCardViewModel
                    .StrainChartSls.OxyModel);
                PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart4, _calculatorVm.SectionTCalculatorResultsCardViewModel.
                    AsideDrawSls.OxyModel);

                // The blocks are snapshotted with `ToList` before being appended, so the section's
                // collection is not enumerated while they move.
                _flowToPrint.FlowDoc.Blocks.AddRange(crossSection.FlowDoc.Blocks.ToList());
            }, CancellationToken.None, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Builds the T-section dimension section bound to the geometry view model and appends its
        /// blocks.
        /// </summary>
        protected override void PrintDimensions()
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                TSectionDimensionSection dims = new TSectionDimensionSection();
                dims.DocSection.DataContext = _calculatorVm.GeometryViewModel;
                _flowToPrint.FlowDoc.Blocks.AddRange(dims.FlowDoc.Blocks.ToList());
            }, CancellationToken.None, DispatcherPriority.Normal);
        }
    }
}

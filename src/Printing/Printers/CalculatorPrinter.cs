/*
 * Shared base for calculator printers. Print resolves a file and a calculator view model from the
 * service locator, copies the wizard's current project infos and calculator into that file, and
 * computes. It then appends dimensions (through the subclass's PrintDimensions), materials,
 * behaviour-law charts and partial factors to the print document. _scageFile and _calculatorVm are
 * set only inside Print, so subclasses must call base.Print before reading them. Each document
 * edit goes through the dispatcher.
 */
using OxyPlot;
using OxyPlot.Series;
using ScageBusinessLibrary;
using Scage.Printing.Sections;
using Scage.Printing.Sections.Calculator;
using Scage.Printing.Sections.Calculator.Circular;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using SolnerexLibrary.Localisation;
using SolnerexLibrary.PrintingHelpers;
using SolnerexLibrary.Threading;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.Print;
using CommonServiceLocator;
using SolnerexLibrary.Logging;
using ViewModels.ViewModel.Calculator.Circular;

namespace Scage.Printing.Printers
{
    public abstract class CalculatorPrinter : Printer
    {
        /// <summary>
        /// Null until Print runs; it is replaced on each call.
        /// </summary>
        protected IConcreteCalculatorViewModel _calculatorVm;
        protected IScageFile _scageFile;
        /// <summary>
        /// Supplies the dimension section for the section shape. It runs after the view model is
        /// computed and before the materials section.
        /// </summary>
        protected abstract void PrintDimensions();

        public CalculatorPrinter(IPrintWizardViewModel printWizard, MainPrint flowToPrint, Action<int, int> synchronize, System.Windows.Threading.Dispatcher dispatcher)
            : base(printWizard, flowToPrint, synchronize, dispatcher)
        {

        }

        public override void Print(int itemsToPrint, ref int printedItems)
        {
            _scageFile = ServiceLocator.Current.GetInstance<IScageFile>();
            // Only project infos and the calculator are copied from the wizard's current file; the
            // rest of the resolved file stays as the locator returns it.
            _scageFile.ProjectInfos = _printWizard.CurrentFile.ProjectInfos;
            _scageFile.ReinforcedConcreteCalculator = _printWizard.CurrentFile.ReinforcedConcreteCalculator;
            _calculatorVm = ServiceLocator.Current.GetInstance<IConcreteCalculatorViewModel>();
            _calculatorVm.DisconnectMessaging();
            _calculatorVm.SetDatas(_scageFile);
            _calculatorVm.Update();
            // Refresh runs before any section is built, so the stress chart models read below come
            // from this computation.
            _calculatorVm.Refresh();

            // Dimensions
            PrintDimensions();

            // Materials
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var materialsSection = new GeneralMaterialsSection();
                materialsSection.DocSection.DataContext = _calculatorVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(materialsSection.FlowDoc.Blocks.ToList());
            });

            // Behavioral law
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var behaviorLaw = new BehaviorLaw();
                // Concrete and steel curves go into the two charts of one section.
                PrintUtils.RenderGraphSafe(behaviorLaw.ParentGrid, behaviorLaw.Chart1, _calculatorVm.StressesCharts.ConcreteCurve.OxyModel);
                PrintUtils.RenderGraphSafe(behaviorLaw.ParentGrid, behaviorLaw.Chart2, _calculatorVm.StressesCharts.SteelCurve.OxyModel);
                _flowToPrint.FlowDoc.Blocks.AddRange(behaviorLaw.FlowDoc.Blocks.ToList());
            });

            // Partial Factors
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var partFactorsSection = new PartialFactors();
                partFactorsSection.DocSection.DataContext = _calculatorVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(partFactorsSection.FlowDoc.Blocks.ToList());
            });
        }

        #region Props

        public override string Name => "";

        /// <summary>
        /// The whole calculator printout counts as a single progress item; Print implementations
        /// increment printedItems once.
        /// </summary>
        public override int CountItemsToPrint()
        {
            return 1;
        }
        #endregion


    }
}

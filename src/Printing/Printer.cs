using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using CommonServiceLocator;
using OxyPlot.Wpf;
using ScageBusinessLibrary;
using ScageBusinessLibrary.EnvelopeHelpers;
using ScageBusinessLibrary.ProjectCases;
using Scage.Printing.Sections;
using SolnerexLibrary.ViewModels;
using UnitsNet;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.Phases;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Print;
using ViewModels.ViewModel.Project;
using static ScageBusinessLibrary.DataTypes;

namespace Scage.Printing
{
    /// <summary>
    /// Base for one printable case report: Print runs the shared sections, and subclasses supply
    /// the calculation, the case-specific sections and the item count used for progress.
    /// </summary>
    public abstract class Printer
    {
        protected MainPrint _flowToPrint;
        protected IPrintWizardViewModel _printWizard;
        protected Action<int, int> _synchronize;
        protected Dispatcher _dispatcher;
        protected abstract void Calculate(IScageFile currentFile);
        public abstract int CountItemsToPrint();
        public IPrintCaseViewModel PrintCase { get; }

        public Printer(IPrintWizardViewModel printWizard, IPrintCaseViewModel printCase, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
        {
            PrintCase = printCase;
            _printWizard = printWizard;
            _flowToPrint = flowToPrint;
            _synchronize = synchronize;
            _dispatcher = dispatcher;
        }

        public void Print(int itemsToPrint, ref int printedItems)
        {
            // The file comes from the service locator rather than the wizard, so the case is
            // calculated in a separate working file; only the project infos are taken from the
            // wizard's file.
            var currentFile = ServiceLocator.Current.GetInstance<IScageFile>();
            currentFile.ProjectInfos = _printWizard.CurrentFile.ProjectInfos;
            currentFile.ProjectCaseManager.Cases.Add(PrintCase.Case);
            // The case must be added and made current before Calculate, which works on the current
            // case of this file.
            currentFile.ProjectCaseManager.CurrentCase = PrintCase.Case;
            Calculate(currentFile);

            if (PrintCase.GeneralData)
            {
                PrintGeneralData(currentFile, itemsToPrint, ref printedItems);
            }

            if (PrintCase.BehavioralLaw)
            {
                PrintBehaviorLaw(currentFile, itemsToPrint, ref printedItems);
            }

            if (PrintCase.PartialFactors)
            {
                PrintPartialFactors(currentFile, itemsToPrint, ref printedItems);
            }

            // Case-specific sections always follow the optional shared ones, so the report order
            // is project and materials, curves, partial factors, then specific data.
            PrintSpecificData(currentFile, itemsToPrint, ref printedItems);
        }

        protected abstract void PrintSpecificData(IScageFile currentFile, int itemsToPrint, ref int printedItems);

        private void PrintGeneralData(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            //PROJECT DATA
            var projectVmToPrint = ServiceLocator.Current.GetInstance<IProjectViewModel>();
            projectVmToPrint.SetDatas( currentFile);
            projectVmToPrint.Update();
            projectVmToPrint.Refresh();
            // Document blocks are created and filled on the dispatcher thread, while the view
            // models are prepared by the caller.
            _dispatcher.Invoke(()=>
            {
                var section = new ProjectDataSection();
                section.DocSection.DataContext = projectVmToPrint;
                // ToList copies the blocks first, since moving a block into the main document
                // removes it from the section's own document and would change the enumerated
                // collection.
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });
            
            //MATERIALS
            var materialsVmToPrint = ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            materialsVmToPrint.SetDatas( currentFile);
            materialsVmToPrint.Update();
            materialsVmToPrint.Refresh();
            _dispatcher.Invoke(() =>
            {
                var section = new GeneralMaterialsSection();
                section.DocSection.DataContext = materialsVmToPrint;
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });
            // Project data and materials together count as one progress item.
            printedItems += 1;
            _synchronize(itemsToPrint, printedItems);
        }

        private void PrintBehaviorLaw(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var matVmToPrint = ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            matVmToPrint.SetDatas( currentFile);
            matVmToPrint.Update();
            matVmToPrint.Refresh();
            _dispatcher.Invoke(() =>
            {
                var section = new BehaviorLaw();
                // The charts are rendered inside the dispatcher call because they are built as
                // elements of the section's grid.
                PrintUtils.RenderGraph(section.ParentGrid, section.Chart1, matVmToPrint.StressesCharts.ConcreteCurve.OxyModel);
                PrintUtils.RenderGraph(section.ParentGrid, section.Chart2, matVmToPrint.StressesCharts.SteelCurve.OxyModel);

                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });
            // Each section adds one to printedItems and reports it together with itemsToPrint, so
            // CountItemsToPrint must count the same sections that are printed.
            printedItems += 1;
            _synchronize(itemsToPrint, printedItems);
        }

        private void PrintPartialFactors(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var matVmToPrint = ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            matVmToPrint.SetDatas( currentFile);
            matVmToPrint.Update();
            matVmToPrint.Refresh();
            _dispatcher.Invoke(() =>
            {
                var section = new PartialFactors();
                section.DocSection.DataContext = matVmToPrint;
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });
            printedItems += 1;
            _synchronize(itemsToPrint, printedItems);
        }

        protected void PrintEnvelopeList(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            _dispatcher.Invoke(() =>
            {
                var vmToPrint = ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
                // Messaging is disconnected before the data is loaded, so the view model built for
                // printing reacts only to this working file.
                vmToPrint.DisconnectMessaging();
                vmToPrint.SetDatas( currentFile);
                // Unlike the other sections, the envelope view model is resolved and updated on
                // the dispatcher thread, and Refresh is not called.
                vmToPrint.Update();

                var section = new EnvelopesListSection();
                section.DocSection.DataContext = vmToPrint;
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });
            printedItems += 1;
            _synchronize(itemsToPrint, printedItems); 
        }
    }
}

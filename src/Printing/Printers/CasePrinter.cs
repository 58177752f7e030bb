/*
 * Base class for printing a single project case. `Print` builds a separate `IScageFile` from the
 * service locator and copies in the wizard's project infos. It adds the case and makes it current,
 * ensures results exist, then emits the optional sections flagged on `PrintCase`. View models are
 * loaded from that file outside the dispatcher, while the WPF section controls are created and
 * bound inside `DispatcherHelper.SafeInvoke`, then appended to `_flowToPrint.FlowDoc`. Each
 * section method increments `printedItems` and reports through `_synchronize(itemsToPrint,
 * printedItems)` for progress. Derived classes supply the calculation, result loading and
 * case-specific sections.
 */
using Scage.Printing.Sections;
using Scage.Printing.Sections.Case;
using ScageBusinessLibrary;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using SolnerexLibrary.Threading;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Print;
using ViewModels.ViewModel.Project;

namespace Scage.Printing.Printers
{
    public abstract class CasePrinter : Printer
    {
        /// <summary>
        /// The case selection and flags that decide which sections `Print` emits.
        /// </summary>
        public IPrintCaseViewModel PrintCase { get; }

        public CasePrinter(IPrintWizardViewModel printWizard, IPrintCaseViewModel printCase, MainPrint flowToPrint,
            Action<int, int> synchronize, Dispatcher dispatcher) : base(printWizard, flowToPrint,
            synchronize, dispatcher)
        {
            PrintCase = printCase;
        }

        /// <summary>
        /// The printer's name is the case name.
        /// </summary>
        public override string Name => PrintCase.CaseName;

        /// <summary>
        /// The case is added and set as current before `LoadResults` or `Calculate` run, so both
        /// hooks receive a file already holding it.
        /// </summary>
        public override void Print(int itemsToPrint, ref int printedItems)
        {
            IScageFile scageFile = CommonServiceLocator.ServiceLocator.Current.GetInstance<IScageFile>();
            scageFile.ProjectInfos = _printWizard.CurrentFile.ProjectInfos;
            scageFile.ProjectCaseManager.Cases.Add(PrintCase.Case);
            scageFile.ProjectCaseManager.CurrentCase = PrintCase.Case;

            // When no results can be loaded, the case is calculated and loading is retried once.
            // The second `LoadResults` result is not checked, so printing continues either way.
            if (!LoadResults(scageFile))
            {
                Calculate(scageFile);
                LoadResults(scageFile);
            }

            // Each optional section is independent and checked in a fixed order: general data,
            // then behaviour law, then partial factors.
            if (PrintCase.GeneralData)
            {
                PrintGeneralData(scageFile, itemsToPrint, ref printedItems);
            }

            if (PrintCase.BehavioralLaw)
            {
                PrintBehaviorLaw(scageFile, itemsToPrint, ref printedItems);
            }

            if (PrintCase.PartialFactors)
            {
                PrintPartialFactors(scageFile, itemsToPrint, ref printedItems);
            }

            // Derived-class content always follows the optional sections, whichever flags are set.
            PrintSpecificData(scageFile, itemsToPrint, ref printedItems);
        }

        /// <summary>
        /// Emits two sections, project data and materials, but counts them as one progress item.
        /// </summary>
        private void PrintGeneralData(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            IProjectViewModel projectVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IProjectViewModel>();
            projectVm.SetDatas(currentFile);
            projectVm.Update();
            projectVm.Refresh();

            // Only control creation and binding go through the dispatcher. The view model was
            // already loaded and refreshed above.
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                ProjectDataSection projectData = new ProjectDataSection();
                projectData.DocSection.DataContext = projectVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(projectData.FlowDoc.Blocks.ToList());
            }, CancellationToken.None, DispatcherPriority.Normal);

            IMaterialsViewModel matVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            matVm.SetDatas(currentFile);
            matVm.Update();
            matVm.Refresh();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                GeneralMaterialsSection matSection = new GeneralMaterialsSection();
                matSection.DocSection.DataContext = matVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(matSection.FlowDoc.Blocks.ToList());
            }, CancellationToken.None, DispatcherPriority.Normal);

            // Progress is reported after both dispatcher calls have been issued.
            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        /// <summary>
        /// No `DataContext` is set here. The concrete curve is drawn into Chart1 and the steel
        /// curve into Chart2 from the materials view model's stress charts.
        /// </summary>
        private void PrintBehaviorLaw(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            IMaterialsViewModel matVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            matVm.SetDatas(currentFile);
            matVm.Update();
            matVm.Refresh();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                BehaviorLaw bl = new BehaviorLaw();
                // `PrintUtils.RenderGraphSafe` draws each OxyPlot model into the section's chart
                // inside its parent grid.
                PrintUtils.RenderGraphSafe(bl.ParentGrid, bl.Chart1, matVm.StressesCharts.ConcreteCurve.OxyModel);
                PrintUtils.RenderGraphSafe(bl.ParentGrid, bl.Chart2, matVm.StressesCharts.SteelCurve.OxyModel);
                _flowToPrint.FlowDoc.Blocks.AddRange(bl.FlowDoc.Blocks.ToList());
            }, CancellationToken.None, DispatcherPriority.Normal);

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        private void PrintPartialFactors(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            IMaterialsViewModel matVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            matVm.SetDatas(currentFile);
            matVm.Update();
            matVm.Refresh();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                PartialFactors pFactors = new PartialFactors();
                pFactors.DocSection.DataContext = matVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(pFactors.FlowDoc.Blocks.ToList());
            }, CancellationToken.None, DispatcherPriority.Normal);

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Available to derived classes for case types that print an envelope list. It counts as
        /// one progress item.
        /// </summary>
        protected void PrintEnvelopeList(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // Unlike the other sections, this view model is created and loaded inside the
                // dispatcher call. Messaging is disconnected before `SetDatas` and `Update` so
                // this instance ignores messages meant for the live view.
                IPhasesEnvelopesViewModel phasesVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
                phasesVm.DisconnectMessaging();
                phasesVm.SetDatas(currentFile);
                phasesVm.Update();

                EnvelopesListSection envelList = new EnvelopesListSection();
                envelList.DocSection.DataContext = phasesVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(envelList.FlowDoc.Blocks.ToList());
            }, CancellationToken.None, DispatcherPriority.Normal);

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        /// <summary>
        /// `Print` calls `Calculate` only when `LoadResults` returns false. `LoadResults` reports
        /// whether results for the current case were loaded into the file.
        /// </summary>
        protected abstract void Calculate(IScageFile currentFile);
        protected abstract bool LoadResults(IScageFile currentFile);
        protected abstract void PrintSpecificData(IScageFile currentFile, int itemsToPrint, ref int printedItems);
    }
}

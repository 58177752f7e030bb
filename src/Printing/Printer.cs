using System;
using System.Windows.Threading;
using Scage.Printing.Sections;
using ViewModels.ViewModel.Print;

namespace Scage.Printing
{
    /// <summary>
    /// Base for one printable report: Print appends its sections to the main document, and the
    /// item count is used for progress.
    /// </summary>
    public abstract class Printer
    {
        protected MainPrint _flowToPrint;
        protected IPrintWizardViewModel _printWizard;
        protected Action<int, int> _synchronize;
        protected Dispatcher _dispatcher;
        public abstract int CountItemsToPrint();
        public abstract string Name { get; }

        public Printer(IPrintWizardViewModel printWizard, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
        {
            _printWizard = printWizard;
            _flowToPrint = flowToPrint;
            _synchronize = synchronize;
            _dispatcher = dispatcher;
        }

        public abstract void Print(int itemsToPrint, ref int printedItems);
    }
}

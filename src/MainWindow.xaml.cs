using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CommonServiceLocator;
using Scage.Printing;
using Scage.Printing.Printers;
using Scage.Printing.Sections;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Calculator;
using ViewModels.ViewModel;
using ViewModels.ViewModel.Print;

namespace Scage
{
    /// <summary>
    /// The main window: its tabs show the main view model's children; Ctrl+P prints the open file.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<MainViewModel>();
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, PrintExecuted));
        }

        /// <summary>
        /// Prints every case of the open file (every section on) and its calculator: the printers
        /// run off the UI thread and build the document through this window's dispatcher, the
        /// title shows the progress, then the document goes to the system print dialog.
        /// </summary>
        private async void PrintExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var file = ((IMainViewModel)DataContext).CurrentFile;
            if (file == null)
            {
                return;
            }
            var printWizard = new PrintWizardViewModel(file);
            var mainPrint = new MainPrint();
            var printers = new List<Printer>();
            foreach (var printCase in printWizard.PrintCases)
            {
                printers.Add(printCase.Case.ScageProject.CaseType == EnumCaseType.CircularCage
                    ? new CircularPrinter(printWizard, printCase, mainPrint, ShowProgress, Dispatcher)
                    : new CircularPrelimPrinter(printWizard, printCase, mainPrint, ShowProgress, Dispatcher));
            }
            if (file.ReinforcedConcreteCalculator != null)
            {
                printers.Add(file.ReinforcedConcreteCalculator.SectionShape switch
                {
                    EnumSectionShape.Rectangular => new CalculatorRectangularPrinter(printWizard, mainPrint, ShowProgress, Dispatcher),
                    EnumSectionShape.TSection => new CalculatorTSectionPrinter(printWizard, mainPrint, ShowProgress, Dispatcher),
                    _ => new CalculatorCircularPrinter(printWizard, mainPrint, ShowProgress, Dispatcher)
                });
            }

            var itemsToPrint = printers.Sum(p => p.CountItemsToPrint());
            var title = Title;
            await Task.Run(() =>
            {
                var printedItems = 0;
                foreach (var printer in printers)
                {
                    printer.Print(itemsToPrint, ref printedItems);
                }
            });
            Title = title;

            var printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                printDialog.PrintDocument(((IDocumentPaginatorSource)mainPrint.FlowDoc).DocumentPaginator, title);
            }
        }

        private void ShowProgress(int itemsToPrint, int printedItems)
        {
            Dispatcher.Invoke(() => Title = $"Scage - {printedItems} / {itemsToPrint}");
        }
    }
}

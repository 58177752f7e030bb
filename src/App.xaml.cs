/*
 * Starts the WPF application: it registers the service locator before anything else, hooks
 * unhandled UI-thread exceptions, creates the main window and then acts on the command line. After
 * any "--verbose" flags are removed, a single remaining argument is opened as a file. Two or more
 * arguments are read as a validation or sealing switch plus a path; that run completes and the
 * application is then told to shut down. Failures from startup and from the dispatcher both go to
 * HandleError, which logs them and shows a localized message box.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using CommonServiceLocator;
using Scage.Controls.KReaOpeningWizard;
using Scage.Validation;
using SolnerexLibrary.Localisation;
using SolnerexLibrary.Logging;

namespace Scage
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [DllImport("kernel32.dll")]
        private static extern bool AttachConsole(int dwProcessId);

        [DllImport("kernel32.dll")]
        private static extern bool AllocConsole();

        private const int ATTACH_PARENT_PROCESS = -1;

        /// <summary>
        /// This static field is built once, when the class is first used and before the constructor
        /// runs, and every ServiceLocator lookup in the application resolves through it.
        /// </summary>
        private static readonly IServiceLocator _locator = new ServiceProviderLocator(AppServices.Build());

        public App()
        {
            // The services come first, so that HandleError can log from the very start.
            ServiceLocator.SetLocatorProvider(() => _locator);
            // Exceptions thrown on the UI thread and not caught elsewhere reach HandleError
            // through this handler.
            Dispatcher.UnhandledException += this.OnDispatcherUnhandledException;
        }

        private async void AppStartupAsync(object sender, StartupEventArgs e)
        {
            try
            {
                // The window is created before the arguments are parsed so that the file handlers
                // can reach its DataContext; it is shown only after parsing finishes.
                var mainWindow = new MainWindow();

                if (e.Args != null && e.Args.Length > 0)
                {
                    await this.ParseArgumentsAsync(e.Args, mainWindow);
                }

                mainWindow.Show();
            }
            catch (Exception ex)
            {
                this.HandleError(ex);
            }
        }

        private async Task ParseArgumentsAsync(string[] eArgs, MainWindow mainWindow)
        {
            // Example: for the arguments "--VERBOSE --seal x", verboseMode is true and cleanedArgs
            // becomes "--seal", "x".
            var verboseMode = eArgs.Any(a => a.Equals("--verbose", StringComparison.OrdinalIgnoreCase));
            var cleanedArgs = eArgs
                .Where(a => !a.Equals("--verbose", StringComparison.OrdinalIgnoreCase))
                .ToArray();

            // Any lone argument is treated as a file path, whatever its form.
            if (cleanedArgs.Length == 1)
            {
                this.OpenFileArgument(cleanedArgs[0], mainWindow);
                return;
            }

            // The first argument selects the action and the second is its path; further arguments
            // are ignored, and an unknown switch falls through, leaving the window to open
            // normally.
            if (cleanedArgs.Length > 1)
            {
                // Switch matching is case-sensitive, unlike the "--verbose" check.
                switch (cleanedArgs[0])
                {
                    case "-v":
                    case "--validate":
                    case "--valid":
                    case "--validation":
                        if (verboseMode)
                        {
                            EnsureConsoleAttached();
                        }
                        await ScientificValidationHelper.StartValidationAsync(cleanedArgs[1], mainWindow, verboseMode);
                        // After running validation from CLI, shutdown the application
                        this.Shutdown();
                        return;
                    case "--seal":
                        if (verboseMode)
                        {
                            EnsureConsoleAttached();
                        }
                        await ScientificValidationHelper.StartSealingAsync(cleanedArgs[1], mainWindow, verboseMode);
                        // After sealing, shutdown the application
                        this.Shutdown();
                        return;
                }
            }
        }

        private static void EnsureConsoleAttached()
        {
            // ATTACH_PARENT_PROCESS joins the console of the launching process, such as a
            // terminal; when there is none, a new console window is allocated instead.
            if (!AttachConsole(ATTACH_PARENT_PROCESS))
            {
                AllocConsole();
            }

            // Ensure Console.WriteLine uses a UTF8 encoding
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            // New writers bind Console to the handles that were just attached, and AutoFlush makes
            // each write appear at once.
            Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        }

        private void OpenFileArgument(string filename, MainWindow mainWindow)
        {
            ILoggerService logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            logger.Error("Opening file " + filename);
            // A missing file, or a DataContext of another type, ends here silently and leaves an
            // empty main window.
            if (!File.Exists(filename))
            {
                return;
            }
            if (!(mainWindow.DataContext is ViewModels.ViewModel.IMainViewModel mainViewModel))
            {
                return;
            }
            // The extension comparison ignores case, so "Model.SCG" also opens as a project.
            if (Path.GetExtension(filename).ToLower() == ".scg")
            {
                mainViewModel.OpenFileCommand.Execute(filename);
                return;
            }
            // These effort files are not opened directly: a new project is created and the file
            // becomes the internal effort source of its first phase.
            if (Path.GetExtension(filename).ToUpper() == ".K4P" || Path.GetExtension(filename).ToUpper() == ".K5P" || Path.GetExtension(filename).ToUpper() == ".K6P")
            {
                // Create a new empty project to fill up
                mainViewModel.NewFileCommand.Execute(null);
                // Feed it with the temporary data
                if (mainViewModel.PhasesEnvelopesViewModel?.PhasesViewModel?.FirstPhaseSource?.PhaseSource != null)
                {
                    mainViewModel.PhasesEnvelopesViewModel.PhasesViewModel.FirstPhaseSource.SelectedSource = ScageBusinessLibrary.Phasage.EnumPhaseSourceType.Internal_effort_file;
                    mainViewModel.PhasesEnvelopesViewModel.PhasesViewModel.FirstPhaseSource.InternalEffortFile = filename;
                    // Trigger a wizard to let the user set up required parameters
                    var wizard = new KReaProjectCreationWizard
                    {
                        DataContext = mainViewModel
                    };
                    // ShowDialog returns a nullable bool, and a null result is handled the same
                    // way as a cancel.
                    var success = wizard.ShowDialog();
                    if (!success.HasValue || !success.Value)
                    {
                        // The wizard was canceled, so we exit.
                        Shutdown();
                        return;
                    }
                    // Load phases and do calculations
                    mainViewModel.PhasesEnvelopesViewModel.PhasesViewModel.ReloadPhasesListCommand.Execute(null);
                    mainViewModel.PhasesEnvelopesSteelDesignViewModel.EnvelopesViewModel.AlCalculationCommand.Execute(null);
                }
            }
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this.HandleError(e.Exception);
        }

        private void HandleError(Exception exception)
        {
            // The log receives the message, the inner exception (which may be null), and the stack
            // trace before the modal error box appears.
            var logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            logger.Error(exception.Message);
            logger.Error(exception.InnerException?.ToString());
            logger.Error(exception.StackTrace);
            MessageBox.Show(LocalizationProvider.Get("UnexpectedErrorOccurred") + Environment.NewLine + exception.Message, LocalizationProvider.Get("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}

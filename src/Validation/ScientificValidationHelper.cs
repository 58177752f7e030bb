/*
 * Checks a folder of project files against fresh recalculations, or reseals them with fresh
 * results. Validation copies each .scg file to the temp folder and loads the original as a
 * reference. It then opens the copy through the main view model, recalculates its cases and hands
 * each reference case and its recalculated counterpart to ValidationFactory. The per-project
 * entries gather in a report written as XML under a reports subfolder. Sealing opens each
 * original, recalculates every case and saves over the file. All steps share the static fields set
 * by the entry methods, so two runs at once would overwrite each other's state.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using ViewModels.ViewModel;
using Providers.Files;
using ScageBusinessLibrary;
using CommonServiceLocator;
using ViewModels.Messages;
using SolnerexLibrary.Logging;
using System.IO;
using ScageBusinessLibrary.Cases;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Project;
using Automatic_Validation.Business;
using AutomaticValidation.Entites;

namespace Scage.Validation
{
    /// <summary>
    /// Scientific validation and sealing of a folder of projects (command line --validate and
    /// --seal); with verbose, the progress is also written to the console.
    /// </summary>
    static class ScientificValidationHelper
    {
        /// <summary>
        /// Project read from the original file on disk, replaced for each project; CheckCases takes
        /// the reference cases from it.
        /// </summary>
        private static IScageFile _currentProjectReference;
        /// <summary>
        /// Window's view model, used to open files and reach the case manager; each entry point
        /// assigns it.
        /// </summary>
        private static MainViewModel _mainViewModel;
        private static ReportValidation _report;
        /// <summary>
        /// Report entry of the project in progress; ValidationFactory receives it for each checked
        /// case.
        /// </summary>
        private static ProjectValidation _currentProjectValidation;
        private static ILoggerService _logger;
        private static bool _verbose;

        /// <summary>
        /// Runs the whole validation synchronously on the caller's thread and returns an already
        /// completed task; it sets the verbose flag, which StartValidation itself leaves unchanged.
        /// </summary>
        public static Task StartValidationAsync(string folderName, Scage.MainWindow mainWindow, bool verbose)
        {
            _verbose = verbose;
            StartValidation(folderName, mainWindow);
            return Task.CompletedTask;
        }


        public static void StartValidation(string folderName, Scage.MainWindow mainWindow)
        {
            // The logger is set first because Progress uses it. When the folder does not exist,
            // nothing else happens and no report is written.
            _logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            _logger.Debug("Start Validation " + folderName);

            if (Directory.Exists(folderName))
            {
                AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();

                _report = new ReportValidation
                {
                    PathToValidate = folderName,
                    SoftwareName = "Scage v" + assemblyName.Version.ToString().Substring(0, 1),
                    Version = assemblyName.Version.ToString(),
                    KernelHash = HashKernel()
                };

                _mainViewModel = mainWindow.DataContext as MainViewModel;
                // Subfolders are searched too, so every .scg file anywhere below the folder is
                // validated.
                ValidateProjects(Directory.GetFiles(folderName, "*.scg", System.IO.SearchOption.AllDirectories));

                _report.EndDate = DateTime.Now;
                GenerateXmlReportFromReport(_report);
               
            }
        }

        /// <summary>
        /// Looks for the calculation process file next to the executing assembly, using ProcessName
        /// as the search pattern, and hashes the first match with SHA-256; with no match the report
        /// gets an empty hash.
        /// </summary>
        private static string HashKernel()
        {
            FileInfo fileInfoAutomaticValidation = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            FileInfo[] projectProcesses = fileInfoAutomaticValidation.Directory.GetFiles(Providers.Calculation.ScageCalculationProvider.ProcessName);
            if (projectProcesses.Length > 0)
            {
                FileInfo kernelAssembly = projectProcesses[0];

                using var hashAlgo = SHA256.Create();
                using var kernelStream = kernelAssembly.OpenRead();
                var hash = hashAlgo.ComputeHash(kernelStream);

                StringBuilder sb = new StringBuilder();
                // "x2" writes two lowercase hex digits per byte, so byte 10 becomes "0a" and the
                // 32-byte hash becomes 64 characters.
                foreach (var b in hash)
                    sb.Append(b.ToString("x2"));

                return sb.ToString();
            }

            return string.Empty;
        }

        private static void ValidateProjects(string[] projectsFilePath)
        {
            foreach (var projectFileName in projectsFilePath)
            {                
                // The reference is loaded from the original, while only the temp copy is opened
                // and recalculated, so the original file stays untouched.
                var copyFileName = CopyProjectFile(projectFileName);
                LoadProjectReference(projectFileName);

                _currentProjectValidation = new ProjectValidation { Path = projectFileName };
                Progress("Start project Validation : " + projectFileName);

                // The entry is in the report before its cases are checked, because CheckCases adds
                // case results to it through _currentProjectValidation.
                _report.Projects.Add(_currentProjectValidation);

                _mainViewModel.OpenFileCommand.Execute(copyFileName.FullName);
                Recalculate();
                CheckCases();
            }
        }

        /// <summary>
        /// Recalculates the current case of the open project; its results are in the model when
        /// this returns.
        /// </summary>
        private static void Recalculate()
        {
            // The current case's project decides the mode: Phase when it has phases, otherwise
            // Case.
            var launchType = CalculationType.Case;
            if (_mainViewModel.ProjectViewModel.CaseManagerViewModel.CurrentCase.ScageProject.HasPhases)
            {
                launchType = CalculationType.Phase;
            }

            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new LaunchCalculationMessage(launchType));
        }

        /// <summary>
        /// Recalculates every project under the folder and saves it with its fresh results, so that
        /// the next validation compares against them.
        /// </summary>
        public static Task StartSealingAsync(string folderName, Scage.MainWindow mainWindow, bool verbose)
        {
            // Sealing sets its own logger and view model; it builds no report and computes no
            // kernel hash.
            _verbose = verbose;
            _logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            _mainViewModel = mainWindow.DataContext as MainViewModel;
            if (Directory.Exists(folderName))
            {
                foreach (var projectFileName in Directory.GetFiles(folderName, "*.scg", System.IO.SearchOption.AllDirectories))
                {
                    Progress("Seal project : " + projectFileName);
                    _mainViewModel.OpenFileCommand.Execute(projectFileName);
                    // Every case is recalculated, then the case the file opened on is current again.
                    var caseManager = _mainViewModel.ProjectViewModel.CaseManagerViewModel;
                    var openedCase = caseManager.SelectedItem;
                    // ToList takes a snapshot, so the loop is unaffected if the selection changes
                    // the case collection.
                    foreach (var caseViewModel in caseManager.Cases.OfType<CaseViewModel>().ToList())
                    {
                        caseManager.SelectedItem = caseViewModel;
                        Recalculate();
                    }
                    caseManager.SelectedItem = openedCase;
                    // Saves the current file, with its recalculated results, over the original
                    // path.
                    _mainViewModel.CurrentFile.GetSerializerProxy().Serialize(projectFileName);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>Logs a progress line, and writes it to the console in verbose mode.</summary>
        private static void Progress(string message)
        {
            // Needs _logger to be assigned, which both entry points do before calling this.
            _logger.Info(message);
            if (_verbose)
            {
                Console.WriteLine(message);
            }
        }

        private static void CheckCases()
        {
            // Every reference case is compared against the case at the same place in the open
            // copy, made the current case and recalculated first.
            var caseManager = _mainViewModel.ProjectViewModel.CaseManagerViewModel;
            foreach (IScageCase scageCase in _currentProjectReference.ProjectCaseManager.Cases)
            {
                var openCase = caseManager.Cases[_currentProjectReference.ProjectCaseManager.Cases.IndexOf(scageCase)];
                // The current case was just recalculated by ValidateProjects, so it is not
                // recalculated a second time here.
                if (openCase != caseManager.SelectedItem)
                {
                    caseManager.SelectedItem = openCase;
                    Recalculate();
                }
                // Each result view model starts reloading its results; the returned tasks are not
                // awaited, and the loop moves on at once.
                foreach (IContainsResultViewModel resultViewModel in _mainViewModel.ViewModels.Where(viewModel => viewModel is IContainsResultViewModel).Cast<IContainsResultViewModel>().ToList())
                {
                    resultViewModel.ReloadResults()
                        .ContinueWith(async t => await t);
                }
                
                Progress("Case Validation : " + scageCase.Name);                
                // The reference case's project and the project of the current case in the opened
                // copy go to the factory under the case's name.
                ValidationFactory.CreateCase<IScageProject>(_currentProjectValidation, scageCase.Name, scageCase.ScageProject, _mainViewModel.ProjectViewModel.CaseManagerViewModel.CurrentCase.Case.ScageProject);
            }
        }

        private static void LoadProjectReference(string projectFileName)
        {
            // The case list is emptied before reading, so only cases present after deserialization
            // are iterated by CheckCases.
            _currentProjectReference = ServiceLocator.Current.GetInstance<IScageFile>();
            _currentProjectReference.ProjectCaseManager.Cases.Clear();
            _currentProjectReference.GetSerializerProxy().DeserializeFromFile(projectFileName);
            // The project path is set to the original file, not the temp copy.
            _currentProjectReference.ProjectInfos.ProjectFilePath = projectFileName;
        }

        private static void GenerateXmlReportFromReport(ReportValidation reportValidation)
        {
            // CreateDirectory also returns an already existing reports folder, so repeated runs
            // share it.
            DirectoryInfo reportFolder = Directory.CreateDirectory(reportValidation.PathToValidate + @"\reports");
            if (reportFolder.Exists)
            {
                // The XML name and the empty .txt file beside it both use StartDate to the second,
                // so two runs started in the same second share file names.
                string reportFileName = reportFolder.FullName + @"\report_" + reportValidation.StartDate.ToString("yyyyMMddHHmmss") + ".xml";
                File.CreateText(reportFolder.FullName + @"\report_" + reportValidation.StartDate.ToString("yyyyMMddHHmmss") + ".txt").Close();
                reportValidation.GetSerializerProxy().Serialize(reportFileName);
            }                        
        }

        private static FileInfo CopyProjectFile(string fileProjectName)
        {   
            FileInfo fileInfo = new FileInfo(fileProjectName);
            // Projects with the same file name in different subfolders map to the same copy, and
            // each copy overwrites the one before.
            var copyFileName = Path.GetTempPath() + @"\Copy_" + fileInfo.Name;
            File.Copy(fileProjectName, copyFileName, true);
            return new FileInfo(copyFileName);
        }       
    }
}

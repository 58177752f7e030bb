/*
 * Holds the child view models in a fixed list. Opening or creating a file sets CurrentFile and
 * calls SetDatas on every child in list order. Afterwards, each child in turn gets Update and then
 * Refresh. A RefreshMessage repeats the Update and Refresh pass. A LaunchCalculationMessage runs
 * the kernel synchronously for the current file, loads the matching results into the model and
 * then sends a RefreshMessage. That message reaches this class and any tab view model that
 * registers for it itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Calculation;
using Providers.Files;
using Providers.Files.Results;
using ScageBusinessLibrary;
using SolnerexLibrary.Logging;
using ViewModels.Messages;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using ViewModels.ViewModel.CircularSteelSections;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Project;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel;

/// <summary>The main window: the open file and the view models of its tabs.</summary>
public interface IMainViewModel
{
    IScageFile? CurrentFile { get; }
    ICommand OpenFileCommand { get; }
    ICommand NewFileCommand { get; }
    IProjectViewModel ProjectViewModel { get; }
    IPhasesEnvelopesViewModel PhasesEnvelopesViewModel { get; }
    PhasesEnvelopesSteelDesignViewModel PhasesEnvelopesSteelDesignViewModel { get; }
}

/// <summary>
/// Opens or creates a file and hands it to every child view model (SetDatas, Update, Refresh);
/// refreshes them on RefreshMessage; calculates the current case on LaunchCalculationMessage.
/// </summary>
public class MainViewModel : ObservableObject, IMainViewModel
{
    private readonly IScageCalculationProvider _calculationProvider;
    private readonly ILoggerService _logger;
    /// <summary>
    /// List order is the order of SetDatas, Update and Refresh.
    /// </summary>
    private readonly List<IFileViewModel> _viewModels;
    private IScageFile? _currentFile;

    public MainViewModel(IMessenger messenger, IScageCalculationProvider calculationProvider, ILoggerService logger,
        IProjectViewModel projectViewModel, IMaterialsViewModel materialsViewModel, IPhasesEnvelopesViewModel phasesEnvelopesViewModel,
        PhasesEnvelopesSteelDesignViewModel phasesEnvelopesSteelDesignViewModel, ICircularSteelSectionsTabViewModel circularSteelSectionsTabViewModel,
        IPilePreliminaryDesignTabViewModel pilePreliminaryDesignTabViewModel, IInteractionDiagramGeneratorPreliminaryDesignTabViewModel interactionDiagramGeneratorTabViewModel,
        IConcreteCalculatorViewModel concreteCalculatorViewModel)
    {
        _calculationProvider = calculationProvider;
        _logger = logger;
        ProjectViewModel = projectViewModel;
        MaterialsViewModel = materialsViewModel;
        PhasesEnvelopesViewModel = phasesEnvelopesViewModel;
        PhasesEnvelopesSteelDesignViewModel = phasesEnvelopesSteelDesignViewModel;
        CircularSteelSectionsTabViewModel = circularSteelSectionsTabViewModel;
        PilePreliminaryDesignTabViewModel = pilePreliminaryDesignTabViewModel;
        InteractionDiagramGeneratorTabViewModel = interactionDiagramGeneratorTabViewModel;
        ConcreteCalculatorViewModel = concreteCalculatorViewModel;
        _viewModels = [projectViewModel, materialsViewModel, phasesEnvelopesViewModel, phasesEnvelopesSteelDesignViewModel, circularSteelSectionsTabViewModel,
            pilePreliminaryDesignTabViewModel, interactionDiagramGeneratorTabViewModel, concreteCalculatorViewModel];
        // The command parameter is expected to be the file path; null is not handled.
        OpenFileCommand = new RelayCommand<string>(path => OpenFile(path!));
        NewFileCommand = new RelayCommand(NewFile);
        // The handler works on the recipient the messenger passes in, not on a captured instance.
        messenger.Register<MainViewModel, RefreshMessage>(this, (r, m) => r.RefreshChildren());
        // The messenger is captured so Calculate can send the RefreshMessage once results are
        // loaded.
        messenger.Register<MainViewModel, LaunchCalculationMessage>(this, (r, m) => r.Calculate(m.CalculationType, messenger));
    }

    public IScageFile? CurrentFile
    {
        get => _currentFile;
        // SetProperty raises the change only when a different file is set.
        private set => SetProperty(ref _currentFile, value);
    }

    public ICommand OpenFileCommand { get; }

    public ICommand NewFileCommand { get; }

    public IProjectViewModel ProjectViewModel { get; }

    public IMaterialsViewModel MaterialsViewModel { get; }

    public IPhasesEnvelopesViewModel PhasesEnvelopesViewModel { get; }

    public PhasesEnvelopesSteelDesignViewModel PhasesEnvelopesSteelDesignViewModel { get; }

    public ICircularSteelSectionsTabViewModel CircularSteelSectionsTabViewModel { get; }

    public IPilePreliminaryDesignTabViewModel PilePreliminaryDesignTabViewModel { get; }

    public IInteractionDiagramGeneratorPreliminaryDesignTabViewModel InteractionDiagramGeneratorTabViewModel { get; }

    public IConcreteCalculatorViewModel ConcreteCalculatorViewModel { get; }

    /// <summary>Every child view model; those holding results are IContainsResultViewModel.</summary>
    public IEnumerable<IFileViewModel> ViewModels => _viewModels;

    private void OpenFile(string path)
    {
        _logger.Info("Open " + path);
        IScageFile file = new ScageFile();
        file.GetSerializerProxy().DeserializeFromFile(path);
        // The path is set after deserializing, so it is the location the file was opened from.
        file.ProjectInfos.ProjectFilePath = path;
        SetFile(file);
    }

    /// <summary>A file with one circular cage case, whose phasage has a first (effort file) phase source.</summary>
    private void NewFile()
    {
        var scageCase = CaseManagerViewModel.NewCase("Case 1");
        IScageFile file = new ScageFile();
        file.ProjectCaseManager.Cases.Add(scageCase);
        // The new case becomes current, so Calculate and the tabs work on it.
        file.ProjectCaseManager.CurrentCase = scageCase;
        SetFile(file);
    }

    private void SetFile(IScageFile file)
    {
        // CurrentFile changes before the children receive the file.
        CurrentFile = file;
        foreach (var viewModel in _viewModels)
            viewModel.SetDatas(file);
        // Children are refreshed only after all of them have the file, since one child's Update
        // may read the project state another child was given.
        RefreshChildren();
    }

    private void RefreshChildren()
    {
        // Each child runs Update and then Refresh before the next child starts; no child waits for
        // all Updates to finish.
        foreach (var viewModel in _viewModels)
        {
            viewModel.Update();
            viewModel.Refresh();
        }
    }

    /// <summary>
    /// Calculates the current case and loads its results into the model before returning: the
    /// validation compares them right after sending the message. The kernel is awaited off the
    /// calling thread's context, so blocking the UI thread cannot deadlock.
    /// </summary>
    private void Calculate(CalculationType calculationType, IMessenger messenger)
    {
        // Read once, so the kernel and the results loader work on the same file.
        var file = CurrentFile;
        if (file == null)
            return;
        _logger.Info("Calculate " + calculationType + " " + file.ProjectInfos.ProjectFilePath);
        // A Case calculation loads preliminary design results; any other calculation type runs
        // Module 2 and loads cage results.
        if (calculationType == CalculationType.Case)
        {
            // GetAwaiter().GetResult() blocks until the kernel finishes and rethrows its exception
            // unwrapped, so no results are loaded when it fails.
            Task.Run(() => _calculationProvider.Calculate(false, file)).GetAwaiter().GetResult();
            ResultsLoader.LoadPreliminaryDesignResults(file);
        }
        else
        {
            Task.Run(() => _calculationProvider.CalculateModule2(true, file, false)).GetAwaiter().GetResult();
            ResultsLoader.LoadCageResults(file);
        }
        // Sent only after the results are in the model, so every listener rebuilds from them.
        messenger.Send(new RefreshMessage());
    }
}

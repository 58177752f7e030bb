using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Calculation;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.PhasesEnvelopes;

/// <summary>The steel design of the case's cage against its envelopes.</summary>
public class PhasesEnvelopesSteelDesignViewModel : FileViewModelBase
{
    public PhasesEnvelopesSteelDesignViewModel(IMessenger messenger, IScageCalculationProvider calculationProvider) : base(messenger)
    {
        EnvelopesViewModel = new EnvelopesViewModel(messenger, calculationProvider);
    }

    public EnvelopesViewModel EnvelopesViewModel { get; }

    public override void SetDatas(IScageFile file)
    {
        base.SetDatas(file);
        EnvelopesViewModel.SetDatas(file);
    }
}

/// <summary>Calculates the cage of the current case for every envelope.</summary>
public class EnvelopesViewModel : FileViewModelBase
{
    private readonly IScageCalculationProvider _calculationProvider;

    public EnvelopesViewModel(IMessenger messenger, IScageCalculationProvider calculationProvider) : base(messenger)
    {
        _calculationProvider = calculationProvider;
        AlCalculationCommand = new RelayCommand(CalculateAll);
    }

    public ICommand AlCalculationCommand { get; }

    /// <summary>Waits for the kernel (started off the calling thread's context), then loads its results.</summary>
    private void CalculateAll()
    {
        if (File == null)
            return;
        var file = File;
        Task.Run(() => _calculationProvider.CalculateModule2(true, file, false)).GetAwaiter().GetResult();
        ResultsLoader.LoadCageResults(file);
        Messenger.Send(new RefreshMessage());
    }
}

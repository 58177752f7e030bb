/*
 * Exposes the current case's concrete and steel values for editing and keeps their stress-strain
 * graphs in step with them. Every setter goes through Write, which changes the model only when a
 * case is attached and then calls Refresh. Refresh rebuilds both graphs from the new values and
 * makes every bound property read again. Fcd and Fyd have no setter and are always read from the
 * model's materials.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.Materials;
using SolnerexLibrary.Licence;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials;

/// <summary>The current case's concrete and steel and their design laws.</summary>
public interface IMaterialsViewModel : IFileViewModel, IMaterialValues
{
}

/// <summary>Concrete and steel (MPa) and their design laws, as the material print sections show them.</summary>
public interface IMaterialValues
{
    StressesCharts StressesCharts { get; }
    double Fck { get; }
    double GammaC { get; }
    double Fcd { get; }
    double Fyk { get; }
    double GammaS { get; }
    double Fyd { get; }
    double Es { get; }
}

public class MaterialsViewModel : FileViewModelBase, IMaterialsViewModel
{
    public MaterialsViewModel(IMessenger messenger, ILicenceProvider licence) : base(messenger)
    {
        StressesCharts = new StressesCharts(licence.IsEvaluation);
    }

    public StressesCharts StressesCharts { get; }

    /// <summary>
    /// Without a case, each read returns a fresh default Concrete, so the getters still answer;
    /// Write keeps the setters from writing to it.
    /// </summary>
    private Concrete Concrete => Project?.Concrete ?? new();
    private Steel Steel => Project?.Steel ?? new();

    public double Fck { get => Concrete.Fck; set => Write(() => Concrete.Fck = value); }
    public double GammaC { get => Concrete.GammaC; set => Write(() => Concrete.GammaC = value); }
    public double Fcd => Concrete.Fcd;
    public double Fyk { get => Steel.Fyk; set => Write(() => Steel.Fyk = value); }
    public double GammaS { get => Steel.GammaS; set => Write(() => Steel.GammaS = value); }
    public double Fyd => Steel.Fyd;
    public double Es { get => Steel.Es; set => Write(() => Steel.Es = value); }

    public override void Refresh()
    {
        StressesCharts.SetMaterials(Concrete, Steel);
        // An empty property name tells bindings that every property changed, including Fcd and
        // Fyd, whose inputs have just changed.
        OnPropertyChanged(string.Empty);
    }

    private void Write(Action write)
    {
        // Without a case the new value is dropped and the graphs are not rebuilt.
        if (Project == null)
            return;
        write();
        Refresh();
    }
}

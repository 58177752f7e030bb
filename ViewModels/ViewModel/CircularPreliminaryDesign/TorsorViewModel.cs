/*
 * Wraps the model's torsors and piles for display with units. N and V are read as kN and M as
 * kN·m. PileTorsorsViewModel wraps each torsor of one pile, keeping their order.
 */
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

/// <summary>The efforts of one situation at one limit state.</summary>
public class TorsorViewModel
{
    public TorsorViewModel(Torsor torsor)
    {
        Situation = torsor.Situation;
        LimitState = torsor.LimitState;
        // A stored N of 1500 becomes 1500 kN; display units come from UnitsNet.
        N = Force.FromKilonewtons(torsor.N);
        M = Torque.FromKilonewtonMeters(torsor.M);
        V = Force.FromKilonewtons(torsor.V);
    }

    public string Situation { get; }
    public EnumSlsUls LimitState { get; }
    public Force N { get; }
    public Torque M { get; }
    public Force V { get; }
}

/// <summary>A pile and the torsors it is designed for.</summary>
public class PileTorsorsViewModel
{
    public PileTorsorsViewModel(PileTorsors pile)
    {
        PileName = pile.PileName;
        // The list is built once here and does not follow later changes to the pile.
        Torsors = pile.Torsors.Select(t => new TorsorViewModel(t)).ToList();
    }

    public string PileName { get; }
    public IReadOnlyList<TorsorViewModel> Torsors { get; }
}

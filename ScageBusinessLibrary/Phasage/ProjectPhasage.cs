using System;
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.Phasage;

/// <summary>
/// The phases of a case, the sources they are read from and the envelopes that group them.
/// </summary>
public class ProjectPhasage
{
    public List<PhaseSource> PhaseSources { get; set; } = new();
    public PhaseCollection Phases { get; set; } = new();
    public List<IEnvelope> Envelopes { get; set; } = new();
    public IEnvelope? SelectedEnvelope { get; set; }

    public IEnumerable<Phase> GetPhasesForEnvelope(IEnvelope envelope) => Phases.Where(p => p.RefEnvelope == envelope);
}

public class PhaseCollection : List<Phase>
{
    public Phase FindFirst(Func<Phase, bool> predicate) => this.First(predicate);
}

public class PhaseSource
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public EnumPhaseSourceType SelectedSource { get; set; }
    public string? InternalEffortFile { get; set; }
}

/// <summary>
/// One phase: its internal efforts by level (top to bottom), read from a phase source.
/// PhaseSourceId identifies the phase within its source, and results are re-linked by it.
/// </summary>
public class Phase
{
    public string Name { get; set; } = "";
    public string PhaseSourceId { get; set; } = "";
    public EnumLimitState LimitState { get; set; }
    public IEnvelope? RefEnvelope { get; set; }
    public List<EffortLevel> Efforts { get; set; } = new();
}

/// <summary>Internal efforts at one level: level in m, moments in kN.m, forces in kN.</summary>
public class EffortLevel
{
    public double Level { get; set; }
    public double Mx { get; set; }
    public double My { get; set; }
    public double N { get; set; }
    public double Vx { get; set; }
    public double Vy { get; set; }
}

public interface IEnvelope
{
    string Name { get; set; }
    EnumSlsSituation SlsSituation { get; set; }
    List<PhaseResult> Module2Results { get; set; }
}

public class Envelope : IEnvelope
{
    public string Name { get; set; } = "";
    public EnumSlsSituation SlsSituation { get; set; } = EnumSlsSituation.SlsC;
    public List<PhaseResult> Module2Results { get; set; } = new();
}

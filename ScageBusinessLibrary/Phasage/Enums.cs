namespace ScageBusinessLibrary.Phasage;

public enum EnumPhaseSourceType
{
    /// <summary>Internal efforts read from a K-Rea file (.K4P/.K5P/.K6P).</summary>
    Internal_effort_file,
    /// <summary>Internal efforts read from a Foxta file.</summary>
    Foxta
}

public enum EnumLimitState
{
    Uls,
    Sls,
    SlsUls
}

namespace ScageBusinessLibrary.Shared;

public enum EnumSlsUls
{
    Uls,
    Sls
}

/// <summary>SLS combination of an envelope: quasi-permanent, frequent or characteristic.</summary>
public enum EnumSlsSituation
{
    SlsQp,
    SlsF,
    SlsC
}

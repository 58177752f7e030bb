namespace ScageBusinessLibrary.Options;

public enum EnumUnitSystem
{
    /// <summary>m, mm, kN, kN.m, kg</summary>
    Metric,
    /// <summary>ft, in, kip, kip.ft, lb</summary>
    Imperial
}

public interface IProjectInfos
{
    /// <summary>Path of the .scg file; null or empty while the project is not saved.</summary>
    string? ProjectFilePath { get; set; }
    EnumUnitSystem UnitSystem { get; set; }
}

public class ProjectInfos : IProjectInfos
{
    public string? ProjectFilePath { get; set; }
    public EnumUnitSystem UnitSystem { get; set; }
}

namespace ScageBusinessLibrary.Materials;

/// <summary>Concrete: characteristic strength fck (MPa) and partial factor.</summary>
public class Concrete
{
    public double Fck { get; set; } = 30;
    public double GammaC { get; set; } = 1.5;
}

/// <summary>Reinforcing steel: yield strength fyk (MPa), modulus Es (MPa) and partial factor.</summary>
public class Steel
{
    public double Fyk { get; set; } = 500;
    public double Es { get; set; } = 200000;
    public double GammaS { get; set; } = 1.15;
}

namespace ScageBusinessLibrary.Materials;

/// <summary>Concrete: characteristic strength fck (MPa), partial factor and design strength fcd (MPa).</summary>
public class Concrete
{
    public double Fck { get; set; } = 30;
    public double GammaC { get; set; } = 1.5;
    public double Fcd => Fck / GammaC;
}

/// <summary>Reinforcing steel: yield strength fyk (MPa), modulus Es (MPa), partial factor and design strength fyd (MPa).</summary>
public class Steel
{
    public double Fyk { get; set; } = 500;
    public double Es { get; set; } = 200000;
    public double GammaS { get; set; } = 1.15;
    public double Fyd => Fyk / GammaS;
}

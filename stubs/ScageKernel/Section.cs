// Part of the calculation kernel stand-in (see Program.cs): the real kernel is not rebuilt here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Materials;

namespace ScageKernel;

/// <summary>A steel layer: depth below the top face (m) and area (m²).</summary>
internal record Layer(double Depth, double Area);

/// <summary>
/// Strains of the top and bottom faces (compression positive), the forces they give (MN, MN.m
/// about the concrete centroid, positive when the top is compressed) and the highest concrete
/// compression and steel tension (MPa).
/// </summary>
internal record StrainState(double Top, double Bottom, double N, double M, double ConcreteStress, double SteelStress)
{
    public StrainState Scaled(double s) => new(Top * s, Bottom * s, N * s, M * s, ConcreteStress * s, SteelStress * s);
}

/// <summary>
/// A reinforced-concrete section bent about a horizontal axis, shared by the rectangle, the T and
/// the circle: the concrete outline as its width at each depth below the top face, the steel as
/// layers. Units: m, MN, MN.m, MPa; N compression positive.
/// </summary>
internal class Section
{
    private const int Strips = 200;
    private const int CurvePoints = 40;
    private const double Ecu = 0.0035;
    // Simplification (SLS): Ec = Es / n with the textbook long-term modular ratio n = 15.
    private const double ModularRatio = 15;
    private const double UMin = 1e-6, UMax = 1 - 1e-6;

    private readonly Func<double, double> _width;
    private readonly Concrete _concrete;
    private readonly Steel _steel;

    public Section(double height, Func<double, double> width, IEnumerable<Layer> layers, Concrete concrete, Steel steel)
    {
        Height = height;
        _width = width;
        Layers = layers.Where(l => l.Area > 0).ToList();
        if (Layers.Count == 0)
            throw new InvalidDataException("a section has no bar");
        _concrete = concrete;
        _steel = steel;
        double area = 0, moment = 0, dy = height / Strips;
        for (var i = 0; i < Strips; i++)
        {
            var y = (i + 0.5) * dy;
            area += width(y) * dy;
            moment += width(y) * dy * y;
        }
        Centroid = moment / area;
    }

    public double Height { get; }
    public List<Layer> Layers { get; }
    /// <summary>Depth of the concrete centroid below the top face (m).</summary>
    public double Centroid { get; }
    private double Fyd => _steel.Fyd;

    /// <summary>A T section (a rectangle when the flange is as wide as the web or has no thickness).</summary>
    public static Section Tee(double height, double web, double flange, double flangeThickness, IEnumerable<Layer> layers, Concrete concrete, Steel steel) =>
        new(height, y => y < flangeThickness ? flange : web, layers, concrete, steel);

    /// <summary>A circle; the bars' angles (°) are measured from the compressed side, at angle direction.</summary>
    public static Section Circle(double diameter, IEnumerable<PositionedBar> bars, double direction, Concrete concrete, Steel steel)
    {
        var r = diameter / 2;
        var layers = bars.Select(b => new Layer(
            r - (r - b.EdgeDistance) * Math.Cos((b.Angle - direction) * Math.PI / 180),
            Math.PI * Math.Pow(b.Diameter / 1000, 2) / 4));
        return new Section(diameter, y => 2 * Math.Sqrt(Math.Max(0, r * r - (r - y) * (r - y))), layers, concrete, steel);
    }

    /// <summary>The same section upside down: its positive moments are the negative ones of this one.</summary>
    public Section Flipped() =>
        new(Height, y => _width(Height - y), Layers.Select(l => l with { Depth = Height - l.Depth }), _concrete, _steel);

    /// <summary>
    /// ULS forces with the top fibre at εcu = 3.5‰ and the neutral axis at depth x.
    /// Simplification: rectangular stress block 0.8x at 0.85 fck/γc, elastic-plastic bars (fyk/γs,
    /// no strain limit), concrete displaced by the bars not deducted.
    /// </summary>
    public StrainState Ultimate(double x)
    {
        double n = 0, m = 0, fcd = 0.85 * _concrete.Fck / _concrete.GammaC, dy = Math.Min(0.8 * x, Height) / Strips;
        for (var i = 0; i < Strips; i++)
        {
            var y = (i + 0.5) * dy;
            n += fcd * _width(y) * dy;
            m += fcd * _width(y) * dy * (Centroid - y);
        }
        foreach (var layer in Layers)
        {
            var force = Math.Clamp(_steel.Es * Ecu * (x - layer.Depth) / x, -Fyd, Fyd) * layer.Area;
            n += force;
            m += force * (Centroid - layer.Depth);
        }
        return new StrainState(Ecu, Ecu * (x - Height) / x, n, m, 0, 0);
    }

    /// <summary>Neutral axis depth x = h u / (1 - u): from pure tension (u → 0) to pure compression (u → 1).</summary>
    private double Depth(double u) => Height * u / (1 - u);

    /// <summary>The ultimate state whose axial force is n (the nearest end of the diagram beyond it).</summary>
    public StrainState UltimateFor(double n)
    {
        double lo = UMin, hi = UMax;
        for (var i = 0; i < 60; i++)
        {
            var mid = (lo + hi) / 2;
            if (Ultimate(Depth(mid)).N < n) lo = mid; else hi = mid;
        }
        return Ultimate(Depth((lo + hi) / 2));
    }

    /// <summary>
    /// Flexural mobilisation M / M_Rd(N) for m ≥ 0 (top compressed). Beyond the section's axial
    /// capacity there is no M_Rd: the ratio is then N / N_Rd (above 1).
    /// </summary>
    public double BendingRatio(double n, double m)
    {
        var nMin = Ultimate(Depth(UMin)).N;
        var nMax = Ultimate(Depth(UMax)).N;
        if (n > nMax || n < nMin)
            return n / (n > nMax ? nMax : nMin);
        var mRd = UltimateFor(n).M;
        return mRd > 0 ? m / mRd : double.PositiveInfinity;
    }

    /// <summary>
    /// The ULS interaction diagram (N, M): positive moments, then the negative ones of the flipped
    /// section (once every bar yields in compression the points repeat: they are kept once).
    /// </summary>
    public List<(double N, double M)> UltimateCurve()
    {
        List<(double N, double M)> Side(Section s, double sign) => Enumerable.Range(0, CurvePoints + 1)
            .Select(i => s.Ultimate(s.Depth(Math.Clamp((double)i / CurvePoints, UMin, UMax))))
            .Select(state => (state.N, sign * state.M)).Distinct().ToList();
        var flipped = Side(Flipped(), -1);
        flipped.Reverse();
        return Side(this, 1).Concat(flipped).ToList();
    }

    /// <summary>
    /// Simplification (SLS): linear-elastic cracked section — plane sections, concrete in
    /// compression only (Ec = Es/15), bars elastic — for the given face strains.
    /// </summary>
    public StrainState Elastic(double top, double bottom)
    {
        double n = 0, m = 0, ec = _steel.Es / ModularRatio, dy = Height / Strips, steelTension = 0;
        for (var i = 0; i < Strips; i++)
        {
            var y = (i + 0.5) * dy;
            var force = ec * Math.Max(0, top + (bottom - top) * y / Height) * _width(y) * dy;
            n += force;
            m += force * (Centroid - y);
        }
        foreach (var layer in Layers)
        {
            var strain = top + (bottom - top) * layer.Depth / Height;
            n += _steel.Es * strain * layer.Area;
            m += _steel.Es * strain * layer.Area * (Centroid - layer.Depth);
            steelTension = Math.Max(steelTension, -_steel.Es * strain);
        }
        return new StrainState(top, bottom, n, m, ec * Math.Max(0, Math.Max(top, bottom)), steelTension);
    }

    /// <summary>
    /// The elastic state under (n, m): the face strains lie on a circle, (cos t, sin t) times a
    /// factor; the forces scale with that factor, so t is found where the forces point along
    /// (n, m), then scaled.
    /// </summary>
    public StrainState Service(double n, double m)
    {
        if (n == 0 && m == 0)
            return Elastic(0, 0);
        StrainState At(double t) => Elastic(Math.Cos(t), Math.Sin(t));
        double Cross(StrainState s) => s.N * m - s.M * n;
        const int steps = 360;
        var previous = At(-Math.PI);
        for (var i = 1; i <= steps; i++)
        {
            double lo = -Math.PI + 2 * Math.PI * (i - 1) / steps, hi = lo + 2 * Math.PI / steps;
            var next = At(hi);
            if (previous.N * n + previous.M * m > 0 && Cross(previous) * Cross(next) <= 0)
            {
                var loCross = Cross(previous);
                for (var j = 0; j < 50; j++)
                {
                    var mid = (lo + hi) / 2;
                    if (Cross(At(mid)) * loCross > 0) lo = mid; else hi = mid;
                }
                var state = At((lo + hi) / 2);
                return state.Scaled(Math.Sqrt(n * n + m * m) / Math.Sqrt(state.N * state.N + state.M * state.M));
            }
            previous = next;
        }
        throw new InvalidDataException("the section has no elastic state for these efforts");
    }

    /// <summary>SLS diagram: the (N, M) at which the concrete reaches 0.6 fck or the steel 0.8 fyk.</summary>
    public List<(double N, double M)> ServiceCurve() => Enumerable.Range(0, 2 * CurvePoints + 1)
        .Select(i => Elastic(Math.Cos(Math.PI * i / CurvePoints), Math.Sin(Math.PI * i / CurvePoints)))
        .Select(s => s.Scaled(1 / ServiceRatio(s)))
        .Select(s => (s.N, s.M)).ToList();

    /// <summary>The higher of σc / 0.6 fck and σs / 0.8 fyk.</summary>
    public double ServiceRatio(StrainState s) => Math.Max(s.ConcreteStress / (0.6 * _concrete.Fck), s.SteelStress / (0.8 * _steel.Fyk));

    /// <summary>Depth of the compressed zone from the more compressed face (0 to h).</summary>
    public double CompressedDepth(StrainState s)
    {
        var (high, low) = s.Top >= s.Bottom ? (s.Top, s.Bottom) : (s.Bottom, s.Top);
        return high <= 0 ? 0 : low >= 0 ? Height : Height * high / (high - low);
    }

    /// <summary>
    /// Simplification (crack width): w = sr,max σs / Es with the crack spacing
    /// sr,max = 1.3 (h − x) of EC2 (7.14). In m.
    /// </summary>
    public double CrackWidth(StrainState s) => 1.3 * (Height - CompressedDepth(s)) * s.SteelStress / _steel.Es;

    /// <summary>
    /// Simplification (shear): V_Rd = v_min bw d + Asw/s · 0.9 d · fyd — the concrete's minimum
    /// shear strength v_min = 0.035 k^1.5 √fck (EC2 6.3N) on the width at mid-depth, plus vertical
    /// hoops at 45°. hoopArea is Asw/s (m²/m). In MN.
    /// </summary>
    public double ShearCapacity(double hoopArea)
    {
        var d = Layers.Max(l => l.Depth);
        var k = Math.Min(2, 1 + Math.Sqrt(0.2 / d));
        return 0.035 * Math.Pow(k, 1.5) * Math.Sqrt(_concrete.Fck) * _width(Height / 2) * d + hoopArea * 0.9 * d * Fyd;
    }
}

// Part of the calculation kernel stand-in (see Program.cs): the real kernel is not rebuilt here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Providers.Files;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;

namespace ScageKernel;

/// <summary>
/// Module 1 for a preliminary design case: the section chosen for each pile, and the diagrams of
/// each diameter of the interaction diagram generator.
/// </summary>
internal static class PreliminaryDesignCalculation
{
    public static void Run(IScageCase scageCase, string? projectFilePath)
    {
        var project = scageCase.ScageProject;
        var design = project.CircularPreliminaryDesign;
        var piles = new Module1CircularPreliminaryDesignResults { Lines = design.Piles.Select(p => Design(p, design.SearchParameters, project)).ToList() };
        var generator = new Module1CircularInteractionDiagramResults();
        var search = design.GeneratorSearchParameters;
        var barDiameter = search.BarDiameters.FirstOrDefault();
        foreach (var diameter in search.Diameters)
        {
            var section = Pile(diameter, search.MinBarCount, barDiameter, search.Cover, project);
            generator.Lines.Add(Fill(new DiameterResultLine(), section, diameter, search.MinBarCount, barDiameter, design.GeneratorTorsors));
        }
        ScageXml.Write(piles, ResultPaths.ResultFile(projectFilePath, scageCase.Id, CircularPrelimDesignFileResultProvider.Kind));
        ScageXml.Write(generator, ResultPaths.ResultFile(projectFilePath, scageCase.Id, CircularInteractionDiagramFileResultProvider.Kind));
    }

    /// <summary>
    /// The searched sections from the smallest steel area up (then the smaller diameter first);
    /// the first whose work ratio is at most 1 is chosen. When none fits, the pile still gets a
    /// line: the last section searched (the most steel), whose work ratio above 1 shows it.
    /// </summary>
    private static PileSynthesisLine Design(PileTorsors pile, PreliminaryDesignSearchParameters search, IScageProject project)
    {
        var candidates = (from d in search.Diameters
                          from phi in search.BarDiameters
                          from n in Enumerable.Range(search.MinBarCount, Math.Max(0, search.MaxBarCount - search.MinBarCount + 1))
                          orderby n * phi * phi, d
                          select (Diameter: d, Count: n, BarDiameter: phi)).ToList();
        if (candidates.Count == 0)
            throw new InvalidDataException($"pile '{pile.PileName}': the search parameters give no section");
        (double Diameter, int Count, double BarDiameter) chosen = default;
        Section section = null!;
        double ratio = 0;
        foreach (var candidate in candidates)
        {
            chosen = candidate;
            section = Pile(candidate.Diameter, candidate.Count, candidate.BarDiameter, search.Cover, project);
            ratio = pile.Torsors.Select(t => Ratio(section, t)).DefaultIfEmpty(0).Max();
            if (ratio <= 1)
                break;
        }
        return Fill(new PileSynthesisLine { PileName = pile.PileName, WorkRatio = ratio }, section, chosen.Diameter, chosen.Count, chosen.BarDiameter, pile.Torsors);
    }

    /// <summary>ULS: M / M_Rd(N); SLS: the higher of σc / 0.6 fck and σs / 0.8 fyk.</summary>
    private static double Ratio(Section section, Torsor torsor) => torsor.LimitState == EnumSlsUls.Uls
        ? section.BendingRatio(torsor.N / 1000, Math.Abs(torsor.M) / 1000)
        : section.ServiceRatio(section.Service(torsor.N / 1000, Math.Abs(torsor.M) / 1000));

    /// <summary>A pile of the given diameter (m) with count bars (mm) evenly spaced, their axes at cover (m) from the edge.</summary>
    private static Section Pile(double diameter, int count, double barDiameter, double cover, IScageProject project) =>
        Section.Circle(diameter, Enumerable.Range(0, count).Select(i => new PositionedBar { EdgeDistance = cover, Angle = 360.0 * i / count, Diameter = barDiameter }),
            0, project.Concrete, project.Steel);

    /// <summary>The section's data and one diagram per distinct (situation, limit state) of the torsors.</summary>
    private static T Fill<T>(T line, Section section, double diameter, int count, double barDiameter, List<Torsor> torsors) where T : DiameterResultLine
    {
        line.Diameter = diameter;
        line.BarCount = count;
        line.BarDiameter = barDiameter;
        line.SteelRatio = 100 * count * Math.Pow(barDiameter / 1000 / diameter, 2);
        line.Diagrams = torsors.GroupBy(t => (t.Situation, t.LimitState)).Select(g => new SituationDiagram
        {
            Situation = g.Key.Situation,
            LimitState = g.Key.LimitState,
            Curve = Points(g.Key.LimitState == EnumSlsUls.Uls ? section.UltimateCurve() : section.ServiceCurve()),
            Torsors = g.ToList()
        }).ToList();
        return line;
    }

    /// <summary>MN, MN.m to kN, kN.m.</summary>
    public static List<DiagramPoint> Points(List<(double N, double M)> curve) =>
        curve.Select(p => new DiagramPoint { N = p.N * 1000, M = p.M * 1000 }).ToList();
}

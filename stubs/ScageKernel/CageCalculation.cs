// Part of the calculation kernel stand-in (see Program.cs): the real kernel is not rebuilt here.
using System;
using System.IO;
using System.Linq;
using Providers.Files;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;

namespace ScageKernel;

/// <summary>Module 2: the cage of a case checked at each level of each phase of the chosen envelopes.</summary>
internal static class CageCalculation
{
    public static void Run(IScageCase scageCase, bool allEnvelopes, string? projectFilePath)
    {
        var project = scageCase.ScageProject;
        if (project.CircularCage.Elements.Count == 0)
            throw new InvalidDataException($"case '{scageCase.Name}': the cage has no element");
        var phasage = project.Phasage;
        var envelopes = allEnvelopes
            ? phasage.Envelopes
            : [phasage.SelectedEnvelope ?? throw new InvalidDataException($"case '{scageCase.Name}': no envelope is selected")];
        var results = new CageResults { OffsetLength = AnchorageLength(project) };
        foreach (var phase in envelopes.SelectMany(phasage.GetPhasesForEnvelope))
            results.PhaseResults.Add(new PhaseResult { Phase = phase, Levels = phase.Efforts.Select(e => Check(project, e)).ToList() });
        ScageXml.Write(results, ResultPaths.ResultFile(projectFilePath, scageCase.Id, RectangularCageFileResultProvider.Kind));
    }

    private static LevelResult Check(IScageProject project, EffortLevel effort)
    {
        var cage = project.CircularCage;
        var z = effort.Level;
        var element = cage.Elements.FirstOrDefault(e => e.Ztop >= z && z >= e.Zbottom)
            ?? throw new InvalidDataException($"level {z} m is outside every element of the cage");
        var moment = Math.Sqrt(effort.Mx * effort.Mx + effort.My * effort.My);
        var shear = Math.Sqrt(effort.Vx * effort.Vx + effort.Vy * effort.Vy);
        // The section is turned so that its compressed side faces the combined moment.
        var direction = Math.Atan2(effort.My, effort.Mx) * 180 / Math.PI;
        var section = Section.Circle(cage.Diameter, element.LongitudinalBars.SelectMany(g => g.Bars), direction, project.Concrete, project.Steel);
        var zone = element.TransversalZones.Where(t => t.Ztop >= z).MinBy(t => t.Ztop);
        // Two legs per hoop.
        var hoopArea = zone == null ? 0 : zone.HoopsPerLevel * 2 * Math.PI * Math.Pow(zone.Diameter / 1000, 2) / 4 / zone.Spacing;
        var service = section.Service(effort.N / 1000, moment / 1000);
        return new LevelResult
        {
            Level = z,
            MCombined = moment,
            VCombined = shear,
            TauFlexuralMobilised = section.BendingRatio(effort.N / 1000, moment / 1000),
            TauShearMobilised = shear / 1000 / section.ShearCapacity(hoopArea),
            TensileSteelStress = service.SteelStress,
            ConcreteCompressiveStress = service.ConcreteStress,
            CrackWidth = section.CrackWidth(service) * 1000
        };
    }

    /// <summary>
    /// Simplification (offset length): the design anchorage length of the largest bar,
    /// lbd = φ/4 · fyd/fbd with fbd = 2.25 fctd (good bond) and fctd = 0.7 · 0.3 fck^(2/3) / γc. In m.
    /// </summary>
    private static double AnchorageLength(IScageProject project)
    {
        var largest = project.CircularCage.Elements.SelectMany(e => e.LongitudinalBars).SelectMany(g => g.Bars)
            .Select(b => b.Diameter / 1000).DefaultIfEmpty(0).Max();
        var fctd = 0.7 * 0.3 * Math.Pow(project.Concrete.Fck, 2.0 / 3) / project.Concrete.GammaC;
        return largest / 4 * project.Steel.Fyd / (2.25 * fctd);
    }
}

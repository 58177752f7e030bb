using System.Linq;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;

namespace Providers.Validation.ModelValidation.CircularCage;

/// <summary>Checks that the kernel can calculate a circular cage for the phases of its case.</summary>
public class ValidatableCircularCage
{
    private readonly ScageBusinessLibrary.Cages.CircularCage _circularCage;
    private readonly IScageProject _project;

    /// <summary>The project infos are not needed by any check (lengths are in m whatever the unit system).</summary>
    public ValidatableCircularCage(ScageBusinessLibrary.Cages.CircularCage circularCage, IScageProject project, IProjectInfos projectInfos)
    {
        _circularCage = circularCage;
        _project = project;
    }

    /// <summary>
    /// False when the cage has no element, an element whose bottom is not below its top or that
    /// holds no longitudinal bar, a bar outside the section (edge distance not within the radius,
    /// diameter not positive), a transversal zone whose top is outside its element or whose spacing
    /// is not positive, or when a level of the envelopes' phases lies in no element.
    /// </summary>
    public bool Validate()
    {
        var radius = _circularCage.Diameter / 2;
        if (_circularCage.Elements.Count == 0)
            return false;
        foreach (var element in _circularCage.Elements)
        {
            var bars = element.LongitudinalBars.SelectMany(g => g.Bars).ToList();
            if (element.Zbottom >= element.Ztop || bars.Count == 0)
                return false;
            if (bars.Any(b => b.EdgeDistance <= 0 || b.EdgeDistance >= radius || b.Diameter <= 0))
                return false;
            if (element.TransversalZones.Any(z => z.Ztop > element.Ztop || z.Ztop <= element.Zbottom || z.Spacing <= 0))
                return false;
        }
        var phasage = _project.Phasage;
        var levels = phasage.Envelopes.SelectMany(phasage.GetPhasesForEnvelope).SelectMany(p => p.Efforts).Select(e => e.Level);
        return levels.All(z => _circularCage.Elements.Any(e => e.Ztop >= z && z >= e.Zbottom));
    }
}

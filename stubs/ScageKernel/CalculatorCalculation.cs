// Part of the calculation kernel stand-in (see Program.cs): the real kernel is not rebuilt here.
using System;
using System.Collections.Generic;
using Providers.Files;
using Providers.Files.Results;
using ScageBusinessLibrary.Calculator;

namespace ScageKernel;

/// <summary>Module 1 for the section calculator: a LoadResult for every load of every design line.</summary>
internal static class CalculatorCalculation
{
    public static void Run(ReinforcedConcreteCalculator calculator, string? projectFilePath)
    {
        foreach (var line in calculator.DesignLines)
        {
            var section = Build(calculator, line);
            foreach (var load in line.Loads)
                load.Result = Check(section, load);
        }
        ScageXml.Write(calculator, ResultPaths.ResultFile(projectFilePath, CalculatorFileResultProvider.CaseId, CalculatorFileResultProvider.Kind));
    }

    private static Section Build(ReinforcedConcreteCalculator c, DesignLine line)
    {
        // Rectangle and T: the steel areas (cm²) at Cover from the top and bottom faces.
        var layers = new List<Layer> { new(line.Cover, line.TopSteelArea * 1e-4), new(c.Height - line.Cover, line.BottomSteelArea * 1e-4) };
        return c.SectionShape switch
        {
            EnumSectionShape.Circular => Section.Circle(c.Diameter, line.Bars.Bars, 0, c.Concrete, c.Steel),
            EnumSectionShape.TSection => Section.Tee(c.Height, c.Width, c.FlangeWidth, c.FlangeThickness, layers, c.Concrete, c.Steel),
            _ => Section.Tee(c.Height, c.Width, c.Width, 0, layers, c.Concrete, c.Steel)
        };
    }

    private static LoadResult Check(Section section, CalculatorLoad load)
    {
        double n = load.N / 1000, m = load.M / 1000;
        // ULS with the compressed face on top: a negative moment is a positive one of the flipped section.
        var oriented = m >= 0 ? section : section.Flipped();
        var ultimate = oriented.UltimateFor(n);
        var service = section.Service(n, m);
        var shearCapacity = oriented.ShearCapacity(0);
        return new LoadResult
        {
            UlsDiagram = PreliminaryDesignCalculation.Points(section.UltimateCurve()),
            SlsDiagram = PreliminaryDesignCalculation.Points(section.ServiceCurve()),
            UlsTopStrain = 1000 * (m >= 0 ? ultimate.Top : ultimate.Bottom),
            UlsBottomStrain = 1000 * (m >= 0 ? ultimate.Bottom : ultimate.Top),
            UlsNeutralAxisDepth = oriented.CompressedDepth(ultimate),
            SlsTopStrain = 1000 * service.Top,
            SlsBottomStrain = 1000 * service.Bottom,
            SlsNeutralAxisDepth = section.CompressedDepth(service),
            SlsConcreteStress = service.ConcreteStress,
            SlsSteelStress = service.SteelStress,
            BendingRatio = oriented.BendingRatio(n, Math.Abs(m)),
            ShearCapacity = shearCapacity * 1000,
            ShearRatio = Math.Abs(load.V) / 1000 / shearCapacity,
            CrackWidth = section.CrackWidth(service) * 1000
        };
    }
}

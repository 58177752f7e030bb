/*
 * Drives ConcreteCalculatorViewModel along the paths the printers take. A file holding only a
 * reinforced-concrete calculator is attached, read and refreshed. A results card is then switched
 * to ULS or SLS and a line selected, and RefreshSync calculates. The charts and drawings are
 * compared with the results stored on the model loads. Other tests cover ResetResult, the
 * RefreshMessage subscription and a file with no calculator.
 */
using System;
using System.IO;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using OxyPlot;
using Providers.Calculation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cages;
using ScageBusinessLibrary.Calculator;
using ViewModels.Messages;
using ViewModels.ViewModel.Calculator;
using Xunit;

namespace Scage.Tests;

public class CalculatorTests
{
    private static IScageFile NewFile(EnumSectionShape shape, params DesignLine[] lines)
    {
        IScageFile file = new ScageFile { ReinforcedConcreteCalculator = new ReinforcedConcreteCalculator { SectionShape = shape, DesignLines = lines.ToList() } };
        // A fresh temp path per file, so the result files of different tests never meet.
        file.ProjectInfos.ProjectFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".scg");
        return file;
    }

    /// <summary>As CalculatorPrinter.Print: disconnect, attach, read, refresh.</summary>
    private static ConcreteCalculatorViewModel Open(IScageFile file, IMessenger? messenger = null)
    {
        // A messenger passed in stays connected; without one, messaging is cut so no outside
        // refresh reaches the view model.
        var vm = new ConcreteCalculatorViewModel(messenger ?? new WeakReferenceMessenger(), new EvaluationLicence(), new ScageCalculationProvider());
        if (messenger == null)
            vm.DisconnectMessaging();
        vm.SetDatas(file);
        vm.Update();
        vm.Refresh();
        return vm;
    }

    /// <summary>
    /// Rectangular and T lines: steel areas of 20 at the bottom and 5 at the top, and one load per
    /// moment at N 200 and V 150.
    /// </summary>
    private static DesignLine Line(double level, params double[] moments) => new()
    {
        Name = "L" + level,
        Level = level,
        BottomSteelArea = 20,
        TopSteelArea = 5,
        Loads = moments.Select(m => new CalculatorLoad { Name = "M" + m, N = 200, M = m, V = 150 }).ToList()
    };

    /// <summary>
    /// Six 25 mm bars every 60°, 0.07 m from the edge, with crack opening checked; the loads are at
    /// N 500 and V 200.
    /// </summary>
    private static DesignLine CircularLine(params double[] moments) => new()
    {
        Name = "C",
        CheckCrackOpening = true,
        Bars = new LongitudinalBarGroup { Bars = Enumerable.Range(0, 6).Select(i => new PositionedBar { EdgeDistance = 0.07, Angle = 60 * i, Diameter = 25 }).ToList() },
        Loads = moments.Select(m => new CalculatorLoad { Name = "M" + m, N = 500, M = m, V = 200 }).ToList()
    };

    [Fact]
    public void RectangularPrintPathShowsTheSelectedLineAtUlsThenSls()
    {
        // Design lines: level -2 with M 100, then level 0 with M 300.
        var file = NewFile(EnumSectionShape.Rectangular, Line(-2, 100), Line(0, 300));
        var vm = Open(file);
        Assert.Empty(vm.TSectionDesign.DesignLines);
        Assert.Empty(vm.CircularDesign.DesignLines);
        Assert.Equal(0.8, vm.GeometryViewModel!.Height.Meters);
        // Sorted by descending level, lines[0] is level 0, the second model line, so its result is
        // calculated[1].
        var lines = vm.Design.DesignLines.OrderByDescending(x => x.Level.Value).ToList();
        var card = vm.RectangularCalculatorResultsCardViewModel;

        // ULS is chosen before a line is selected, so the refresh fills only the ULS charts.
        card.ChangeSlsUlsToUlsCommand.Execute(null);
        vm.Design.SelectedLineDesignViewModel = lines[0];
        vm.RefreshSync();

        var calculated = file.ReinforcedConcreteCalculator!.DesignLines.Select(l => l.Loads[0].Result!).ToList();
        Assert.True(calculated[1].SlsSteelStress > calculated[0].SlsSteelStress);
        var result = calculated[1];
        // The strain profile spans the 0.8 m height: the bottom strain at y 0 and the top strain
        // at y 0.8.
        Assert.Equal([new DataPoint(result.UlsBottomStrain, 0), new DataPoint(result.UlsTopStrain, 0.8)], card.StrainChartUls.Curves.Single().Points);
        // The compressed zone drawn ends where the kernel put the neutral axis.
        var zone = card.AsideDrawUls.Curves.Single(c => c.Title == "Compressed zone").Points;
        Assert.Equal(0.8, zone.Max(p => p.Y));
        // With the top at 0.8, the zone's lower edge sits the neutral-axis depth below it.
        Assert.Equal(0.8 - result.UlsNeutralAxisDepth, zone.Min(p => p.Y), 6);
        // Nothing is drawn for SLS while ULS is shown.
        Assert.Empty(card.StrainChartSls.Curves);

        card.ChangeSlsUlsToSlsCommand.Execute(null);
        vm.RefreshSync();

        // Switching to SLS redraws from the same selected load's result.
        result = lines[0].SelectedLoad!.Result!;
        Assert.Equal([new DataPoint(result.SlsBottomStrain, 0), new DataPoint(result.SlsTopStrain, 0.8)], card.StrainChartSls.Curves.Single().Points);
        Assert.NotEqual(card.StrainChartUls.Curves.Single().Points, card.StrainChartSls.Curves.Single().Points);
        Assert.NotNull(card.AsideDrawSls.OxyModel);
    }

    [Fact]
    public void TSectionCardDrawsTheCompressedFlangeOrWebByTheSignOfTheMoment()
    {
        // One line with moments 150, 400 and -150: the first two compress the top, the last the
        // bottom.
        var file = NewFile(EnumSectionShape.TSection, Line(0, 150, 400, -150));
        var vm = Open(file);
        var card = vm.SectionTCalculatorResultsCardViewModel;
        var line = vm.TSectionDesign.DesignLines.Single();

        card.ChangeSlsUlsToUlsCommand.Execute(null);
        vm.TSectionDesign.SelectedLineDesignViewModel = line;
        vm.RefreshSync();

        Assert.True(line.Loads[1].Result!.SlsSteelStress > line.Loads[0].Result!.SlsSteelStress);
        Assert.Equal(9, card.AsideDrawUls.Curves.Single(c => c.Title == "Section").Points.Count);
        var zone = card.AsideDrawUls.Curves.Single(c => c.Title == "Compressed zone").Points;
        Assert.Equal(0.8, zone.Max(p => p.Y));
        // A positive moment compresses the top, so the zone starts at y 0.8 and spans the flange,
        // 0.6 wide here.
        Assert.Equal(0.6, zone.Max(p => p.X));

        // Selecting the -150 load moves the compressed zone to the bottom face.
        line.SelectedLoad = line.Loads[2];
        vm.RefreshSync();

        zone = card.AsideDrawUls.Curves.Single(c => c.Title == "Compressed zone").Points;
        Assert.Equal(0, zone.Min(p => p.Y));
        // At the bottom the zone spans only the web, 0.25 wide.
        Assert.Equal(0.25, zone.Max(p => p.X));
    }

    [Fact]
    public void CircularPrintPathGivesEveryLoadOfTheLineItsResults()
    {
        var file = NewFile(EnumSectionShape.Circular, CircularLine(200, 600));
        // The first view model only reads, so its loads have no result yet.
        var printed = Open(file);
        var line = printed.CircularDesign.DesignLines.Single();
        Assert.Equal(6, line.LongitudinalBar.BarItems.Count);
        Assert.Null(line.Loads[0].Result);

        // As CalculatorCircularPrinter.PrintLine: a second view model calculates the line of the first.
        var calculating = Open(file);
        calculating.CircularDesign.SelectedLineDesignViewModel = line;
        calculating.RefreshSync();

        // CheckCrackOpening is on for this line, and its crack results are shown.
        Assert.True(line.ShowCrackOpeningResults);
        var (small, large) = (line.Loads[0].Result!, line.Loads[1].Result!);
        Assert.True(large.SlsSteelStress > small.SlsSteelStress);
        Assert.True(large.CrackWidth > small.CrackWidth);
        Assert.Equal(2, large.UlsInteractionDiagramOxyModel.OxyModel!.Series.Count);
        // The most tensioned bar, placed from its angle, carries the kernel's steel stress.
        var stresses = large.SlsStresDiagramOxyModel.Curves;
        // Steel tension is plotted negative, so the leftmost steel point is minus the kernel's
        // steel stress; the concrete's rightmost point is its compression stress.
        Assert.Equal(-large.SlsSteelStress.Megapascals, stresses.Single(c => c.Title == "Steel").Points.Min(p => p.X), 6);
        Assert.Equal(large.SlsConcreteStress.Megapascals, stresses.Single(c => c.Title == "Concrete").Points.Max(p => p.X), 6);
        var drawing = large.SectionGeometrySlsStressDrawingService.GetDrawing();
        Assert.Contains(drawing.Series, s => s.Title == "Compressed zone");
    }

    [Fact]
    public void LoadWithoutResultGetsOneAfterResetResult()
    {
        var file = NewFile(EnumSectionShape.Circular, CircularLine(300));
        // Opening alone leaves the load without a result.
        var load = Open(file).CircularDesign.DesignLines.Single().Loads.Single();
        Assert.Null(load.Result);

        // ResetResult calculates, filling both the model load and the load view model.
        load.ResetResult();

        Assert.Equal(file.ReinforcedConcreteCalculator!.DesignLines[0].Loads[0].Result!.BendingRatio, load.Result!.BendingRatio);
    }

    [Fact]
    public void RefreshMessageRereadsTheModelUntilDisconnected()
    {
        var messenger = new WeakReferenceMessenger();
        var file = NewFile(EnumSectionShape.Rectangular, Line(0));
        // Opened with a live messenger, so it stays subscribed.
        var vm = Open(file, messenger);

        file.ReinforcedConcreteCalculator!.DesignLines.Add(Line(-1));
        messenger.Send(new RefreshMessage());
        // The RefreshMessage rereads the model: one line becomes two.
        Assert.Equal(2, vm.Design.DesignLines.Count);

        vm.DisconnectMessaging();
        file.ReinforcedConcreteCalculator.DesignLines.Add(Line(-2));
        messenger.Send(new RefreshMessage());
        // Once disconnected, the third line is not picked up, so the count stays at 2.
        Assert.Equal(2, vm.Design.DesignLines.Count);
    }

    [Fact]
    public void FileWithoutCalculatorShowsNothingAndCalculatesNothing()
    {
        // A ScageFile with no calculator set.
        var vm = Open(new ScageFile());

        vm.RefreshSync();

        // Nothing to show: no geometry, no lines and no ULS strain curve.
        Assert.Null(vm.GeometryViewModel);
        Assert.Empty(vm.Design.DesignLines);
        Assert.Empty(vm.RectangularCalculatorResultsCardViewModel.StrainChartUls.Curves);
    }
}

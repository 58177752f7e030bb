/*
 * Presents a file's reinforced-concrete section calculator. SetDatas only stores the calculator.
 * Update builds the geometry view and fills only the design-line list that matches the section
 * shape, emptying the other two. Refresh passes the materials to the stress charts and rebuilds
 * the two result cards. A RefreshMessage runs Update and then Refresh, so the cards read the lines
 * and selections that Update has just set. Circular lines receive a callback that calculates the
 * file and loads its results before returning.
 */
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Calculation;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Calculator;
using ScageBusinessLibrary.Materials;
using SolnerexLibrary.Licence;
using ViewModels.Messages;
using ViewModels.ViewModel.Calculator.Circular;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator;

public class ConcreteCalculatorViewModel : FileViewModelBase, IConcreteCalculatorViewModel
{
    private readonly ILicenceProvider _licence;
    private readonly IScageCalculationProvider _calculationProvider;
    private CalculatorGeometryViewModel? _geometryViewModel;

    public ConcreteCalculatorViewModel(IMessenger messenger, ILicenceProvider licence, IScageCalculationProvider calculationProvider)
        : base(messenger)
    {
        _licence = licence;
        _calculationProvider = calculationProvider;
        StressesCharts = new StressesCharts(licence.IsEvaluation);
        RectangularCalculatorResultsCardViewModel = new SectionResultsCardViewModel(licence.IsEvaluation);
        SectionTCalculatorResultsCardViewModel = new SectionResultsCardViewModel(licence.IsEvaluation);
        // When the selection changes, the rectangular and T-section lists call BuildCards, so each
        // card follows its selected line. The circular list has no card here, so its callback does
        // nothing.
        Design = new LineDesignsViewModel<IRectangularLineDesignViewModel>(BuildCards);
        TSectionDesign = new LineDesignsViewModel<ITSectionLineDesignViewModel>(BuildCards);
        CircularDesign = new LineDesignsViewModel<ICircularLineDesignViewModel>(() => { });
        messenger.Register<ConcreteCalculatorViewModel, RefreshMessage>(this, (r, _) =>
        {
            r.Update();
            r.Refresh();
        });
    }

    public ReinforcedConcreteCalculator? Calculator { get; private set; }

    public CalculatorGeometryViewModel? GeometryViewModel
    {
        get => _geometryViewModel;
        private set => SetProperty(ref _geometryViewModel, value);
    }

    public StressesCharts StressesCharts { get; }

    /// <summary>
    /// Without a calculator, these values are read from newly constructed Concrete and Steel
    /// objects, so the getters below never dereference null.
    /// </summary>
    private Concrete Concrete => Calculator?.Concrete ?? new();
    private Steel Steel => Calculator?.Steel ?? new();

    public double Fck => Concrete.Fck;
    public double GammaC => Concrete.GammaC;
    public double Fcd => Concrete.Fcd;
    public double Fyk => Steel.Fyk;
    public double GammaS => Steel.GammaS;
    public double Fyd => Steel.Fyd;
    public double Es => Steel.Es;

    public LineDesignsViewModel<IRectangularLineDesignViewModel> Design { get; }
    public LineDesignsViewModel<ITSectionLineDesignViewModel> TSectionDesign { get; }
    public LineDesignsViewModel<ICircularLineDesignViewModel> CircularDesign { get; }
    public SectionResultsCardViewModel RectangularCalculatorResultsCardViewModel { get; }
    public SectionResultsCardViewModel SectionTCalculatorResultsCardViewModel { get; }

    public override void SetDatas(IScageFile file)
    {
        base.SetDatas(file);
        // The calculator is only stored here; the views that read it are rebuilt by Update and
        // Refresh.
        Calculator = file.ReinforcedConcreteCalculator;
    }

    /// <summary>Reads the section and the design lines of its shape; the first line of each is selected.</summary>
    public override void Update()
    {
        var calculator = Calculator;
        GeometryViewModel = calculator == null ? null : new CalculatorGeometryViewModel(calculator);
        // With no calculator, the lines are empty and the shape is null, so all three lists are
        // cleared.
        var lines = calculator?.DesignLines ?? [];
        var shape = calculator?.SectionShape;
        Design.SetLines(shape == EnumSectionShape.Rectangular ? lines.Select(l => new LineDesignViewModel(l)) : []);
        TSectionDesign.SetLines(shape == EnumSectionShape.TSection ? lines.Select(l => new LineDesignViewModel(l)) : []);
        // SetDatas must have set File before Update runs, or this line throws.
        var unitSystem = File!.ProjectInfos.UnitSystem;
        // The calculator! here holds because the shape can only be Circular when a calculator
        // exists. SetLines lists the lines at once, so each one is built now.
        CircularDesign.SetLines(shape == EnumSectionShape.Circular
            ? lines.Select(l => new CircularLineDesignViewModel(calculator!, l, unitSystem, _licence.IsEvaluation, CalculateAndLoadResults))
            : []);
    }

    /// <summary>Rebuilds the design laws of the materials and the result cards from the results already loaded.</summary>
    public override void Refresh()
    {
        if (Calculator != null)
            StressesCharts.SetMaterials(Calculator.Concrete, Calculator.Steel);
        BuildCards();
    }

    public void RefreshSync()
    {
        // Results are calculated and loaded first, so BuildCards reads them.
        CalculateAndLoadResults();
        BuildCards();
    }

    private void CalculateAndLoadResults()
    {
        // With no calculator, nothing is calculated or loaded.
        if (Calculator == null)
            return;
        // Run on the thread pool: the printers call this on the UI thread, where waiting on a task
        // that resumes on that thread would never end.
        Task.Run(() => _calculationProvider.Calculate(false, File!)).GetAwaiter().GetResult();
        // The results load only after the calculation has ended, because GetResult blocks until
        // the task completes.
        ResultsLoader.LoadCalculatorResults(File!);
    }

    private void BuildCards()
    {
        // When the section has another shape, the selected line is null and the card shows
        // nothing.
        RectangularCalculatorResultsCardViewModel.Build(Calculator, Design.SelectedLineDesignViewModel);
        SectionTCalculatorResultsCardViewModel.Build(Calculator, TSectionDesign.SelectedLineDesignViewModel);
    }
}

// Stand-in for the OxyPlot.Wpf package, which no registry here serves. A minimal PlotView: it draws
// its model with OxyPlot.SkiaSharp's PngExporter into a bitmap shown in OnRender, and forwards the
// WPF mouse input to its ActualController. Only what the Scage views call is provided.
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using OxyPlot.SkiaSharp;

namespace OxyPlot.Wpf;

public class PlotView : FrameworkElement, IPlotView
{
    public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
        nameof(Model), typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null, (d, _) => ((PlotView)d).OnModelChanged()));

    public static readonly DependencyProperty ControllerProperty = DependencyProperty.Register(
        nameof(Controller), typeof(IController), typeof(PlotView), new PropertyMetadata(null));

    private PlotModel? _currentModel;
    private PlotController? _defaultController;
    private BitmapImage? _bitmap;
    private OxyRect? _zoomRectangle;
    private TrackerHitResult? _tracker;

    public PlotModel? Model { get => (PlotModel?)GetValue(ModelProperty); set => SetValue(ModelProperty, value); }

    public IController? Controller { get => (IController?)GetValue(ControllerProperty); set => SetValue(ControllerProperty, value); }

    public PlotModel? ActualModel => _currentModel;

    public IController ActualController => Controller ?? (_defaultController ??= new PlotController());

    OxyPlot.Model? IView.ActualModel => _currentModel;

    public OxyRect ClientArea => new(0, 0, ActualWidth, ActualHeight);

    public void InvalidatePlot(bool updateData = true)
    {
        if (!Dispatcher.CheckAccess())
        {
            Dispatcher.BeginInvoke(() => InvalidatePlot(updateData));
            return;
        }
        _bitmap = null;
        var model = _currentModel;
        if (model != null)
        {
            lock (model.SyncRoot)
            {
                ((IPlotModel)model).Update(updateData);
            }
        }
        InvalidateVisual();
    }

    public void ResetAllAxes()
    {
        ActualModel?.ResetAllAxes();
        InvalidatePlot(false);
    }

    public void HideTracker() { _tracker = null; InvalidateVisual(); }

    public void ShowTracker(TrackerHitResult trackerHitResult) { _tracker = trackerHitResult; InvalidateVisual(); }

    public void HideZoomRectangle() { _zoomRectangle = null; InvalidateVisual(); }

    public void ShowZoomRectangle(OxyRect rectangle) { _zoomRectangle = rectangle; InvalidateVisual(); }

    public void SetClipboardText(string text) => Clipboard.SetText(text);

    public void SetCursorType(CursorType cursorType) => Cursor = cursorType switch
    {
        CursorType.Pan => Cursors.Hand,
        CursorType.ZoomRectangle => Cursors.SizeNWSE,
        CursorType.ZoomHorizontal => Cursors.SizeWE,
        CursorType.ZoomVertical => Cursors.SizeNS,
        _ => Cursors.Arrow
    };

    private void OnModelChanged()
    {
        ((IPlotModel?)_currentModel)?.AttachPlotView(null);
        _currentModel = Model;
        ((IPlotModel?)_currentModel)?.AttachPlotView(this);
        InvalidatePlot();
    }

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        base.OnRenderSizeChanged(sizeInfo);
        _bitmap = null;
    }

    protected override void OnRender(DrawingContext dc)
    {
        // Nothing is drawn before layout gives the view a size (a fixed fallback size would spill
        // over its neighbours); the transparent fill makes the whole area receive the mouse.
        if (ActualWidth <= 0 || ActualHeight <= 0) return;
        var area = new Rect(0, 0, ActualWidth, ActualHeight);
        dc.DrawRectangle(Brushes.Transparent, null, area);
        var model = _currentModel;
        if (model == null) return;
        if (_bitmap == null)
        {
            using var stream = new MemoryStream();
            lock (model.SyncRoot)
            {
                new PngExporter { Width = (int)area.Width, Height = (int)area.Height }.Export(model, stream);
            }
            stream.Position = 0;
            _bitmap = new BitmapImage();
            _bitmap.BeginInit();
            _bitmap.CacheOption = BitmapCacheOption.OnLoad;
            _bitmap.StreamSource = stream;
            _bitmap.EndInit();
            _bitmap.Freeze();
        }
        dc.DrawImage(_bitmap, area);
        // In this stub, the zoom rectangle is a fixed translucent yellow box with a black border.
        // OxyPlot.Wpf draws it from a zoom rectangle template instead.
        if (_zoomRectangle is OxyRect z)
            dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(40, 255, 255, 0)), new Pen(Brushes.Black, 1), new Rect(z.Left, z.Top, z.Width, z.Height));
        // In this stub, the tracker is plain text in a box, placed 8 units right of and below the
        // hit point. OxyPlot.Wpf shows it through a tracker template instead.
        if (_tracker?.Text is string text)
        {
            var formatted = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 12, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            var origin = new Point(_tracker.Position.X + 8, _tracker.Position.Y + 8);
            dc.DrawRectangle(Brushes.LightYellow, new Pen(Brushes.Black, 0.5), new Rect(origin, new Size(formatted.Width + 6, formatted.Height + 4)));
            dc.DrawText(formatted, new Point(origin.X + 3, origin.Y + 2));
        }
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Handled) return;
        Focus();
        CaptureMouse();
        e.Handled = ActualController.HandleMouseDown(this, new OxyMouseDownEventArgs
        {
            ChangedButton = e.ChangedButton switch
            {
                MouseButton.Left => OxyMouseButton.Left,
                MouseButton.Middle => OxyMouseButton.Middle,
                MouseButton.Right => OxyMouseButton.Right,
                MouseButton.XButton1 => OxyMouseButton.XButton1,
                MouseButton.XButton2 => OxyMouseButton.XButton2,
                _ => OxyMouseButton.None
            },
            ClickCount = e.ClickCount,
            Position = Position(e),
            ModifierKeys = Modifiers()
        });
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (!e.Handled) e.Handled = ActualController.HandleMouseMove(this, MouseArgs(e));
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
        base.OnMouseUp(e);
        if (e.Handled) return;
        e.Handled = ActualController.HandleMouseUp(this, MouseArgs(e));
        ReleaseMouseCapture();
    }

    protected override void OnMouseWheel(MouseWheelEventArgs e)
    {
        base.OnMouseWheel(e);
        if (!e.Handled)
            e.Handled = ActualController.HandleMouseWheel(this, new OxyMouseWheelEventArgs { Delta = e.Delta, Position = Position(e), ModifierKeys = Modifiers() });
    }

    protected override void OnMouseEnter(MouseEventArgs e)
    {
        base.OnMouseEnter(e);
        if (!e.Handled) e.Handled = ActualController.HandleMouseEnter(this, MouseArgs(e));
    }

    protected override void OnMouseLeave(MouseEventArgs e)
    {
        base.OnMouseLeave(e);
        if (!e.Handled) e.Handled = ActualController.HandleMouseLeave(this, MouseArgs(e));
    }

    private OxyMouseEventArgs MouseArgs(MouseEventArgs e) => new() { Position = Position(e), ModifierKeys = Modifiers() };

    private ScreenPoint Position(MouseEventArgs e)
    {
        var p = e.GetPosition(this);
        return new ScreenPoint(p.X, p.Y);
    }

    private static OxyModifierKeys Modifiers()
    {
        var keys = OxyModifierKeys.None;
        var m = Keyboard.Modifiers;
        if (m.HasFlag(ModifierKeys.Shift)) keys |= OxyModifierKeys.Shift;
        if (m.HasFlag(ModifierKeys.Control)) keys |= OxyModifierKeys.Control;
        if (m.HasFlag(ModifierKeys.Alt)) keys |= OxyModifierKeys.Alt;
        if (m.HasFlag(ModifierKeys.Windows)) keys |= OxyModifierKeys.Windows;
        return keys;
    }
}

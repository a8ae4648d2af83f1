// Stand-in for Steema TeeChart for WPF: the TChart control and the chart object behind it.
// The control keeps series, axes and zoom state and converts values to pixels from its own
// size; it draws nothing itself. AfterDraw handlers draw through Graphics3D on each render.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Steema.TeeChart.WPF.Drawing;
using Steema.TeeChart.WPF.Styles;
using Steema.TeeChart.WPF.Tools;

namespace Steema.TeeChart.WPF
{
    public delegate void PaintChartEventHandler(object sender, Graphics3D g);
    public delegate void GetAxisLabelEventHandler(object sender, GetAxisLabelEventArgs e);
    public delegate void GetLegendPosEventHandler(object sender, GetLegendPosEventArgs e);

    public class GetAxisLabelEventArgs : EventArgs
    {
        public string LabelText { get; set; }
    }

    public class GetAxisDrawLabelEventArgs : EventArgs
    {
        public double X { get; set; }
    }

    public class GetLegendPosEventArgs : EventArgs
    {
    }

    public enum ScrollModes { None, Horizontal, Vertical, Both }
    public enum ZoomDirections { Horizontal, Vertical, Both }
    public enum PanelMarginUnits { Percent, Pixels }
    public enum PositionUnits { Percent, Pixels }
    public enum LegendAlignments { Left, Right, Top, Bottom }
    public enum LegendSymbolSize { Percent, Pixels }
    public enum LegendSymbolPosition { Left, Right }
    public enum LegendStyles { Auto, Series, Values, LastValues }

    /// <summary>
    /// The chart control (its ContextMenu and Background are a Control's). Children, on a Canvas
    /// it holds, are the WPF shapes callers lay over the chart.
    /// A press and drag to the lower right inside the plot area zooms to that rectangle when
    /// Zoom.Allow is set; a drag to the upper left undoes the zoom.
    /// </summary>
    public class TChart : ContentControl
    {
        private readonly Canvas canvas = new Canvas();
        private Chart chart;
        private Point? zoomStart;

        public TChart()
        {
            Content = canvas;
            Chart = new Chart();
            DataContextChanged += (s, e) => HandOnDataContext();
        }

        /// <summary>
        /// Axes given before (TChart.Axes in XAML) stay on the sides the new chart's own axes
        /// leave free.
        /// </summary>
        public Chart Chart
        {
            get { return chart; }
            set
            {
                var earlier = chart?.Axes.Where(a => value.Axes.All(n => n.AxisSide != a.AxisSide)).ToList();
                chart = value;
                chart.Control = this;
                earlier?.ForEach(value.Axes.Add);
                HandOnDataContext();
            }
        }

        /// <summary>The axes given in XAML and their labels bind against the control's DataContext.</summary>
        private void HandOnDataContext()
        {
            foreach (Axis a in chart.Axes)
                a.DataContext = a.Labels.DataContext = DataContext;
        }

        public UIElementCollection Children => canvas.Children;
        public SeriesCollection Series => chart.Series;
        public AxisList Axes { get { return chart.Axes; } set { chart.Axes = value; } }
        public Legend Legend { get { return chart.Legend; } set { chart.Legend = value; } }
        public View3DOptions Aspect { get { return chart.Aspect; } set { chart.Aspect = value; } }
        public Panel Panel { get { return chart.Panel; } set { chart.Panel = value; } }
        public Header Header => chart.Header;
        public Walls Walls => chart.Walls;
        public Zoom Zoom => chart.Zoom;
        public Scroll Panning => chart.Panning;

        /// <summary>When false the caller repaints with Invalidate.</summary>
        public bool AutoRepaint { get; set; } = true;

        public event PaintChartEventHandler AfterDraw;
        public event GetLegendPosEventHandler GetLegendPos;
        /// <summary>Raised by a drawing chart for each axis label; this stand-in draws no labels.</summary>
        public event GetAxisLabelEventHandler GetAxisLabel;
        public event EventHandler Zoomed;
        public event EventHandler UndoneZoom;

        public void Invalidate()
        {
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            dc.DrawRectangle(Background, null, new Rect(RenderSize));
            GetLegendPos?.Invoke(this, new GetLegendPosEventArgs());
            chart.Graphics3D.Context = dc;
            try
            {
                AfterDraw?.Invoke(this, chart.Graphics3D);
            }
            finally
            {
                chart.Graphics3D.Context = null;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Point p = e.GetPosition(this);
            if (Zoom.Allow && chart.ChartRect.Contains(p))
            {
                zoomStart = p;
                CaptureMouse();
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (zoomStart == null)
                return;
            Point start = zoomStart.Value, end = e.GetPosition(this);
            zoomStart = null;
            ReleaseMouseCapture();
            if (end.X > start.X && end.Y > start.Y)
            {
                Zoom.ZoomRect(new Rect(start, end));
                Zoomed?.Invoke(this, EventArgs.Empty);
            }
            else if (end.X < start.X || end.Y < start.Y)
            {
                Zoom.Undo();
            }
            if (AutoRepaint)
                Invalidate();
        }

        internal void OnUndoneZoom()
        {
            UndoneZoom?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The chart behind a TChart: its parts, series and the plot rectangle worked out from the
    /// control's size, the panel margins and the room the side axes' labels take.
    /// </summary>
    public class Chart
    {
        private AxisList axes;

        public Chart()
        {
            Series = new SeriesCollection(this);
            Axes = new AxisList();
            Zoom = new Zoom(this);
            Graphics3D = new Graphics3D(this);
        }

        internal TChart Control { get; set; }

        public SeriesCollection Series { get; }
        public AxisList Axes { get { return axes; } set { axes = value; axes.Chart = this; } }
        public Legend Legend { get; set; } = new Legend();
        public View3DOptions Aspect { get; set; } = new View3DOptions();
        public Panel Panel { get; set; } = new Panel();
        public Title Title { get; set; } = new Title();
        public Header Header { get; set; } = new Header();
        public Footer Footer { get; set; } = new Footer();
        public Walls Walls { get; } = new Walls();
        public Zoom Zoom { get; }
        public Scroll Panning { get; } = new Scroll();
        public Graphics3D Graphics3D { get; }

        /// <summary>The whole control, in its own pixels.</summary>
        public Rect ChartBounds => new Rect(0, 0, Control?.ActualWidth ?? 0, Control?.ActualHeight ?? 0);

        /// <summary>The plot area, in the control's pixels.</summary>
        public Rect ChartRect
        {
            get
            {
                Rect b = ChartBounds;
                double px(double margin, double size) => Panel.MarginUnits == PanelMarginUnits.Pixels ? margin : margin * size / 100;
                double left = px(Panel.MarginLeft, b.Width) + Axes.Left.LabelSpace;
                double right = px(Panel.MarginRight, b.Width) + Axes.Right.LabelSpace;
                double top = px(Panel.MarginTop, b.Height);
                double bottom = px(Panel.MarginBottom, b.Height) + Axes.Bottom.LabelSpace;
                return new Rect(left, top, Math.Max(0, b.Width - left - right), Math.Max(0, b.Height - top - bottom));
            }
        }

        internal System.Collections.Generic.IEnumerable<Series> SeriesOn(Axis axis)
        {
            return Series.Where(s => s.Visible && (axis.Horizontal ? s.GetHorizAxis == axis : s.GetVertAxis == axis));
        }
    }

    /// <summary>Chart settings given in XAML (TChart.Chart).</summary>
    public class TChartProperties : Chart
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Depth { get; set; }
        public double DepthTop { get; set; }
        public double Depth3D { get; set; }
        public double Height3D { get; set; }
        public Thickness Margins { get; set; }
    }

    /// <summary>
    /// Rectangle zoom. ZoomRect keeps the axes' ranges from before the first zoom; Undo puts
    /// them back and raises the chart's UndoneZoom.
    /// </summary>
    public class Zoom
    {
        private readonly Chart chart;
        private System.Collections.Generic.List<Tuple<Axis, bool, double, double>> saved;

        internal Zoom(Chart chart)
        {
            this.chart = chart;
        }

        public bool Allow { get; set; } = true;
        public ZoomDirections Direction { get; set; } = ZoomDirections.Both;
        /// <summary>Top and bottom pixel edges of the last zoom rectangle.</summary>
        public double y0 { get; private set; }
        public double y1 { get; private set; }

        internal void ZoomRect(Rect r)
        {
            y0 = r.Top;
            y1 = r.Bottom;
            var axes = new System.Collections.Generic.List<Axis>();
            if (Direction != ZoomDirections.Vertical)
                axes.Add(chart.Axes.Bottom);
            if (Direction != ZoomDirections.Horizontal)
                axes.AddRange(new[] { chart.Axes.Left, chart.Axes.Right });
            if (saved == null)
                saved = axes.Select(a => Tuple.Create(a, a.Automatic, a.Minimum, a.Maximum)).ToList();
            foreach (Axis a in axes)
            {
                if (a.Horizontal)
                    a.SetMinMax(a.CalcPosPoint(r.Left), a.CalcPosPoint(r.Right));
                else
                    a.SetMinMax(a.CalcPosPoint(y1), a.CalcPosPoint(y0));
            }
        }

        public void Undo()
        {
            if (saved != null)
            {
                foreach (var s in saved)
                {
                    s.Item1.Minimum = s.Item3;
                    s.Item1.Maximum = s.Item4;
                    s.Item1.Automatic = s.Item2;
                }
                saved = null;
            }
            chart.Control?.OnUndoneZoom();
        }
    }

    public class Scroll
    {
        public ScrollModes Allow { get; set; } = ScrollModes.Both;
    }

    public class View3DOptions
    {
        public bool View3D { get; set; } = true;
        public double ZOffset { get; set; }
        public double Perspective { get; set; }
    }

    public class Panel
    {
        public PanelMarginUnits MarginUnits { get; set; }
        public double MarginLeft { get; set; } = 3;
        public double MarginTop { get; set; } = 3;
        public double MarginRight { get; set; } = 3;
        public double MarginBottom { get; set; } = 3;
        public Gradient Gradient { get; } = new Gradient();
        public Bevel Bevel { get; } = new Bevel();
        public bool Transparent { get; set; }
        public ChartBrush Brush { get; } = new ChartBrush();
        public Color Color { get; set; }
        public double Height { get; set; }
        public bool Back3D { get; set; }
        public Color Wall3DGradientColor { get; set; }
    }

    public class Bevel
    {
        public BevelStyles Inner { get; set; }
        public BevelStyles Outer { get; set; }
    }

    public class Title
    {
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public Color Color { get; set; }
        public Brush Brush { get; set; }
        public ChartFont Font { get; set; } = new ChartFont();
        public Thickness Margins { get; set; }
    }

    public class Header : Title
    {
    }

    public class Footer : Title
    {
    }

    public class Walls
    {
        public Wall Back { get; } = new Wall();
        public Wall Bottom { get; } = new Wall();
        public Wall Left { get; } = new Wall();
    }

    public class Wall
    {
        public ChartBrush Brush { get; } = new ChartBrush();
        public ChartPen Pen { get; } = new ChartPen();
        public bool Transparent { get; set; }
        public double Size { get; set; }
    }
}

// Stand-in for Steema TeeChart for WPF: pens, brushes, fonts and Graphics3D. Graphics3D draws
// what an AfterDraw handler asks for onto the chart's render, with its current pen, brush and
// font; outside a render it holds only its settings.
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Steema.TeeChart.WPF.Drawing
{
    public enum BevelStyles { None, Lowered, Raised }

    public class ChartBrush
    {
        public Color Color { get; set; } = Colors.White;
        public bool Visible { get; set; } = true;
        public bool Solid { get; set; } = true;
        public Gradient Gradient { get; } = new Gradient();
    }

    public class Gradient
    {
        public bool Visible { get; set; }
    }

    public class Shadow
    {
        public bool Visible { get; set; }
    }

    public class ChartPen
    {
        public Color Color { get; set; } = Colors.Black;
        public double Width { get; set; } = 1;
        public DashStyle Style { get; set; } = DashStyles.Solid;
        public bool Visible { get; set; } = true;

        internal Pen ToPen()
        {
            return Visible ? new Pen(new SolidColorBrush(Color), Width) { DashStyle = Style } : null;
        }
    }

    public class ChartFont
    {
        public string Name { get; set; } = "Verdana";
        /// <summary>Size in points.</summary>
        public double Size { get; set; } = 8;
        public bool Bold { get; set; }
        public ChartBrush Brush { get; } = new ChartBrush { Color = Colors.Black };
        /// <summary>The same colour as Brush.Color.</summary>
        public Color Color { get { return Brush.Color; } set { Brush.Color = value; } }
    }

    public class Graphics3D
    {
        private readonly Chart chart;

        internal Graphics3D(Chart chart)
        {
            this.chart = chart;
        }

        internal DrawingContext Context { get; set; }

        public ChartBrush Brush { get; } = new ChartBrush();
        public ChartPen Pen { get; } = new ChartPen();
        public ChartFont Font { get; } = new ChartFont();
        public TextAlignment TextAlign { get; set; }

        public void Ellipse(Rect r)
        {
            // Fills with Brush.Color alone and ignores Brush.Gradient and Brush.Solid, which
            // TeeChart's own Graphics3D applies when it fills a shape.
            Context?.DrawEllipse(Brush.Visible ? new SolidColorBrush(Brush.Color) : null, Pen.ToPen(),
                new Point(r.Left + r.Width / 2, r.Top + r.Height / 2), r.Width / 2, r.Height / 2);
        }

        public void Line(double x0, double y0, double x1, double y1)
        {
            Context?.DrawLine(Pen.ToPen(), new Point(x0, y0), new Point(x1, y1));
        }

        /// <summary>Text at x, y turned angle degrees anticlockwise about that point.</summary>
        public void RotateLabel(double x, double y, string text, double angle)
        {
            if (Context == null)
                return;
            Context.PushTransform(new RotateTransform(-angle, x, y));
            Context.DrawText(Format(Font, text), new Point(x, y));
            Context.Pop();
        }

        public Size MeasureString(ChartFont font, string text)
        {
            FormattedText formatted = Format(font, text);
            return new Size(formatted.WidthIncludingTrailingWhitespace, formatted.Height);
        }

        private FormattedText Format(ChartFont font, string text)
        {
            double pixelsPerDip = chart.Control == null ? 1 : VisualTreeHelper.GetDpi(chart.Control).PixelsPerDip;
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(new FontFamily(font.Name), FontStyles.Normal, font.Bold ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal),
                font.Size * 96 / 72, new SolidColorBrush(font.Color), pixelsPerDip) { TextAlignment = TextAlign };
        }
    }
}

// Stand-in for Steema TeeChart for WPF: chart axes. An axis keeps its range (or takes it from
// its series when Automatic) and converts values to pixels and back within the chart's plot
// rectangle.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using Steema.TeeChart.WPF.Drawing;
using Steema.TeeChart.WPF.Styles;

namespace Steema.TeeChart.WPF
{
    public enum AxisSide { Bottom, Left, Top, Right }

    /// <summary>
    /// The chart's axes. An Axis added to the list (as XAML does) takes the place of the
    /// standard axis its AxisSide names.
    /// </summary>
    public class AxisList : Collection<Axis>
    {
        private Chart chart;

        public AxisList()
        {
            Left = new Axis(false, false, null);
            Right = new Axis(false, true, null);
            Top = new Axis(true, true, null);
            Bottom = new Axis(true, false, null);
        }

        public Axis Left { get; private set; }
        public Axis Right { get; private set; }
        public Axis Top { get; private set; }
        public Axis Bottom { get; private set; }
        public List<Axis> Custom { get; } = new List<Axis>();

        internal Chart Chart
        {
            get { return chart; }
            set { chart = value; Left.Chart = Right.Chart = Top.Chart = Bottom.Chart = value; }
        }

        protected override void InsertItem(int index, Axis item)
        {
            base.InsertItem(index, item);
            item.Chart = chart;
            item.Horizontal = item.AxisSide == AxisSide.Bottom || item.AxisSide == AxisSide.Top;
            item.OtherSide = item.AxisSide == AxisSide.Right || item.AxisSide == AxisSide.Top;
            switch (item.AxisSide)
            {
                case AxisSide.Left: Left = item; break;
                case AxisSide.Right: Right = item; break;
                case AxisSide.Top: Top = item; break;
                default: Bottom = item; break;
            }
        }
    }

    /// <summary>
    /// Minimum and Maximum take bindings against the DataContext the TChart hands on. Built
    /// whole before it joins an AxisList, which places it by its AxisSide.
    /// </summary>
    [UsableDuringInitialization(false)]
    public class Axis : FrameworkContentElement
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(Axis));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(Axis));

        public Axis()
        {
        }

        public Axis(bool horizontal, bool otherSide, Chart chart)
        {
            Horizontal = horizontal;
            OtherSide = otherSide;
            Chart = chart;
            AxisSide = horizontal ? (otherSide ? AxisSide.Top : AxisSide.Bottom) : (otherSide ? AxisSide.Right : AxisSide.Left);
        }

        public Chart Chart { get; internal set; }
        internal bool Horizontal { get; set; }
        internal bool OtherSide { get; set; }
        public AxisSide AxisSide { get; set; }

        public bool Visible { get; set; } = true;
        public bool Automatic { get; set; } = true;
        public double Increment { get; set; }

        /// <summary>With Automatic set, the smallest value of the axis's visible series (while it has any).</summary>
        public double Minimum
        {
            get { return Automatic && HasData ? SeriesValues.Min() : (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>With Automatic set, the largest value of the axis's visible series (while it has any).</summary>
        public double Maximum
        {
            get { return Automatic && HasData ? SeriesValues.Max() : (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>Fixes the range, in either order of the two values.</summary>
        public void SetMinMax(double min, double max)
        {
            Automatic = false;
            Minimum = Math.Min(min, max);
            Maximum = Math.Max(min, max);
        }

        public double MinXValue => XValuesOfSeries.DefaultIfEmpty().Min();
        public double MaxXValue => XValuesOfSeries.DefaultIfEmpty().Max();

        public AxisLabels Labels { get; set; } = new AxisLabels();
        public AxisTitle Title { get; set; } = new AxisTitle();
        public ChartGrid Grid { get; set; } = new ChartGrid();
        public AxisGrid MinorGrid { get; set; } = new AxisGrid();
        public AxisTick Ticks { get; set; } = new AxisTick();
        public AxisTick MinorTicks { get; set; } = new AxisTick();
        /// <summary>The same ticks as Ticks, under the name the XAML gives.</summary>
        public AxisTick MajorTickTools { get { return Ticks; } set { Ticks = value; } }
        /// <summary>The same ticks as MinorTicks, under the name the XAML gives.</summary>
        public AxisTick MinorTickTools { get { return MinorTicks; } set { MinorTicks = value; } }
        public int MinorTickCount { get; set; } = 3;
        public Brush Brush { get; set; }
        public ValueList StarValues { get; set; }
        public Axis OppositeAxis { get; set; }
        public ValueRange RangeDef { get; set; }
        public bool TitleRotated { get; set; }
        /// <summary>Raised by a drawing chart for each label of the axis; this stand-in draws no labels.</summary>
        public event EventHandler<GetAxisDrawLabelEventArgs> GetAxisDrawLabel;

        /// <summary>Offset of the axis from its side of the plot rectangle, towards the plot.</summary>
        public double RelativePosition { get; set; }
        public PositionUnits PositionUnits { get; set; }
        /// <summary>Start and end of the axis along its side of the plot, in percent.</summary>
        public double StartPosition { get; set; }
        public double EndPosition { get; set; } = 100;

        /// <summary>Pixel position of the axis line: an X for a vertical axis, a Y for a horizontal one.</summary>
        public double Position
        {
            get
            {
                var r = Chart.ChartRect;
                double offset = PositionUnits == PositionUnits.Pixels ? RelativePosition : RelativePosition * (Horizontal ? r.Height : r.Width) / 100;
                if (Horizontal)
                    return OtherSide ? r.Top + offset : r.Bottom - offset;
                return OtherSide ? r.Right - offset : r.Left + offset;
            }
        }

        public double CalcPosValue(double value)
        {
            return Horizontal ? CalcXPosValue(value) : CalcYPosValue(value);
        }

        public double CalcXPosValue(double value)
        {
            double start, length;
            Span(Chart.ChartRect.Left, Chart.ChartRect.Width, out start, out length);
            double range = Maximum - Minimum;
            return range == 0 ? start : start + (value - Minimum) * length / range;
        }

        public double CalcYPosValue(double value)
        {
            double start, length;
            Span(Chart.ChartRect.Top, Chart.ChartRect.Height, out start, out length);
            double range = Maximum - Minimum;
            return range == 0 ? start + length : start + length - (value - Minimum) * length / range;
        }

        /// <summary>The value at a pixel position along the axis.</summary>
        public double CalcPosPoint(double position)
        {
            double start, length;
            if (Horizontal)
            {
                Span(Chart.ChartRect.Left, Chart.ChartRect.Width, out start, out length);
                return length == 0 ? Minimum : Minimum + (position - start) * (Maximum - Minimum) / length;
            }
            Span(Chart.ChartRect.Top, Chart.ChartRect.Height, out start, out length);
            return length == 0 ? Minimum : Minimum + (start + length - position) * (Maximum - Minimum) / length;
        }

        private void Span(double rectStart, double rectLength, out double start, out double length)
        {
            start = rectStart + rectLength * StartPosition / 100;
            length = rectLength * (EndPosition - StartPosition) / 100;
        }

        /// <summary>Room the axis takes beside the plot for its labels, when it shows and a visible series uses it.</summary>
        internal double LabelSpace
        {
            get
            {
                if (!Visible || !Labels.Visible || Chart == null || !Chart.SeriesOn(this).Any())
                    return 0;
                return Labels.CustomSize > 0 ? Labels.CustomSize : (Horizontal ? 20 : 40);
            }
        }

        private bool HasData => Chart != null && Chart.SeriesOn(this).Any(s => s.Count > 0);

        private IEnumerable<double> XValuesOfSeries =>
            Chart == null ? Enumerable.Empty<double>() : Chart.SeriesOn(this).SelectMany(s => s.XValues.Value.Take(s.Count));

        private IEnumerable<double> SeriesValues =>
            Chart.SeriesOn(this).SelectMany(s => Enumerable.Range(0, s.Count).Where(i => !s.IsNull(i)).Select(i => Horizontal ? s.XValues[i] : s.YValues[i]))
                .Where(v => !double.IsNaN(v)).DefaultIfEmpty();
    }

    /// <summary>Format takes a binding against the DataContext the TChart hands on.</summary>
    public class AxisLabels : FrameworkContentElement
    {
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(nameof(Format), typeof(string), typeof(AxisLabels));

        public bool Visible { get; set; } = true;
        public string ValueFormat { get; set; } = "#,##0.###";
        public int Separation { get; set; } = 10;
        /// <summary>Room for the labels beside the plot in pixels; 0 takes a default.</summary>
        public double CustomSize { get; set; }
        public ChartFont Font { get; set; } = new ChartFont();
        public string BackMode { get; set; }
        public string Format { get { return (string)GetValue(FormatProperty); } set { SetValue(FormatProperty, value); } }
        public Color Color { get; set; }
    }

    /// <summary>A title given as text (Title="…" in XAML) is an AxisTitle of that text.</summary>
    public class AxisTitleConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            var text = value as string;
            return text != null ? new AxisTitle { Text = text } : base.ConvertFrom(context, culture, value);
        }
    }

    [System.ComponentModel.TypeConverter(typeof(AxisTitleConverter))]
    public class AxisTitle
    {
        public string Text { get; set; }
        /// <summary>The same text as Text.</summary>
        public string Caption { get { return Text; } set { Text = value; } }
        public string[] Lines { get; set; }
        public double Angle { get; set; }
        public string BackMode { get; set; }
        public bool Auto { get; set; }
        public string Format { get; set; }
    }

    public class AxisGrid
    {
        public bool Visible { get; set; } = true;
        public Color Color { get; set; }
    }

    public class ChartGrid : AxisGrid
    {
        public int DrawEvery { get; set; } = 1;
    }

    public class TickGrid : AxisGrid
    {
    }

    public class AxisTick
    {
        public bool Visible { get; set; } = true;
        public int Length { get; set; } = 4;
        public TickGrid Grid { get; set; }
    }

    public class ValueRange
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public string DefinedMember { get; set; }
    }
}

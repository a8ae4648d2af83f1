// Stand-in for Steema TeeChart for WPF: the legend settings and the cursor tool. The cursor
// keeps its position; setting XValue (snapped to the nearest point of Series when Snap is
// set) raises Change.
using System;
using System.Windows.Media;
using Steema.TeeChart.WPF.Drawing;
using Steema.TeeChart.WPF.Styles;

namespace Steema.TeeChart.WPF.Tools
{
    public enum CursorToolStyles { Horizontal, Vertical, Both }
    public enum SnapStyle { Horizontal, Vertical, Both }

    public delegate void CursorChangeEventHandler(object sender, CursorChangeEventArgs e);

    public class CursorChangeEventArgs : EventArgs
    {
        public CursorChangeEventArgs(double xValue)
        {
            XValue = xValue;
        }

        public double XValue { get; }
    }

    public class CursorTool
    {
        private double xValue;

        public CursorTool(Chart chart)
        {
            Chart = chart;
        }

        internal Chart Chart { get; }
        public bool Active { get; set; } = true;
        public CursorToolStyles Style { get; set; } = CursorToolStyles.Both;
        public bool Snap { get; set; }
        public SnapStyle SnapStyle { get; set; } = SnapStyle.Both;
        public Series Series { get; set; }
        public bool FollowMouse { get; set; }
        public ChartPen Pen { get; } = new ChartPen();

        public event CursorChangeEventHandler Change;

        public double XValue
        {
            get { return xValue; }
            set
            {
                xValue = value;
                if (Snap)
                    SnapToPoint();
                Change?.Invoke(this, new CursorChangeEventArgs(xValue));
            }
        }

        /// <summary>Moves the cursor to the X of the nearest point of Series.</summary>
        public void SnapToPoint()
        {
            if (Series == null || Series.Count == 0)
                return;
            int nearest = 0;
            for (int i = 1; i < Series.Count; i++)
                if (Math.Abs(Series.XValues[i] - xValue) < Math.Abs(Series.XValues[nearest] - xValue))
                    nearest = i;
            xValue = Series.XValues[nearest];
        }
    }

    public class Legend
    {
        public bool Visible { get; set; } = true;
        public double Left { get; set; }
        public double Top { get; set; }
        public double Height { get; set; }
        public bool CustomPosition { get; set; }
        public LegendAlignments Alignment { get; set; } = LegendAlignments.Right;
        public LegendStyles LegendStyle { get; set; }
        public double HorizMargin { get; set; }
        public double VertMargin { get; set; }
        public bool ColumnWidthAuto { get; set; } = true;
        public double TextSymbolGap { get; set; }
        public bool FontSeriesColor { get; set; }
        public bool CheckBoxes { get; set; }
        public bool Transparent { get; set; }
        public Color Color { get; set; }
        public ChartPen Pen { get; } = new ChartPen();
        public ChartFont Font { get; } = new ChartFont();
        public Shadow Shadow { get; } = new Shadow();
        public LegendSymbol Symbol { get; } = new LegendSymbol();
    }

    public class LegendSymbol
    {
        public LegendSymbolSize WidthUnits { get; set; }
        public LegendSymbolPosition Position { get; set; }
        public bool Squared { get; set; }
        public double Width { get; set; }
    }
}

using System;
using System.Windows;
using System.Windows.Media;
using Steema.TeeChart.WPF;
using Steema.TeeChart.WPF.Drawing;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// Zoom of one vertical axis of the real-time chart by dragging down beside it: the press sets
    /// one end of the new range, the release the other. The axis range it was made with comes back
    /// on Reset.
    /// </summary>
    public class AxisZoom
    {
        public const int LEFT = 0;
        public const int RIGHT = 1;
        /// <summary>The chart's first custom axis (the temperature axis).</summary>
        public const int CUSTOM = 2;

        /// <summary>Drags shorter than this many pixels zoom nothing.</summary>
        private const double MinDragPixels = 3;

        private readonly TChart mChart;
        private readonly Axis mAxis;
        private readonly Color mColor;
        private readonly double mOriginalMinimum;
        private readonly double mOriginalMaximum;
        private readonly bool mOriginalAutomatic;

        private bool mDragging;
        private Point mStart;
        private Point mCurrent;
        private double mBandLeft;
        private double mBandRight;

        public AxisZoom(TChart chart, int whichAxis, Color color)
        {
            mChart = chart;
            mAxis = whichAxis == LEFT ? chart.Axes.Left : whichAxis == RIGHT ? chart.Axes.Right : chart.Axes.Custom[0];
            mColor = color;
            mOriginalMinimum = mAxis.Minimum;
            mOriginalMaximum = mAxis.Maximum;
            mOriginalAutomatic = mAxis.Automatic;
        }

        /// <summary>
        /// Starts a drag at p. The drag belongs to the horizontal band from bandLeft to bandRight,
        /// the strip beside the axis.
        /// </summary>
        public void StartDrag(Point p, double bandLeft, double bandRight)
        {
            mStart = p;
            mCurrent = p;
            mBandLeft = bandLeft;
            mBandRight = bandRight;
            mDragging = true;
        }

        /// <summary>
        /// Follows the drag to p. Returns false, ending the drag, once p leaves the axis band or
        /// the plot's height.
        /// </summary>
        public bool Move(Point p)
        {
            if (!mDragging)
                return false;
            Rect plot = mChart.Chart.ChartRect;
            if (p.X < mBandLeft || p.X > mBandRight || p.Y < plot.Top || p.Y > plot.Bottom)
            {
                mDragging = false;
                return false;
            }
            mCurrent = p;
            return true;
        }

        /// <summary>
        /// Ends the drag at p. A drag down of at least a few pixels sets the axis to the values
        /// between the press and the release.
        /// </summary>
        public void EndDrag(Point p)
        {
            if (!mDragging)
                return;
            mDragging = false;
            if (p.Y - mStart.Y < MinDragPixels)
                return;
            double top = mAxis.CalcPosPoint(mStart.Y);
            double bottom = mAxis.CalcPosPoint(p.Y);
            mAxis.SetMinMax(bottom, top);
            mAxis.Increment = (top - bottom) / 10;
        }

        /// <summary>Drops any drag and gives the axis back the range it had when this zoom was made.</summary>
        public void Reset()
        {
            mDragging = false;
            mAxis.Minimum = mOriginalMinimum;
            mAxis.Maximum = mOriginalMaximum;
            mAxis.Automatic = mOriginalAutomatic;
        }

        /// <summary>
        /// While dragging, draws the band between the press and the pointer in the axis colour: a
        /// line across the band at each end and one down the middle.
        /// </summary>
        public void DrawDragIndicators(Graphics3D g)
        {
            if (!mDragging)
                return;
            g.Pen.Color = mColor;
            g.Pen.Width = 2;
            g.Pen.Style = DashStyles.Solid;
            double middle = (mBandLeft + mBandRight) / 2;
            g.Line(mBandLeft, mStart.Y, mBandRight, mStart.Y);
            g.Line(mBandLeft, mCurrent.Y, mBandRight, mCurrent.Y);
            g.Line(middle, mStart.Y, middle, mCurrent.Y);
        }
    }
}

// Stand-in for the Syncfusion chart types in Syncfusion.Windows.Tools.Controls: a chart area
// with its series items, primary axis and annotations; ChartSeries keeps the points read from
// a DataTable. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Syncfusion.Windows.Tools.Controls
{
    public static class ChartDictionaries
    {
        public enum OrientationType { X_Axis, Y_Axis }
    }

    public class ChartDateTimeAxis
    {
        public ChartDateTimeAxis(ChartDictionaries.OrientationType orientation)
        {
            Orientation = orientation;
        }

        public ChartDictionaries.OrientationType Orientation { get; }
    }

    /// <summary>A series of (x, y) points taken from two named columns of a DataTable.</summary>
    public class ChartSeries
    {
        public ChartSeries(DataTable table, string xColumn, string yColumn)
        {
            Points = table.Rows.Cast<DataRow>()
                .Select(r => new KeyValuePair<double, double>(Convert.ToDouble(r[xColumn], CultureInfo.InvariantCulture), Convert.ToDouble(r[yColumn], CultureInfo.InvariantCulture)))
                .ToList();
        }

        public List<KeyValuePair<double, double>> Points { get; }
    }

    /// <summary>The limit lines drawn over a chart area.</summary>
    public class ChartAnnotations
    {
        public List<double> LimitLines { get; } = new List<double>();

        public void ResetLimitLines()
        {
            LimitLines.Clear();
        }
    }

    public class ChartArea
    {
        public Collection<ChartSeries> Items { get; } = new Collection<ChartSeries>();
        public ChartDateTimeAxis PrimaryAxis { get; set; }
        public ChartAnnotations FormsPlotAnnotations { get; } = new ChartAnnotations();
    }
}

// Stand-in for Steema TeeChart for WPF: series and their value lists. A series keeps its
// points; it is filled by Add or from its DataSource (a DataTable's named columns or a
// TextSource's named fields) by CheckDataSource.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Steema.TeeChart.WPF.Data;
using Steema.TeeChart.WPF.Drawing;

namespace Steema.TeeChart.WPF
{
    /// <summary>
    /// A list of values. Value is the backing array: it may be longer than Count.
    /// </summary>
    public class ValueList
    {
        private double[] value = new double[16];
        private int count;

        public double[] Value => value;
        public string DataMember { get; set; }
        public Styles.ValueListOrder Order { get; set; }

        public int Count
        {
            get { return count; }
            set { Grow(value); count = value; }
        }

        public double this[int index]
        {
            get { return value[index]; }
            set { this.value[index] = value; }
        }

        internal void Insert(int index, double v)
        {
            Grow(count + 1);
            Array.Copy(value, index, value, index + 1, count - index);
            value[index] = v;
            count++;
        }

        internal void RemoveRange(int index, int n)
        {
            Array.Copy(value, index + n, value, index, count - index - n);
            count -= n;
        }

        private void Grow(int size)
        {
            if (size > value.Length)
                Array.Resize(ref value, Math.Max(size, value.Length * 2));
        }
    }

    /// <summary>The chart's series. A series already in the list is not added again.</summary>
    public class SeriesCollection : Collection<Styles.Series>
    {
        private readonly Chart chart;

        internal SeriesCollection(Chart chart)
        {
            this.chart = chart;
        }

        public new void Add(Styles.Series series)
        {
            if (!Contains(series))
                base.Add(series);
        }

        protected override void InsertItem(int index, Styles.Series item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
        }
    }
}

namespace Steema.TeeChart.WPF.Styles
{
    public enum ValueListOrder { None, Ascending, Descending }
    public enum VerticalAxis { Left, Right }
    public enum HorizontalAxis { Bottom, Top }
    public enum PointerStyles { Rectangle, Circle }
    public enum TreatNullsStyle { Skip, DoNotPaint, Ignore }

    public class Series
    {
        private readonly System.Collections.Generic.List<bool> nulls = new System.Collections.Generic.List<bool>();

        public Series()
        {
            XValues.Order = ValueListOrder.Ascending;
        }

        /// <summary>A series made with a chart is one of that chart's series.</summary>
        public Series(Chart chart) : this()
        {
            chart?.Series.Add(this);
        }

        internal Chart Chart { get; set; }
        public ValueList XValues { get; } = new ValueList();
        public ValueList YValues { get; } = new ValueList();
        public int Count => YValues.Count;

        public string Title { get; set; }
        public Color Color { get; set; }
        public bool Visible { get; set; } = true;
        public bool ShowInLegend { get; set; } = true;
        public bool AutoRepaint { get; set; } = true;
        /// <summary>A NaN added while this is set is a null point.</summary>
        public bool TreatNaNAsNull { get; set; }
        public TreatNullsStyle TreatNulls { get; set; }
        public VerticalAxis VertAxis { get; set; }
        public Axis CustomVertAxis { get; set; }
        public Axis GetVertAxis => CustomVertAxis ?? (VertAxis == VerticalAxis.Right ? Chart.Axes.Right : Chart.Axes.Left);
        public HorizontalAxis HorizAxis { get; set; }
        public Axis GetHorizAxis => HorizAxis == HorizontalAxis.Top ? Chart.Axes.Top : Chart.Axes.Bottom;
        public ChartPen LinePen { get; } = new ChartPen();

        /// <summary>A DataTable or a TextSource, read by CheckDataSource.</summary>
        public object DataSource { get; set; }

        /// <summary>Adds a point whose X is the point's index.</summary>
        public int Add(double y)
        {
            return Add(Count, y);
        }

        /// <summary>Adds a point, at its place by X when XValues are ordered.</summary>
        public int Add(double x, double y)
        {
            int index = Count;
            while (index > 0 && (XValues.Order == ValueListOrder.Ascending && XValues[index - 1] > x
                || XValues.Order == ValueListOrder.Descending && XValues[index - 1] < x))
                index--;
            XValues.Insert(index, x);
            YValues.Insert(index, y);
            nulls.Insert(index, TreatNaNAsNull && double.IsNaN(y));
            return index;
        }

        public void Clear()
        {
            XValues.Count = 0;
            YValues.Count = 0;
            nulls.Clear();
        }

        /// <summary>
        /// Deletes count points from index. With removeGap the X values after them move down by
        /// the X span deleted, so X stays contiguous.
        /// </summary>
        public void Delete(int index, int count, bool removeGap)
        {
            double gap = index + count < Count ? XValues[index + count] - XValues[index] : 0;
            XValues.RemoveRange(index, count);
            YValues.RemoveRange(index, count);
            nulls.RemoveRange(index, count);
            if (removeGap)
                for (int i = index; i < Count; i++)
                    XValues[i] -= gap;
        }

        public void SetNull(int index, bool isNull)
        {
            nulls[index] = isNull;
        }

        internal bool IsNull(int index)
        {
            return nulls[index];
        }

        /// <summary>The X value at a horizontal pixel position of the chart.</summary>
        public double XScreenToValue(double x)
        {
            return GetHorizAxis.CalcPosPoint(x);
        }

        /// <summary>First point within the bottom axis range, or -1.</summary>
        public int FirstVisibleIndex
        {
            get
            {
                Axis axis = GetHorizAxis;
                double min = axis.Minimum, max = axis.Maximum;
                for (int i = 0; i < Count; i++)
                    if (XValues[i] >= min && XValues[i] <= max)
                        return i;
                return -1;
            }
        }

        /// <summary>Last point within the bottom axis range, or -1.</summary>
        public int LastVisibleIndex
        {
            get
            {
                Axis axis = GetHorizAxis;
                double min = axis.Minimum, max = axis.Maximum;
                for (int i = Count - 1; i >= 0; i--)
                    if (XValues[i] >= min && XValues[i] <= max)
                        return i;
                return -1;
            }
        }

        /// <summary>
        /// Refills the points from DataSource: Y from the column or field named by
        /// YValues.DataMember, X from the one named by XValues.DataMember (the row index when
        /// that is empty). A DBNull Y is a null point.
        /// </summary>
        public void CheckDataSource()
        {
            if (DataSource is TextSource text)
            {
                Fill(string.IsNullOrEmpty(XValues.DataMember) ? null : text.Values(XValues.DataMember), text.Values(YValues.DataMember));
            }
            else if (DataSource is DataTable table)
            {
                DataColumn yColumn = Column(table, YValues.DataMember);
                DataColumn xColumn = string.IsNullOrEmpty(XValues.DataMember) ? null : Column(table, XValues.DataMember);
                Clear();
                foreach (DataRow row in table.Rows)
                {
                    double x = xColumn == null ? Count : Convert.ToDouble(row[xColumn], CultureInfo.InvariantCulture);
                    if (row[yColumn] is DBNull)
                        SetNull(Add(x, double.NaN), true);
                    else
                        Add(x, Convert.ToDouble(row[yColumn], CultureInfo.InvariantCulture));
                }
            }
        }

        internal void Fill(double[] xs, double[] ys)
        {
            Clear();
            for (int i = 0; i < ys.Length; i++)
                Add(xs == null ? i : xs[i], ys[i]);
        }

        private static DataColumn Column(DataTable table, string name)
        {
            return table.Columns[name ?? ""] ?? throw new ArgumentException(string.Format("Table '{0}' has no column '{1}'.", table.TableName, name));
        }
    }

    public class FastLine : Series
    {
        public FastLine()
        {
        }

        public FastLine(Chart chart) : base(chart)
        {
        }
    }

    public class Points : Series
    {
        public Points()
        {
        }

        public Points(Chart chart) : base(chart)
        {
        }

        public SeriesPointer Pointer { get; } = new SeriesPointer();
    }

    /// <summary>The mark drawn at each point of a Points series.</summary>
    public class SeriesPointer
    {
        public PointerStyles Style { get; set; }
        public Color Color { get; set; }
        public double HorizSize { get; set; } = 4;
        public double VertSize { get; set; } = 4;
        public ChartPen Pen { get; } = new ChartPen();
    }
}

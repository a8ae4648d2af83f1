/*
 * Sets up and feeds two TeeChart plots in the main window: a real-time profiling chart and a
 * concentration chart that shows either a concentration-to-RI conversion or an
 * RI-versus-temperature curve. InitializeConcentrationChart must run before the load methods,
 * because they address ConcentrationTeeChart.Series by index 0 and 1, which exist only once the
 * initializer has added its line series and then its points series. ConcnConvLoad and
 * TempCompChartLoad take a DataSet, bind series to its named tables and derive axis ranges from
 * the rows, skipping entries equal to 65535; the matching remove methods only clear points. Both
 * initializers assign the shared fastLine field, so it holds the array of whichever chart was
 * initialized last.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Steema.TeeChart.WPF;
using Steema.TeeChart.WPF.Drawing;
using Steema.TeeChart.WPF.Styles;
using Steema.TeeChart.WPF.Tools;
using GALRAVIO.ViewModels;

namespace GALRAVIO.Views
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Initializes this instance of the profiling chart.
		/// </summary>
		private void InitializeProfileChart()
		{
			//Homogenous Chart Setting
			teeChart.Aspect.View3D = false;
			//Profiling Chart Setting
			ProfilingTeeChart.Header.Visible = false;
			// The profiling chart is drawn flat with no depth offset and can be zoomed; margins
			// are given in percent of the panel, with only a small top margin.
			ProfilingTeeChart.Aspect.View3D = false;
			ProfilingTeeChart.Aspect.ZOffset = 0;
			ProfilingTeeChart.Zoom.Allow = true;
			ProfilingTeeChart.Panel.MarginUnits = PanelMarginUnits.Percent;
			ProfilingTeeChart.Panel.MarginTop = 2;
			ProfilingTeeChart.Panel.MarginBottom = 0;
			ProfilingTeeChart.Panel.MarginLeft = 0;
			ProfilingTeeChart.Panel.MarginRight = 0;
			ProfilingTeeChart.Panel.Gradient.Visible = false;
			ProfilingTeeChart.Background = Brushes.Black;
			ProfilingTeeChart.Panel.Bevel.Outer = BevelStyles.None;
			ProfilingTeeChart.Panel.Bevel.Inner = BevelStyles.None;
			ProfilingTeeChart.Panel.Transparent = false;
			ProfilingTeeChart.Panel.Brush.Color = Colors.Transparent;
			ProfilingTeeChart.Axes.Left.Labels.Separation = DEFAULT_RTGRAPH_TICK_RATE_MS;
			// Automatic scaling is off, so the left axis keeps the fixed refractive-index window
			// set next whatever the data, and its values are labelled to six decimals.
			ProfilingTeeChart.Axes.Left.Automatic = false;
			ProfilingTeeChart.Axes.Left.Minimum = 1.2999999523162842;
			ProfilingTeeChart.Axes.Left.Maximum = 1.399999976158142;
			ProfilingTeeChart.Axes.Left.Title.Caption = "Refractive Index (nD)";
			ProfilingTeeChart.Axes.Left.Ticks.Visible = true;
			ProfilingTeeChart.Axes.Left.Grid.Visible = true;
			ProfilingTeeChart.Axes.Left.MinorGrid.Visible = false;
			ProfilingTeeChart.Axes.Left.Labels.ValueFormat = "0.000000";
			//right axis initialize
			ProfilingTeeChart.Axes.Right.Title.Caption = "Right";
			ProfilingTeeChart.Axes.Right.Title.Lines = new String[] {" Concentration () / Sensor Fluid Temp (DegC)"};
			ProfilingTeeChart.Axes.Right.Ticks.Visible = true;
			// The right axis also has a fixed range, -30 to 60, used by every series that the
			// trace axis dictionary puts on the right side.
			ProfilingTeeChart.Axes.Right.Automatic = false;
			ProfilingTeeChart.Axes.Right.Minimum = -30;
			ProfilingTeeChart.Axes.Right.Maximum = 60;
			ProfilingTeeChart.Axes.Right.MinorTickCount = 0;
			ProfilingTeeChart.Axes.Right.Grid.Visible = false;
			ProfilingTeeChart.Axes.Right.MinorGrid.Visible = false;
			// Only the bottom axis scales with the data; its label text and label drawing pass
			// through the two handlers subscribed below.
			ProfilingTeeChart.Axes.Bottom.Automatic = true;
			ProfilingTeeChart.Axes.Bottom.Labels.Font.Color = Colors.Black;
			ProfilingTeeChart.Axes.Bottom.Labels.Visible = true;
			ProfilingTeeChart.Axes.Bottom.Grid.Visible = false;
			ProfilingTeeChart.Axes.Bottom.Grid.DrawEvery = 2; //draw every 2 gridlines
			ProfilingTeeChart.Axes.Bottom.Grid.Color = Color.FromArgb(100, 0, 0, 0);
			ProfilingTeeChart.Axes.Bottom.MinorGrid.Visible = false;
			//legends
			ProfilingTeeChart.Legend.Alignment = LegendAlignments.Bottom;
			ProfilingTeeChart.Legend.Height = 20;
			ProfilingTeeChart.Legend.VertMargin = 1;
			ProfilingTeeChart.Legend.Font.Brush.Color = Brushes.Black.Color;
			ProfilingTeeChart.Legend.LegendStyle = LegendStyles.Series;
			ProfilingTeeChart.Legend.FontSeriesColor = true;
			ProfilingTeeChart.Legend.CheckBoxes = false;
			ProfilingTeeChart.Legend.Visible = false;
			//Others
			ProfilingTeeChart.Walls.Back.Brush.Visible = true;
			ProfilingTeeChart.Walls.Back.Brush.Color = Color.FromArgb(255, 25, 25, 25);
			ProfilingTeeChart.Walls.Back.Brush.Gradient.Visible = false;
			ProfilingTeeChart.Walls.Back.Transparent = false;
			ProfilingTeeChart.Walls.Bottom.Pen.Visible = false;
			ProfilingTeeChart.Walls.Bottom.Size = 5;
			ProfilingTeeChart.Walls.Left.Pen.Visible = false;
			ProfilingTeeChart.Walls.Left.Size = 5;
			ProfilingTeeChart.GetAxisLabel += new GetAxisLabelEventHandler(ProfilingTeeChart_GetAxisLabel);
			ProfilingTeeChart.Axes.Bottom.GetAxisDrawLabel += Bottom_GetAxisDrawLabel;
			ProfilingTeeChart.MouseMove += new System.Windows.Input.MouseEventHandler(ProfilingTeeChart_MouseMove);
			ProfilingTeeChart.MouseRightButtonDown += new MouseButtonEventHandler(ProfilingTeeChart_MouseRightButtonDown);
			//profiling cursor
			profileCursor = new CursorTool(ProfilingTeeChart.Chart);
			profileCursor.Style = CursorToolStyles.Vertical;
			profileCursor.Active = _VM.ProfilingShowCursor;
			profileCursor.Pen.Style = DashStyles.Dot;
			profileCursor.Pen.Width = 2;
			profileCursor.Pen.Color = Colors.White;
			profileCursor.FollowMouse = false;
			profileCursor.Change += new CursorChangeEventHandler(cursorTool1_Change);
			//repaint when ProfilingTeeChart_AfterDraw occurs
			ProfilingTeeChart.AfterDraw += new PaintChartEventHandler(ProfilingTeeChart_AfterDraw);
			ProfilingTeeChart.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ProfilingTeeChart_IsVisibleChanged);
			//colors to use for proflle chart
			Color[] colors = {
				Colors.RoyalBlue,
				Colors.Orange,
				Colors.Orange,
                Colors.Lavender,
				Colors.DarkCyan,
				Colors.Gold,
				Colors.Gold,				
				Colors.PaleVioletRed
			};
			// Ten series slots: the loop fills slots from the real-time trace list, and slots 8
			// and 9 are then assigned to two extra left-axis lines after the loop.
			fastLine = new FastLine[10];
			// skipped counts the paired four-byte traces merged so far, so i - skipped is the next
			// free series slot while i walks the trace indices.
			int skipped = 0;
			// The loop stops once ten slots are filled or after twelve trace indices; i % 6 wraps
			// the index over six real-time traces.
			for (int i = 0; (i - skipped < fastLine.Length) && (i < 12) ; i++)
			{
				// Finds the trace key whose profile number equals the wrapped index; when none
				// matches, FirstOrDefault yields the key type's default value, which is then used
				// in the dictionary lookups below.
				var tempTrace = PumpInformationViewModel.TracesProfileNumDict.FirstOrDefault(t => t.Value == i % 6).Key;
				
				string tmpStr = ((PumpInformationViewModel)DataContext).RealTimeTraces[i % 6].TraceName;
				// A trace in the four-byte pair dictionary is shown as one series: " Low Byte" is
				// dropped from its name and i gets an extra step, so the loop's own increment
				// passes over the next index as well. Because skipped rises with i, the slot index
				// stays the same. Example: if index 2 is paired, indices 2 and 3 fill slot 2 and
				// index 4 fills slot 3.
				if (PumpInformationViewModel.TracesFourBytePairsDict.ContainsKey(i % 6))
				{
					tmpStr = tmpStr.Replace(" Low Byte", "");
					i++;
					skipped++;
				}
				fastLine[i - skipped] = new FastLine(ProfilingTeeChart.Chart);
				fastLine[i - skipped].Title = tmpStr;
				// The color is picked by slot index, so colors follow slot order rather than trace
				// index.
				fastLine[i - skipped].Color = colors[(i - skipped)];
				fastLine[i - skipped].XValues.Order = ValueListOrder.Ascending;
				fastLine[i - skipped].LinePen.Width = 2;
				// With AutoRepaint off, adding points doesn't repaint the chart by itself; NaN
				// values count as nulls and are not painted, which leaves gaps in the line.
				fastLine[i - skipped].AutoRepaint = false;
				fastLine[i - skipped].TreatNaNAsNull = true;
                fastLine[i - skipped].TreatNulls = TreatNullsStyle.DoNotPaint;
				// The axis side comes from the trace axis dictionary, compared case-insensitively
				// with "right"; any other value means left, and a trace with no entry keeps the
				// series' default axis.
				if (PumpInformationViewModel.TracesAxisDict.ContainsKey(tempTrace))
				{
					if (PumpInformationViewModel.TracesAxisDict[tempTrace].ToLowerInvariant() == "right")
					{
						fastLine[i - skipped].VertAxis = VerticalAxis.Right;
					}
					else fastLine[i - skipped].VertAxis = VerticalAxis.Left;
				}
				// Visibility and legend entry both follow the trace visibility dictionary; traces
				// missing from it are hidden.
				if (PumpInformationViewModel.TracesVisibleDict.ContainsKey(tempTrace))
				{
					fastLine[i - skipped].Visible = PumpInformationViewModel.TracesVisibleDict[tempTrace];
					fastLine[i - skipped].ShowInLegend = PumpInformationViewModel.TracesVisibleDict[tempTrace];
				}
				else
				{
					fastLine[i - skipped].Visible = false;
					fastLine[i - skipped].ShowInLegend = false;
				}
				ProfilingTeeChart.Series.Add(fastLine[i - skipped]);
			}
			//my line series
			fastLine[8] = new FastLine(ProfilingTeeChart.Chart);
			// Slots 8 and 9 are two additional lines on the left axis, visible but kept out of the
			// legend; they get no title or color here.
			fastLine[8].VertAxis = VerticalAxis.Left;
			fastLine[8].Visible = true;
			fastLine[8].ShowInLegend = false;
			ProfilingTeeChart.Series.Add(fastLine[8]);
			//my line series
			fastLine[9] = new FastLine(ProfilingTeeChart.Chart);
			fastLine[9].VertAxis = VerticalAxis.Left;
			fastLine[9].Visible = true;
			fastLine[9].ShowInLegend = false;
			ProfilingTeeChart.Series.Add(fastLine[9]);
		}

		/// <summary>
		/// Forces a redraw whenever the chart is shown or hidden.
		/// </summary>
		void ProfilingTeeChart_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
            ProfilingTeeChart.Invalidate();
		}

		/// <summary>
		/// Turns teeChart's bottom-axis values into seconds relative to the right end of the
		/// real-time window. The label is a sample position, and rtGraphXAxisLenth divided by
		/// RT_GraphLength_sec gives positions per second. Example: a length of 1000 over a 10 s
		/// graph is 100 per second, so label 500 becomes (500 - 1000) / 100 = -5, shown as "-5s".
		/// The label text must parse as a number under the current culture, or double.Parse throws.
		/// </summary>
		private void TeeChart_GetAxisLabel(object sender, GetAxisLabelEventArgs e)
		{
			if( (sender as Axis)==teeChart.Axes.Bottom)
			{
				double time = ((double.Parse(e.LabelText) - rtGraphXAxisLenth) / ((double)rtGraphXAxisLenth / _VM.SystemStatus.RT_GraphLength_sec));
				e.LabelText = time.ToString()+"s";
			}
		}

		/// <summary>
		/// Returns the sample interval in milliseconds of the profile on display: profile A's when
		/// A is shown, otherwise profile B's when B is shown, and 5 ms when neither is.
		/// </summary>
		private uint GetSampleInterval()
		{
			uint sampleItn_ms = 5;
			if (_VM.ProfileShownA)
			{
				sampleItn_ms = _VM.ProfileA.SampleInterval_ms;
			}
			else if (_VM.ProfileShownA == false && _VM.ProfileShownB)
			{
				sampleItn_ms = _VM.ProfileB.SampleInterval_ms;
			}
			return sampleItn_ms;
		}

		/// <summary>
		/// Parsing and re-printing a bottom-axis label drops the formatting the axis applied, so
		/// "12.50" becomes "12.5"; the text must parse as a number under the current culture.
		/// </summary>
		private void ProfilingTeeChart_GetAxisLabel(object sender, GetAxisLabelEventArgs e)
		{
			if ((sender as Axis) == ProfilingTeeChart.Axes.Bottom)
			{
                e.LabelText = Double.Parse(e.LabelText).ToString();
			}
		}
		
		/// <summary>
		/// Left-aligns the label at the axis minimum and right-aligns the one at the maximum, so
		/// both end labels run inward from the chart edges instead of being centred on them, and
		/// makes them bold. The match compares exact pixel positions from CalcPosValue.
		/// </summary>
		private void Bottom_GetAxisDrawLabel(object sender, GetAxisDrawLabelEventArgs e)
		{
			var axis = sender as Axis;
			if (axis == ProfilingTeeChart.Axes.Bottom)
			{
				if (e.X == axis.CalcPosValue(axis.Minimum))
				{
					axis.Chart.Graphics3D.TextAlign = TextAlignment.Left;
					axis.Labels.Font.Bold = true;
				}
				else if (e.X == axis.CalcPosValue(axis.Maximum))
				{
					axis.Chart.Graphics3D.TextAlign = TextAlignment.Right;
					axis.Labels.Font.Bold = true;
				}
			}
		}
        /// <summary>
        /// Plots a concentration-to-RI conversion: the "conversion" table feeds Series[0], the line
        /// created first by InitializeConcentrationChart, and the "concnRI" table feeds Series[1],
        /// the points series added after it. Both use RI as X and Concentration as Y, and the axis
        /// ranges are derived from the concnRI rows only.
        /// </summary>
        private void ConcnConvLoad(object args)
        {
            // A non-DataSet argument throws on this cast; null leaves the chart unchanged.
            System.Data.DataSet dataSet = (System.Data.DataSet)args;
            if (dataSet == null)
            {
                return;
            }

            // Clearing before rebinding removes points from an earlier load; CheckDataSource then
            // reloads the series from the bound table.
            ConcentrationTeeChart.Series[1].Clear();
            ConcentrationTeeChart.Series[1].YValues.DataMember = "Concentration";
            ConcentrationTeeChart.Series[1].XValues.DataMember = "RI";
            ConcentrationTeeChart.Series[1].DataSource = dataSet.Tables["concnRI"].DefaultView.Table;
            ConcentrationTeeChart.Series[1].Visible = true;
            ConcentrationTeeChart.Series[1].CheckDataSource();

            ConcentrationTeeChart.Series[0].Clear();
            ConcentrationTeeChart.Series[0].YValues.DataMember = "Concentration";
            ConcentrationTeeChart.Series[0].XValues.DataMember = "RI";
            ConcentrationTeeChart.Series[0].DataSource = dataSet.Tables["conversion"].DefaultView.Table;
            ConcentrationTeeChart.Series[0].Visible = true;
            ConcentrationTeeChart.Series[0].CheckDataSource();

            // Minimums start high and maximums low, so the first usable row replaces both; the RI
            // pair starts inverted across the 1.28 to 1.44 window.
            double yMin = 10000;
            double yMax = -10000;
            double xMin = 1.44f;
            double xMax = 1.28f;

            for (int i = 0; i < dataSet.Tables["concnRI"].Rows.Count; ++i)
            {
                // Column 1 is read as concentration and column 0 as RI; the unboxing casts need
                // both columns to hold double values.
                double y = (double)dataSet.Tables["concnRI"].Rows[i][1];
                double x = (double)dataSet.Tables["concnRI"].Rows[i][0];
                if (y != 65535)
                {
                    if (y > yMax)
                        yMax = y;
                    if (y < yMin)
                        yMin = y;
                }
                if (x != 65535)
                {
                    if (x < xMin)
                        xMin = x;
                    if (x > xMax)
                        xMax = x;
                }

            }
            // Concentration is kept within plus or minus 10000 and RI within 1.28 to 1.44.
            if (yMin < -10000)
                yMin = -10000;
            if (yMax > 10000)
                yMax = 10000;

            if (xMin < 1.28f)
                xMin = 1.28f;
            if (xMax > 1.44f)
                xMax = 1.44f;

            // The left axis is padded by 1% of the concentration span on each side and the bottom
            // axis by a fixed 0.02. Example: concentrations 0 to 50 give margin 0.5 and a left
            // axis from -0.5 to 50.5; RI 1.33 to 1.40 gives a bottom axis from 1.31 to 1.42.
            double margin = (yMax - yMin) / 100;
            ConcentrationTeeChart.Axes.Left.Minimum = yMin - margin;
            ConcentrationTeeChart.Axes.Left.Maximum = yMax + margin;
            ConcentrationTeeChart.Axes.Bottom.Minimum = xMin - 0.02;
            ConcentrationTeeChart.Axes.Bottom.Maximum = xMax + 0.02;
        }
        /// <summary>
        /// Empties every series on the concentration chart, leaving the series themselves and the
        /// axis ranges as they are.
        /// </summary>
        private void ConcnConvRemove(object arg)
        {
            Enumerable.Range(0, ConcentrationTeeChart.Series.Count).ToList().ForEach(x =>
            {
                ConcentrationTeeChart.Series[x].Clear();
            });
        }

        /// <summary>
        /// Builds the concentration chart: a fixed left axis for concentration, a fixed bottom axis
        /// for RI, a legend placed near the top-left, a back wall colored by the WhiteTeeChart
        /// setting, then one line series followed by one points series. That order makes the line
        /// Series[0] and the points Series[1], the indices the load methods use.
        /// </summary>
        private void InitializeConcentrationChart()
        {
            ConcentrationTeeChart.Aspect.View3D = false;
            ConcentrationTeeChart.Header.Visible = false;
            ConcentrationTeeChart.Aspect.View3D = false;
            ConcentrationTeeChart.Aspect.ZOffset = 0;
            ConcentrationTeeChart.Zoom.Allow = true;
            ConcentrationTeeChart.Panel.MarginUnits = PanelMarginUnits.Percent;
            ConcentrationTeeChart.Panel.MarginTop = 2;
            ConcentrationTeeChart.Panel.MarginBottom = 0;
            ConcentrationTeeChart.Panel.MarginLeft = 0;
            ConcentrationTeeChart.Panel.MarginRight = 0;
            ConcentrationTeeChart.Panel.Gradient.Visible = false;
            ConcentrationTeeChart.Background = Brushes.Black;
            ConcentrationTeeChart.Panel.Bevel.Outer = BevelStyles.None;
            ConcentrationTeeChart.Panel.Bevel.Inner = BevelStyles.None;
            ConcentrationTeeChart.Panel.Transparent = false;
            ConcentrationTeeChart.Panel.Brush.Color = Colors.Transparent;
            ConcentrationTeeChart.Axes.Left.Labels.Separation = DEFAULT_RTGRAPH_TICK_RATE_MS;
            ConcentrationTeeChart.Axes.Left.Automatic = false;
            ConcentrationTeeChart.Axes.Left.Title.Caption = "Concentration";
            ConcentrationTeeChart.Axes.Left.Ticks.Visible = true;
            ConcentrationTeeChart.Axes.Left.Grid.Visible = true;
            ConcentrationTeeChart.Axes.Left.MinorGrid.Visible = false;
            ConcentrationTeeChart.Axes.Left.Labels.ValueFormat = "0.000";
            // The left range comes from the concentration reading trace's minimum and maximum in
            // the axis dictionaries, truncated toward zero by the int casts, so 12.9 becomes 12.
            ConcentrationTeeChart.Axes.Left.Minimum = (int)PumpInformationViewModel.TracesAxisMinDict[PumpInformationViewModel.Traces.ST_TRACE_CONCN_READING_LOW];
            ConcentrationTeeChart.Axes.Left.Maximum = (int)PumpInformationViewModel.TracesAxisMaxDict[PumpInformationViewModel.Traces.ST_TRACE_CONCN_READING_LOW];
            //bottom
            ConcentrationTeeChart.Axes.Bottom.Automatic = false;
            ConcentrationTeeChart.Axes.Bottom.Title.Caption = "Refractive Index (nD)";
            ConcentrationTeeChart.Axes.Bottom.Labels.Font.Color = Colors.Black;
            ConcentrationTeeChart.Axes.Bottom.Labels.Visible = true;
            ConcentrationTeeChart.Axes.Bottom.Labels.ValueFormat = "0.000000";
            ConcentrationTeeChart.Axes.Bottom.Grid.Visible = false;
            ConcentrationTeeChart.Axes.Bottom.Grid.DrawEvery = 2; //draw every 2 gridlines
            ConcentrationTeeChart.Axes.Bottom.Grid.Color = Color.FromArgb(100, 0, 0, 0);
            ConcentrationTeeChart.Axes.Bottom.MinorGrid.Visible = false;
            ConcentrationTeeChart.Axes.Bottom.Minimum = 1.3;
            // The starting RI window is 1.3 to 1.36; loading data replaces both limits.
            ConcentrationTeeChart.Axes.Bottom.Maximum = 0.68 * 2.0;
            //legends
            ConcentrationTeeChart.Legend.Alignment = LegendAlignments.Top;
            ConcentrationTeeChart.Legend.Height = 20;
            ConcentrationTeeChart.Legend.HorizMargin = 0;
            ConcentrationTeeChart.Legend.VertMargin = 0;
            ConcentrationTeeChart.Legend.CustomPosition = true;
            ConcentrationTeeChart.Legend.ColumnWidthAuto = true;
            // The legend's custom position is taken from the chart bounds as they are during
            // initialization, offset 20 down and 75 across from the top-left corner.
            ConcentrationTeeChart.Legend.Top = ConcentrationTeeChart.Chart.ChartBounds.TopLeft.Y + 20;
            ConcentrationTeeChart.Legend.Left = ConcentrationTeeChart.Chart.ChartBounds.TopLeft.X + 75;
            ConcentrationTeeChart.Legend.Transparent = true;
            ConcentrationTeeChart.Legend.Font.Brush.Color = Brushes.Black.Color;
            ConcentrationTeeChart.Legend.LegendStyle = LegendStyles.Series;
            ConcentrationTeeChart.Legend.FontSeriesColor = true;
            ConcentrationTeeChart.Legend.CheckBoxes = false;
            ConcentrationTeeChart.Legend.Visible = true;
            //Others
            if (GALRAVIO.Properties.Settings.Default.WhiteTeeChart)
            {
                // The WhiteTeeChart setting chooses a white back wall; otherwise the wall is dark
                // grey.
                ConcentrationTeeChart.Walls.Back.Brush.Visible = true;
                ConcentrationTeeChart.Walls.Back.Brush.Color = Color.FromArgb(255, 255, 255, 255);
                ConcentrationTeeChart.Walls.Back.Brush.Gradient.Visible = false;
            }
            else
            {
                ConcentrationTeeChart.Walls.Back.Brush.Visible = true;
                ConcentrationTeeChart.Walls.Back.Brush.Color = Color.FromArgb(255, 25, 25, 25);
                ConcentrationTeeChart.Walls.Back.Brush.Gradient.Visible = false;
            }

            ConcentrationTeeChart.Walls.Back.Transparent = false;
            ConcentrationTeeChart.Walls.Bottom.Pen.Visible = false;
            ConcentrationTeeChart.Walls.Bottom.Size = 5;
            ConcentrationTeeChart.Walls.Left.Pen.Visible = false;
            ConcentrationTeeChart.Walls.Left.Size = 5;

            ConcentrationTeeChart.MouseRightButtonDown += new MouseButtonEventHandler(ConcentrationTeeChart_MouseRightButtonDown);

            // With traceListCount at 1, a single line series is built, titled "CONCN-RI
            // Conversion"; the points series takes the second title.
            int traceListCount = 1;
            string[] curveColorDisplay ={ 
                "CONCN-RI Conversion",
                "CONCN-RI Table"
            };
            Color[] traceColor ={
                Colors.RoyalBlue,
                Colors.Orange,
                Colors.RoyalBlue,
                Colors.Red
			};
            // Offset 2 switches a white-background chart to the second pair of colors: the line
            // stays RoyalBlue and the points change from Orange to Red.
            int offset = 0;
            if (GALRAVIO.Properties.Settings.Default.WhiteTeeChart)
            {
                offset = 2;
            }
            // The points series starts hidden and becomes visible when ConcnConvLoad binds the
            // concnRI table to it.
            Points myPoints = new Points();
            myPoints.Title = curveColorDisplay[1];
            myPoints.Color = traceColor[1 + offset];
            myPoints.XValues.Order = ValueListOrder.Ascending;
            myPoints.LinePen.Width = 2;
            myPoints.Visible = false;
            myPoints.ShowInLegend = true;
            myPoints.VertAxis = VerticalAxis.Left;
            myPoints.HorizAxis = HorizontalAxis.Bottom;


            // This replaces the shared fastLine array, so after it runs the field holds this
            // chart's line series instead of the profiling chart's.
            fastLine = new FastLine[traceListCount];
            for (int i = 0; i < fastLine.Length; i++)
            {
                fastLine[i] = new FastLine(ConcentrationTeeChart.Chart);
                fastLine[i].Title = curveColorDisplay[i % traceListCount];
                fastLine[i].Color = traceColor[i + offset];
                fastLine[i].XValues.Order = ValueListOrder.Ascending;
                fastLine[i].LinePen.Width = 2;
                fastLine[i].Visible = false;
                if (i % traceListCount == 0)
                {
                    fastLine[i].VertAxis = VerticalAxis.Left;
                    fastLine[i].HorizAxis = HorizontalAxis.Bottom;
                    fastLine[i].Visible = true;
                    fastLine[i].ShowInLegend = true;
                }
                else
                {
                    fastLine[i].VertAxis = VerticalAxis.Right;
                    fastLine[i].Visible = false;
                    fastLine[i].ShowInLegend = false;
                }
                ConcentrationTeeChart.Series.Add(fastLine[i]);
            }
            // Added last so it becomes Series[1], the index ConcnConvLoad binds it by.
            ConcentrationTeeChart.Series.Add(myPoints);
            ConcentrationTeeChart.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ConcentrationTeeChart_IsVisibleChanged);
        }

        /// <summary>
        /// Same redraw on a visibility change as for the profiling chart.
        /// </summary>
        void ConcentrationTeeChart_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ConcentrationTeeChart.Invalidate();
        }

        /// <summary>
        /// Stores the click's X position relative to the window, not the chart, in
        /// concentrationmouseXValue.
        /// </summary>
        void ConcentrationTeeChart_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            concentrationmouseXValue = e.GetPosition(this).X;
        }
        private void concentrationCursor_Change(object sender, CursorChangeEventArgs e)
        {
        }

        private void ConcentrationShowHideCursor(Object args)
        {
        }
        /// <summary>
        /// Shows RI against temperature on the concentration chart: Series[0] is rebound to the
        /// "conversion" table with Temperature as X and RI as Y, and the axes are fitted to the
        /// data. The axis titles set during initialization stay as they are, and Series[1] keeps
        /// whatever points it already has.
        /// </summary>
        private void TempCompChartLoad(Object args)
        {
            System.Data.DataSet dataSet = (System.Data.DataSet)args;
            if (dataSet == null)
            {
                return;
            }

            ConcentrationTeeChart.Series[0].Clear();
            ConcentrationTeeChart.Series[0].XValues.DataMember = "Temperature";
            ConcentrationTeeChart.Series[0].YValues.DataMember = "RI";
            ConcentrationTeeChart.Series[0].DataSource = dataSet.Tables["conversion"].DefaultView.Table;
            ConcentrationTeeChart.Series[0].Visible = true;
            ConcentrationTeeChart.Series[0].CheckDataSource();

            // Column 0 gives the largest temperature for the X range; column 1 gives
            // both the lowest (RIMin) and highest (RIMax) RI for the Y range. 65535 entries are
            // skipped.
            float TempMax = 0;
            // The RI extremes start inverted so the first usable value replaces both; TempMax
            // starts at 0, so the X range reaches at least 1.
            float RIMin = 1.6f;
            float RIMax = 1.2f;

            // Only the first 30 rows are read, so the table needs at least that many, and the
            // unboxing casts need float columns.
            for (int i = 0; i < 30; ++i)
            {
                float Temp = (float)dataSet.Tables["conversion"].Rows[i][0];
                float RI = (float)dataSet.Tables["conversion"].Rows[i][1];
                if (Temp != 65535)
                {
                    if (Temp > TempMax)
                        TempMax = Temp;
                }
                if (RI != 65535)
                {
                    if (RI < RIMin)
                        RIMin = RI;
                    if (RI > RIMax)
                        RIMax = RI;
                }

            }
            // X runs from -1 to one past the highest temperature, so a maximum of 80 gives -1 to
            // 81; Y is padded by RIStep on each side.
            ConcentrationTeeChart.Axes.Bottom.Minimum = -1;
            ConcentrationTeeChart.Axes.Bottom.Maximum = TempMax + 1;
            ConcentrationTeeChart.Axes.Left.Minimum = RIMin - RIStep;
            ConcentrationTeeChart.Axes.Left.Maximum = RIMax + RIStep;
        }
        /// <summary>
        /// Same as ConcnConvRemove: clears the points from every concentration-chart series.
        /// </summary>
        void TempCompChartRemove(Object arg)
        {
            Enumerable.Range(0, ConcentrationTeeChart.Series.Count).ToList().ForEach(x =>
            {
                ConcentrationTeeChart.Series[x].Clear();
            });
        }
	}
}

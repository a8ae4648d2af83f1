/*
 * Drives two TeeChart charts in the main window: the real-time chart (teeChart) and a profiling
 * chart that shows up to two recorded profiles, A and B. Each profile uses a block of four series:
 * A uses indices 0–3 and B uses 4–7. Command handlers receive "A" or "B", choose that block's
 * offset, and then show, hide, clear or load it; loading binds each series to a DataSet table
 * named from the view model's trace dictionaries. A right click stores a screen X that the cursor
 * commands convert to a time through series 0, and the cursor tool's change event records the time
 * that drawing reads. After each paint of the profiling chart, the AfterDraw handler draws cursor
 * readouts and dots, then rebuilds the marker triangles of both profiles as Polygon children of
 * the chart, pushing overlapping ones apart.
 */
using GALRAVIO.Helpers;
using GALRAVIO.Log;
using GALRAVIO.Models;
using GALRAVIO.ViewModels;
using Steema.TeeChart.WPF.Drawing;
using Steema.TeeChart.WPF.Styles;
using Steema.TeeChart.WPF.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GALRAVIO.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Empties every real-time series that holds points; arg is ignored. The axis reset and
        /// repaint sit inside the loop, so they run only when at least one series had data.
        /// </summary>
        private void RTTracesClear(object arg)
        {
            foreach (Series s in teeChart.Series)
                if (s.XValues.Count > 0)
                {
                    s.Clear();
                    teeChart.Axes.Bottom.SetMinMax(0, GRAPH_X_AXIS_SIZE);
                    teeChart.Invalidate();
                }
        }

        /// <summary>
        /// Accepts only "A" or "B"; null or any other value returns without changing anything. The
        /// string cast throws if arg is not a string.
        /// </summary>
        private void ProfileShow(object arg)
        {
            if (arg == null)
                return;

            int offset = 0;
            if ((string)arg == "A") { offset = 0; hiddenA = false; }
            else if ((string)arg == "B") { offset = 4; hiddenB = false; }
            else return;
            ProfilingTeeChart.Series[0 + offset].Visible = _VM.ProfileConcentration;
            ProfilingTeeChart.Series[1 + offset].Visible = _VM.ProfileRefractiveIndex;
            // The third series of each block is kept hidden here whatever the view model flags
            // say.
            ProfilingTeeChart.Series[2 + offset].Visible = false;
            ProfilingTeeChart.Series[3 + offset].Visible = _VM.ProfileFluidTemp;
        }

        /// <summary>
        /// Marks the profile as hidden and makes its block's series invisible, leaving their data
        /// in place.
        /// </summary>
        private void ProfileHide(object arg)
        {
            if (arg == null)
                return;

            int offset = 0;
            if ((string)arg == "A") { offset = 0; hiddenA = true; }
            else if ((string)arg == "B") { offset = 4; hiddenB = true; }
            else return;
            // Builds the trace order shared by hide, remove and load: keys of TracesProfileNumDict
            // sorted by their value, leaving out any trace that is the second element of a
            // TracesFourBytePairsDict pair. Position in this list plus the block offset gives the
            // series index.
            List<PumpInformationViewModel.Traces> tracesToDraw =
                (from z in
                     (from x in PumpInformationViewModel.TracesProfileNumDict orderby x.Value ascending select x)
                 where !(from p in (from p in PumpInformationViewModel.TracesFourBytePairsDict select p.Value[1]).ToArray() select p).Contains(z.Key)
                 select z.Key).ToList();
            foreach (PumpInformationViewModel.Traces t in tracesToDraw)
            {
                // The list holds distinct dictionary keys, so IndexOf equals the loop position.
                int index = tracesToDraw.IndexOf(t);
                ProfilingTeeChart.Series[index + offset].Visible = false;
            }
        }

        /// <summary>
        /// Clears the data of the chosen block's series but leaves their visibility alone. It
        /// returns early if the chart is missing or has no series.
        /// </summary>
        private void ProfileRemove(object arg)
        {
            if (arg == null)
                return;
            if (ProfilingTeeChart == null)
                return;
            if (ProfilingTeeChart.Series.Count == 0)
                return;

            int offset = 0;
            if ((string)arg == "A") offset = 0;
            else if ((string)arg == "B") offset = 4;
            else return;
            // Same query as in ProfileHide and ProfileLoadLatestA, so the cleared indices match
            // the loaded ones.
            List<PumpInformationViewModel.Traces> tracesToDraw =
                (from z in
                     (from x in PumpInformationViewModel.TracesProfileNumDict orderby x.Value ascending select x)
                 where !(from p in (from p in PumpInformationViewModel.TracesFourBytePairsDict select p.Value[1]).ToArray() select p).Contains(z.Key)
                 select z.Key).ToList();
            foreach (PumpInformationViewModel.Traces t in tracesToDraw)
            {
                int index = tracesToDraw.IndexOf(t);
                ProfilingTeeChart.Series[index + offset].Clear();
            }
        }

        /// <summary>
        /// Loads a DataSet into block A only (offset 0). args must be a DataSet or null: null
        /// returns, and any other type makes the cast throw.
        /// </summary>
        private void ProfileLoadLatestA(object args)
        {
            DataSet d = (DataSet)args;
            if (d == null)
                return;

            List<PumpInformationViewModel.Traces> tracesToDraw =
                (from z in
                     (from x in PumpInformationViewModel.TracesProfileNumDict orderby x.Value ascending select x)
                 where !(from p in (from p in PumpInformationViewModel.TracesFourBytePairsDict select p.Value[1]).ToArray() select p).Contains(z.Key)
                 select z.Key).ToList();

            string series_title = "";
            foreach (PumpInformationViewModel.Traces t in tracesToDraw)
            {
                // For a trace named "Temp" with unit "C", the title is "Temp (C)". This title is
                // both the table name in the DataSet and the Y column name, so the two must match.
                series_title = string.Format("{0} ({1})", PumpInformationViewModel.TracesDict[t], PumpInformationViewModel.TracesUnitsDict[t]);
                // For the first trace of a four-byte pair, the " Low Byte" suffix is dropped, so
                // the title refers to the combined value's table.
                if ((from p in PumpInformationViewModel.TracesFourBytePairsDict select p.Value[0]).ToArray().Contains(t))
                    series_title = series_title.Replace(" Low Byte", "");

                int index = tracesToDraw.IndexOf(t);
                ProfilingTeeChart.Series[index].Clear();
                // Every profile table is expected to have a "Time(sec)" column for the X values.
                ProfilingTeeChart.Series[index].XValues.DataMember = "Time(sec)";
                ProfilingTeeChart.Series[index].YValues.DataMember = series_title;
                // DefaultView.Table is the table itself; CheckDataSource then pulls its rows into
                // the series.
                ProfilingTeeChart.Series[index].DataSource = d.Tables[series_title].DefaultView.Table;
                ProfilingTeeChart.Series[index].Visible = true;
                ProfilingTeeChart.Series[index].CheckDataSource();
            }
            // Tells the view model that profile A now has data on show.
            _VM.ProfileShowHideA = true;

        }

        /// <summary>
        /// The X position is relative to the chart. The cursor commands later turn it into a time
        /// through series 0.
        /// </summary>
        private void ProfilingTeeChart_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseXValue = e.GetPosition(ProfilingTeeChart).X;
        }

        public void ProfilingTeeChart_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Stores the cursor position in bottom-axis units; AfterDraw reads it to interpolate the
        /// readout values.
        /// </summary>
        private void cursorTool1_Change(object sender, CursorChangeEventArgs e)
        {
            cursorXValue = e.XValue;
        }

        /// <summary>
        /// Moves the cursor to the last right-click position, converted to a time through series
        /// 0's horizontal axis. It then turns the cursor on or off from the view model and repaints
        /// so AfterDraw refreshes the labels.
        /// </summary>
        private void ProfileShowHideCursor(object args)
        {
            profileCursor.XValue = ProfilingTeeChart.Series[0].XScreenToValue(mouseXValue);
            profileCursor.Active = _VM.ProfilingShowCursor;
            ProfilingTeeChart.Invalidate();
        }

        /// <summary>
        /// Returns its result through args: the caller's double array is filled with the last
        /// Conc_StdDevSamples_value Y values of real-time series 1.
        /// </summary>
        private void GetRISeries(object args)
        {
            if (_VM == null || _VM.RISensorAverage == null || args == null || teeChart == null || teeChart.Series == null)
                return;
            Series riSeries = teeChart.Series[1];
            int seriesCount = riSeries.Count;
            int requestedCount = _VM.RISensorAverage.Conc_StdDevSamples_value;
            if (seriesCount >= requestedCount)
            {
                // Example: with 100 points and 20 requested, offset is 80, so indices 80–99 go
                // into rawValues[0..19]. With fewer points than requested, or an empty array, the
                // array is left untouched.
                int offset = seriesCount - requestedCount;
                double[] rawValues = (double[])args;
                if (rawValues.Length > 0)
                    Array.Copy(riSeries.YValues.Value, offset, rawValues, 0, requestedCount);
            }
        }

        /// <summary>
        /// Same move as ProfileShowHideCursor but leaves the cursor's Active state unchanged.
        /// </summary>
        private void OnProfilingBringCursorToView(object sender, RoutedEventArgs e)
        {
            Logging.Info("OnProfilingBringCursorToView()");
            profileCursor.XValue = ProfilingTeeChart.Series[0].XScreenToValue(mouseXValue);
            ProfilingTeeChart.Invalidate();
        }

        /// <summary>
        /// Only repaints; AfterDraw reads the marker flags from the view model and draws or removes
        /// the markers.
        /// </summary>
        private void ProfileShowHideMarkersA(object args)
        {
            ProfilingTeeChart.Invalidate();
        }

        private void ProfileShowHideMarkersB(object args)
        {
            ProfilingTeeChart.Invalidate();
        }

        #region Helpers
        /// <summary>
        /// Linear interpolation: the loop finds the first point in [firstindex, lastindex] whose X
        /// exceeds xvalue, then uses the segment ending at that point. Example: points (0,10) and
        /// (2,20) with xvalue 1 give index 1, xdelta 2, ydelta 10, and a result of 10·1/2 + 10 =
        /// 15.
        /// </summary>
        private double InterpolateLineSeries(FastLine series, int firstindex, int lastindex, double xvalue)
        {
            int index;
            for (index = firstindex; index <= lastindex; index++)
            {
                if (index == -1 || series.XValues.Value[index] > xvalue)
                    break;
            }
            // The clamp keeps index in [1, Count−1] so index−1 is always valid. A first index of
            // −1 gives 1, and an xvalue beyond the range extends the last segment.
            if (index < 1)
                index = 1;
            else if (index >= series.Count)
                index = series.Count - 1;
            double xdelta = series.XValues[index] - series.XValues[index - 1],
                ydelta = series.YValues[index] - series.YValues[index - 1];
            // Two points with the same X give 0 instead of dividing by zero.
            if (xdelta != 0)
                return ((ydelta * (xvalue - series.XValues[index - 1])) / xdelta) + series.YValues[index - 1];
            return 0;
        }

        /// <summary>
        /// Limits the search to the points currently visible on the chart.
        /// </summary>
        private double InterpolateLineSeries(FastLine series, double xvalue)
        {
            return InterpolateLineSeries(series, series.FirstVisibleIndex, series.LastVisibleIndex, xvalue);
        }
        #endregion

        private void ProfilingTeeChart_AfterDraw(object sender, Graphics3D g)
        {
            g.Brush.Visible = true;
            g.Brush.Solid = true;
            g.Font.Size = 8;
            int seriesPerProfile = 4;
            if (_VM.ProfilingShowCursor)
            {
                double cursorValue = cursorXValue;
                // Both headers show the cursor time to two decimals in the app's culture; each
                // value read below is appended after them.
                string labelA = " Profile A" + string.Format(" ({0}): ", cursorValue.ToString("0.00", GALRAVIO.Helpers.Utility.CurrentCultureInfo)),
                    labelB = " Profile B" + string.Format(" ({0}): ", cursorValue.ToString("0.00", GALRAVIO.Helpers.Utility.CurrentCultureInfo));
                // A header is drawn only when its profile is shown and its first series has at
                // least two points to interpolate between.
                if (_VM.ProfileShownA && ProfilingTeeChart.Series[0].Count > 1)
                {
                    g.Font.Color = Colors.White;
                    g.RotateLabel(ProfilingTeeChart.Chart.ChartRect.Left, ProfilingTeeChart.Chart.ChartRect.Top + 5, labelA, 0);
                }
                if (_VM.ProfileShownB && ProfilingTeeChart.Series[seriesPerProfile].Count > 1)
                {
                    g.Font.Color = Colors.White;
                    // B's line sits one text height below A's line.
                    g.RotateLabel(ProfilingTeeChart.Chart.ChartRect.Left, ProfilingTeeChart.Chart.ChartRect.Top + g.MeasureString(g.Font, labelB).Height + 5, labelB, 0);
                }
                double ytemp = 0;
                // The loop stops two short of the series count, so the last two series get no dot
                // or readout.
                for (int i = 0; i < ProfilingTeeChart.Series.Count - 2; i++)
                {
                    if (ProfilingTeeChart.Series[i].XValues.Count > 1 && ProfilingTeeChart.Series[i].Visible)
                    {
                        // Converts the interpolated value at the cursor time into a pixel Y on
                        // that series' own vertical axis.
                        double y = ProfilingTeeChart.Series[i].GetVertAxis.CalcYPosValue(InterpolateLineSeries(ProfilingTeeChart.Series[i] as FastLine, cursorXValue));
                        g.Brush.Color = ProfilingTeeChart.Series[i].Color;
                        // The dot is drawn only when the cursor pixel is at or right of the
                        // chart's left edge and Y lies within the chart's top and bottom.
                        if (ProfilingTeeChart.Chart.Axes.Bottom.CalcXPosValue(cursorXValue) >= ProfilingTeeChart.Chart.ChartRect.Left && y >= ProfilingTeeChart.Chart.ChartRect.Top && y <= ProfilingTeeChart.Chart.ChartRect.Bottom)
                            g.Ellipse(new Rect(ProfilingTeeChart.Chart.Axes.Bottom.CalcXPosValue(cursorXValue) - 4, y - 4, 8, 8));
                        // The third series of each block (indices 2 and 6) is shown with five
                        // decimals; the others use two.
                        string displayPrecision = i % seriesPerProfile == 2 ? "0.00000" : "0.00";
                        if (i >= 0 && i < seriesPerProfile && ProfilingTeeChart.Series[i].Visible)
                        {
                            g.Font.Color = ProfilingTeeChart.Series[i].Color;
                            ytemp = InterpolateLineSeries(ProfilingTeeChart.Series[i] as FastLine, cursorXValue);
                            // Each value is placed at the measured width of the label built so
                            // far, and appending it to labelA moves the next value to the right.
                            g.RotateLabel(ProfilingTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelA).Width, ProfilingTeeChart.Chart.ChartRect.Top + 5, ytemp.ToString(displayPrecision), 0);
                            labelA += ytemp.ToString(displayPrecision);
                            if (i < seriesPerProfile)
                            {
                                g.Font.Color = Colors.White;
                                g.RotateLabel(ProfilingTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelA).Width, ProfilingTeeChart.Chart.ChartRect.Top + 5, ", ", 0);
                                labelA += ", ";
                            }
                        }
                        else if (i >= seriesPerProfile && i <= seriesPerProfile * 2 && ProfilingTeeChart.Series[i].Visible)
                        {
                            g.Font.Color = ProfilingTeeChart.Series[i].Color;
                            ytemp = InterpolateLineSeries(ProfilingTeeChart.Series[i] as FastLine, cursorXValue);
                            g.RotateLabel(ProfilingTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelB).Width, ProfilingTeeChart.Chart.ChartRect.Top + g.MeasureString(g.Font, labelB).Height + 5, ytemp.ToString(displayPrecision), 0);
                            labelB += ytemp.ToString(displayPrecision);
                            if (i < seriesPerProfile * 2)
                            {
                                g.Font.Color = Colors.White;
                                g.RotateLabel(ProfilingTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelB).Width, ProfilingTeeChart.Chart.ChartRect.Top + g.MeasureString(g.Font, labelB).Height + 5, ", ", 0);
                                labelB += ", ";
                            }
                        }
                    }
                }
            }

            // Removes every marker polygon before redrawing, so markers of hidden profiles or
            // off-screen positions do not remain.
            g.Font.Color = Colors.Black;
            foreach (Polygon P in Markers)
                if (ProfilingTeeChart.Children.Contains(P))
                    ProfilingTeeChart.Children.Remove(P);
            foreach (PropertyInfo p in MarkerProperties)
            {
                // Finds the marker for this property by a case-insensitive match of key to
                // property name; First throws if there is no match.
                ProfileDrawMarker(g, "A", p, (from m in MarkersA where m.Key.ToLowerInvariant() == p.Name.ToLowerInvariant() select m).First().Value);
                ProfileDrawMarker(g, "B", p, (from m in MarkersB where m.Key.ToLowerInvariant() == p.Name.ToLowerInvariant() select m).First().Value);
            }
        }
        /// <summary>
        /// Places one profile's marker for one header property. The property holds a sample count,
        /// which is turned into seconds and measured from the bottom axis minimum. The marker is a
        /// small right triangle above the chart top whose flag points 10 px left or right.
        /// </summary>
        private void ProfileDrawMarker(Graphics3D g, string whichProfile, PropertyInfo whichProperty, Polygon whichMarker)
        {
            HeaderInfo header; bool showmarker; bool showprofile; int offset = 0;
            double x, y; double selfdisplacement = 0, otherdisplacement; double adjust = 10; double adjustleft = adjust, adjustright = -1 * adjust;
            bool showmarkerother; bool showprofileother; int offsetother = 0;

            double valueA = Convert.ToDouble(whichProperty.GetValue(_VM.ProfileA, null));
            double valueB = Convert.ToDouble(whichProperty.GetValue(_VM.ProfileB, null));
            switch (whichProfile)
            {
                case "A":
                    header = _VM.ProfileA; showmarker = _VM.ProfilingShowMarkersA; showprofile = _VM.ProfileShownA; offset = 0;
                    showmarkerother = _VM.ProfilingShowMarkersB; showprofileother = _VM.ProfileShownB; offsetother = 4;
                    // By default A's flag points left and B's points right, so the two can be told
                    // apart when close together.
                    adjustleft = -1 * adjust; adjustright = adjust;
                    break;
                case "B":
                    header = _VM.ProfileB; showmarker = _VM.ProfilingShowMarkersB; showprofile = _VM.ProfileShownB; offset = 4;
                    showmarkerother = _VM.ProfilingShowMarkersA; showprofileother = _VM.ProfileShownA; offsetother = 0;
                    adjustleft = adjust; adjustright = -1 * adjust;
                    break;
                default:
                    return;
            }
            selfdisplacement = Convert.ToDouble(whichProperty.GetValue(header, null));
            // Example: 250 samples at a 20 ms interval gives 250 × 0.02 = 5 seconds.
            selfdisplacement *= (header.SampleInterval_ms / 1000d);
            // valueA and valueB are both scaled by this profile's own sample interval.
            valueA *= (header.SampleInterval_ms / 1000d); valueB *= (header.SampleInterval_ms / 1000d); // convert sample numbers to seconds
            // The marker is built only when its X pixel lies between the chart's left and right
            // edges; otherwise it is taken off the chart.
            if (ProfilingTeeChart.Chart.Axes.Bottom.CalcXPosValue(ProfilingTeeChart.Axes.Bottom.MinXValue + selfdisplacement) >= ProfilingTeeChart.Chart.ChartRect.Left && ProfilingTeeChart.Chart.Axes.Bottom.CalcXPosValue(ProfilingTeeChart.Axes.Bottom.MinXValue + selfdisplacement) <= ProfilingTeeChart.Chart.ChartRect.Right)
            {
                if (showmarker && showprofile && ProfilingTeeChart.Series[offset].Count > 1)
                {
                    double markerx = ProfilingTeeChart.Chart.Axes.Bottom.CalcPosValue(ProfilingTeeChart.Axes.Bottom.MinXValue + selfdisplacement), markery = ProfilingTeeChart.Chart.ChartRect.Y - 15;

                    // Removed first so the Add further down does not find it already among the
                    // children.
                    if (ProfilingTeeChart.Children.Contains(whichMarker)) ProfilingTeeChart.Children.Remove(whichMarker);
                    double adjusthorizontal = adjustleft;
                    // When the other profile's marker is also on show and B's position is left of
                    // A's, the flag turns the other way so the pair points apart.
                    if (showmarkerother && showprofileother && ProfilingTeeChart.Series[offsetother].Count > 1)
                    {
                        otherdisplacement = valueB;
                        if (ProfilingTeeChart.Chart.Axes.Bottom.CalcPosValue(ProfilingTeeChart.Axes.Bottom.MinXValue + otherdisplacement) < ProfilingTeeChart.Chart.Axes.Bottom.CalcPosValue(ProfilingTeeChart.Axes.Bottom.MinXValue + valueA))
                            adjusthorizontal = adjustright;
                    }
                    // Stem from the chart top (markery + 15) up to markery + 5, plus a third point
                    // offset sideways by adjusthorizontal to form the flag.
                    whichMarker.Points = new PointCollection(new Point[] {
                     new Point(markerx, markery + 15),
                     new Point(markerx + adjusthorizontal, markery + 5),
                     new Point(markerx, markery+ 5)});

                    // Checks against every other marker that has points and belongs to a profile
                    // now shown; overlap wider than one pixel triggers a push apart.
                    foreach (Polygon P in Markers)
                        if (P.Points.Count > 0 && P != whichMarker)
                            if ((MarkersA.Values.Contains(P) && _VM.ProfileShownA) || (MarkersB.Values.Contains(P) && _VM.ProfileShownB))
                            {
                                Rect r = BoundingRect(whichMarker.Points);
                                r.Intersect(BoundingRect(P.Points));
                                if (r.Width > 1)
                                {
                                    // When this flag points left, whichever of the two markers has
                                    // its stem further right gets its flag turned right.
                                    if (whichMarker.Points[1].X < whichMarker.Points[2].X) // markerA left of center
                                    {
                                        if (whichMarker.Points[1].X < whichMarker.Points[2].X) // markerA left of center and left of markerG, displace A right
                                        {
                                            if (whichMarker.Points[2].X > P.Points[2].X)
                                                whichMarker.Points[1] = new Point(whichMarker.Points[2].X + adjust, whichMarker.Points[1].Y);
                                            else
                                                P.Points[1] = new Point(P.Points[2].X + adjust, P.Points[1].Y); // vice versa
                                            continue;
                                        }
                                    }
                                    // When this flag points right, whichever of the two markers
                                    // has its stem further left gets its flag turned left.
                                    if (whichMarker.Points[1].X > whichMarker.Points[2].X) // markerA right of center
                                    {
                                        if (whichMarker.Points[1].X > whichMarker.Points[2].X) // markerA right of center and right of markerG, displace A left
                                        {
                                            if (whichMarker.Points[2].X < P.Points[2].X)
                                                whichMarker.Points[1] = new Point(whichMarker.Points[2].X - adjust, whichMarker.Points[1].Y);
                                            else
                                                P.Points[1] = new Point(P.Points[2].X - adjust, P.Points[1].Y); // vice versa
                                            continue;
                                        }
                                    }

                                    // Reached only when this marker's flag X equals its stem X.
                                    if (whichMarker.Points[1].X < P.Points[1].X) // both markers left of center, displace A left, G right
                                    {
                                        whichMarker.Points[1] = new Point(whichMarker.Points[1].X + adjust, whichMarker.Points[1].Y);
                                        P.Points[1] = new Point(P.Points[2].X - adjust, P.Points[1].Y);
                                    }
                                    else // both markers right of center, displace A right, G left
                                    {
                                        whichMarker.Points[1] = new Point(whichMarker.Points[1].X - adjust, whichMarker.Points[1].Y);
                                        P.Points[1] = new Point(P.Points[2].X + adjust, P.Points[1].Y);
                                    }
                                }
                            }

                    // Re-added after the overlap pass so the polygon shows its adjusted points.
                    ProfilingTeeChart.Children.Add(whichMarker);

                    // A dotted white vertical line marks the position across the whole height of
                    // the chart.
                    g.Pen.Style = DashStyles.Dot; g.Pen.Color = Colors.White; g.Pen.Width = 2;
                    g.Line(markerx, ProfilingTeeChart.Chart.ChartRect.Bottom, markerx, ProfilingTeeChart.Chart.ChartRect.Top);
                }
            }
            else
            {
                if (ProfilingTeeChart.Children.Contains(whichMarker))
                    ProfilingTeeChart.Children.Remove(whichMarker);
            }
        }

        /// <summary>
        /// Smallest axis-aligned rectangle around the points. Min and Max throw on an empty
        /// collection, so callers pass only markers that have points.
        /// </summary>
        Rect BoundingRect(PointCollection points)
        {
            var x = points.Min(p => p.X);
            var y = points.Min(p => p.Y);
            var x2 = points.Max(p => p.X);
            var y2 = points.Max(p => p.Y);
            return new Rect(new Point(x, y), new Size(x2 - x, y2 - y));
        }

    }
}

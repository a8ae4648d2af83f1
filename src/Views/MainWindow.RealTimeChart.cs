/*
 * Sets up and drives the real-time trace chart in the main window. InitializeChart styles the
 * axes, adds a custom temperature axis, builds up to four FastLine series from the view model's
 * trace tables and starts a threading timer. Mouse handlers let the user drag in the margin beside
 * an axis, through a lazily created AxisZoom, while the built-in rectangle zoom works inside the
 * plot. The Zoomed and UndoneZoom handlers recompute axis increments and ranges. UndoneZoom
 * restores the right axis from values saved by TeeChart_SetConcentrationAxis and the bottom axis
 * from the current system status.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Steema.TeeChart.WPF;
using Steema.TeeChart.WPF.Styles;
using Steema.TeeChart.WPF.Drawing;
using GALRAVIO.Log;
using GALRAVIO.Helpers;
using GALRAVIO.ViewModels;
using System.Threading;
using System.Windows.Controls;


namespace GALRAVIO.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Supplies the system status, refresh mode and point counts that the handlers below read.
        /// They dereference it without a null check, so it must be set before they run.
        /// </summary>
        private PumpInformationViewModel _VM = null;


        #region real time traces

        /// <summary>
        /// Configures the chart once and creates the series. It ends by starting a
        /// System.Threading.Timer with due time 0, so the first tick runs at once on a pool thread
        /// and repeats every DEFAULT_RTGRAPH_TICK_RATE_MS. It reads DataContext as
        /// PumpInformationViewModel, so the data context must already be set.
        /// </summary>
        void InitializeChart()
        {
            teeChart.Aspect.View3D = false;
            teeChart.Header.Visible = false;


            teeChart.Aspect.View3D = false;
            teeChart.Aspect.ZOffset = 0;
            teeChart.Zoom.Allow = true;
            teeChart.Panning.Allow = ScrollModes.None;
            // With AutoRepaint off, changes do not redraw the chart on their own. The handlers
            // below call Invalidate after changing axes or drag state.
            teeChart.AutoRepaint = false;

            //rt
            teeChart.Zoom.Direction = ZoomDirections.Both;

            // Pixel margins: the 50-pixel right margin leaves room beside the plot for the right
            // and temperature axes.
            teeChart.Panel.MarginUnits = PanelMarginUnits.Pixels;
            teeChart.Panel.MarginTop = 10;
            teeChart.Panel.MarginBottom = 0;
            teeChart.Panel.MarginLeft = 0;
            teeChart.Panel.MarginRight = 50;

            teeChart.Panel.Gradient.Visible = false;
            teeChart.Background = Brushes.Black; 
            teeChart.Panel.Bevel.Outer = BevelStyles.None;
            teeChart.Panel.Bevel.Inner = BevelStyles.None;
            teeChart.Panel.Transparent = false;
            teeChart.Panel.Brush.Color = Colors.Transparent;

            #region Left Right Axes

            //left
            teeChart.Axes.Left.Labels.Separation = 100;
            // Fixed range of 1.3 to 1.4, shown with six decimals. It stays until a zoom changes
            // it.
            teeChart.Axes.Left.Automatic = false;
            teeChart.Axes.Left.Minimum = 1.3f;
            teeChart.Axes.Left.Maximum = 1.4f;
            teeChart.Axes.Left.Title.Caption = "Refractive Index (nD)";
            teeChart.Axes.Left.Ticks.Visible = true;
            teeChart.Axes.Left.Grid.Visible = true;
            teeChart.Axes.Left.MinorGrid.Visible = false;
            teeChart.Axes.Left.Labels.ValueFormat = "0.000000";

            //right
            teeChart.Axes.Right.Title.Caption = "Right";
            teeChart.Axes.Right.Title.Lines = new string[] { "Concentration" };
            teeChart.Axes.Right.Ticks.Visible = true;
            // Starts at -10000 to 10000. TeeChart_SetConcentrationAxis later replaces this range
            // and saves it for restoring after an undone zoom.
            teeChart.Axes.Right.Automatic = false;
            teeChart.Axes.Right.Minimum = -10000f;
            teeChart.Axes.Right.Maximum = 10000f;
            teeChart.Axes.Right.MinorTickCount = 0;
            teeChart.Axes.Right.Ticks.Visible = true;
            teeChart.Axes.Right.Grid.Visible = false;
            teeChart.Axes.Right.MinorGrid.Visible = false;
            //rt
            teeChart.Axes.Right.Labels.CustomSize = 40;
            //ui
           teeChart.Axes.Right.PositionUnits = PositionUnits.Pixels;
            #endregion

            // temp axis
            Axis temperatureAxis = new Axis(false, true, teeChart.Chart);
            // The custom axis is added before it is configured. Later code reaches it as
            // Axes.Custom[0], so it must stay the first custom axis.
            teeChart.Axes.Custom.Add(temperatureAxis);
            temperatureAxis.Title.Caption = "Custom";
            temperatureAxis.StartPosition = 0;
            temperatureAxis.EndPosition = 100;
            temperatureAxis.Title.Text = "Sensor Fluid Temp (DegC)";

            temperatureAxis.Title.Angle = 270;
            // The range -30 to 60 is written again in TeeChart_UndoneZoom; keep both in step.
            temperatureAxis.Maximum = 60f;
            temperatureAxis.Minimum = -30f;
            temperatureAxis.Automatic = false;
            // Axis offset in pixels, since PositionUnits is set to Pixels below.
            temperatureAxis.RelativePosition = -70;
            temperatureAxis.Ticks.Visible = false;
            temperatureAxis.Labels.CustomSize = 28;
            //ui
            temperatureAxis.PositionUnits = PositionUnits.Pixels;
            temperatureAxis.Grid.Visible = false;

            //bottom
            teeChart.Axes.Bottom.Automatic = false;
            // Bottom axis counts samples from 0. UpdateRTGraphFromSystemStatus overwrites the
            // maximum once a valid system status exists.
            teeChart.Axes.Bottom.Minimum = 0f;
            teeChart.Axes.Bottom.Maximum = GRAPH_X_AXIS_SIZE;
            teeChart.Axes.Bottom.Labels.Font.Color = Colors.Black;
            teeChart.Axes.Bottom.Labels.Visible = true;

            teeChart.Axes.Bottom.Grid.Visible = false;
            teeChart.Axes.Bottom.Grid.DrawEvery = 10;
            teeChart.Axes.Bottom.Grid.Color = Color.FromArgb(100, 0, 0, 0);

            teeChart.Axes.Bottom.MinorGrid.Visible = false;
            teeChart.Axes.Bottom.MinorTicks.Visible = true;
            teeChart.Axes.Bottom.MinorTickCount = 5;
            teeChart.Axes.Bottom.MinorTicks.Length = 3;
            teeChart.Axes.Bottom.Ticks.Length = 5;
            teeChart.Axes.Bottom.Increment = 50;

            //legend
            teeChart.Legend.Alignment = LegendAlignments.Right;
            teeChart.Legend.HorizMargin = 0;
            teeChart.Legend.VertMargin = 0;
            teeChart.Legend.CustomPosition = true;

            teeChart.Legend.ColumnWidthAuto = true;

            //ui
            teeChart.Legend.Top = teeChart.Chart.ChartBounds.TopLeft.Y + 12;
            // Parks the legend off-screen. teeChart_GetLegendPos moves it on each layout.
            teeChart.Legend.Left = -10000;

            teeChart.Legend.Shadow.Visible = false;
            teeChart.Legend.Color = Colors.Transparent;
            //rt
            teeChart.Legend.Pen.Color = Colors.Transparent;
            teeChart.Legend.Font.Size = 8;
            teeChart.Legend.Symbol.WidthUnits = LegendSymbolSize.Pixels;
            teeChart.Legend.Symbol.Position = LegendSymbolPosition.Right;
            teeChart.Legend.Symbol.Squared = true;
            teeChart.Legend.Symbol.Width = 5;
            teeChart.Legend.TextSymbolGap = 0;
            teeChart.Legend.LegendStyle = LegendStyles.Series;
            teeChart.Legend.FontSeriesColor = true;
            teeChart.Legend.CheckBoxes = false;
            // The legend is fully styled but hidden.
            teeChart.Legend.Visible = false;
           

            //walls
            if (GALRAVIO.Properties.Settings.Default.WhiteTeeChart == true)
            {
                // The WhiteTeeChart setting chooses a white or near-black back wall. The same
                // setting chooses the palette offset below.
                teeChart.Walls.Back.Brush.Visible = true;
                teeChart.Walls.Back.Brush.Color = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
                teeChart.Walls.Back.Brush.Gradient.Visible = false;
            }
            else
            {
                teeChart.Walls.Back.Brush.Visible = true;
                teeChart.Walls.Back.Brush.Color = Color.FromArgb(0xFF, 25, 25, 25);
                teeChart.Walls.Back.Brush.Gradient.Visible = false;
            }
            teeChart.Walls.Back.Transparent = false;
            teeChart.Walls.Bottom.Pen.Visible = false;
            teeChart.Walls.Bottom.Size = 5;
            teeChart.Walls.Left.Pen.Visible = false;
            teeChart.Walls.Left.Size = 5;

            // Hooks the zoom, label, legend, mouse and after-draw handlers. TeeChart_AfterDraw
            // draws the axis-drag indicators on each repaint.
            teeChart.GetLegendPos += teeChart_GetLegendPos;
            teeChart.GetAxisLabel += TeeChart_GetAxisLabel;
            teeChart.Zoomed += TeeChart_Zoomed;
            teeChart.UndoneZoom += TeeChart_UndoneZoom;
            teeChart.MouseDown += TeeChart_MouseDown;
            teeChart.MouseMove += TeeChart_MouseMove;
            teeChart.MouseUp += TeeChart_MouseUp;

            teeChart.AfterDraw += TeeChart_AfterDraw;

            // begin add realtime traces


            Color[] colors = new Color[] {
                Colors.RoyalBlue,
                Colors.Orange,       //Concentration 34000
                Colors.Orange,       //Concentration 36
                Colors.Lavender,
                Colors.Plum,
                Colors.LightBlue,
                Colors.Yellow,
                Colors.DarkBlue,
                Colors.DarkOrange,
                Colors.White,
                Colors.Green,
                Colors.White,
                Colors.White,
                Colors.White
        };

            // An offset of 7 moves the light-chart series into the second half of the palette.
            // With four series, offset 0 uses RoyalBlue, Orange, Orange and Lavender; offset 7
            // uses DarkBlue, DarkOrange, White and Green.
            int offset = 0;
            if (GALRAVIO.Properties.Settings.Default.WhiteTeeChart == true)
            {
                offset = 7;
            }

            // Four series slots. Each entry is also reached by index through teeChart.Series in
            // TeeChart_MouseDown.
            fastLine = new FastLine[4];
            int traceSkipped = 0;

            // traceIndex walks the RealTimeTraces list (at most 6 entries) and traceIndex -
            // traceSkipped is the series slot. The loop stops when four slots are filled or six
            // list entries have been read.
            for (int traceIndex = 0; traceIndex - traceSkipped < fastLine.Length && traceIndex < 6; ++traceIndex)
            {
                // Finds the trace whose profile number equals traceIndex. If none matches,
                // FirstOrDefault yields an empty pair, whose Key is the default Traces value.
                PumpInformationViewModel.Traces trace = PumpInformationViewModel.TracesProfileNumDict.FirstOrDefault(t => t.Value == traceIndex).Key;
                string traceName = ((PumpInformationViewModel)DataContext).RealTimeTraces[traceIndex].TraceName;
                // A four-byte pair takes two list entries but one series. The name loses " Low
                // Byte" and the next entry is skipped. Example: if index 1 is a pair, traceSkipped
                // becomes 1 and traceIndex 2, so slot 1 is filled, and the next pass reads index 3
                // into slot 2. Trace key and name come from the first entry of the pair.
                if (PumpInformationViewModel.TracesFourBytePairsDict.ContainsKey(traceIndex))
                {
                    traceName = traceName.Replace(" Low Byte", "");
                    ++traceSkipped;
                    ++traceIndex; //skip next item in list of real time traces
                }
                // The slot index is unchanged by the skip, because traceIndex and traceSkipped
                // both grew by one.
                fastLine[traceIndex - traceSkipped] = new FastLine(teeChart.Chart);
                fastLine[traceIndex - traceSkipped].Title = traceName;
                fastLine[traceIndex - traceSkipped].Color = colors[traceIndex - traceSkipped + offset];
                fastLine[traceIndex - traceSkipped].XValues.Order = Steema.TeeChart.WPF.Styles.ValueListOrder.Ascending;
                fastLine[traceIndex - traceSkipped].LinePen.Width = 2;
                fastLine[traceIndex - traceSkipped].AutoRepaint = false;
                fastLine[traceIndex - traceSkipped].TreatNaNAsNull = true;
                fastLine[traceIndex - traceSkipped].TreatNulls = Steema.TeeChart.WPF.Styles.TreatNullsStyle.DoNotPaint;
                // Fluid temperature goes to the custom axis. Other traces go to the right axis
                // when the table says "right" (any case) and to the left axis otherwise. A trace
                // missing from the table keeps the series' default axis.
                if (PumpInformationViewModel.TracesAxisDict.ContainsKey(trace))
                {
                    if (trace == PumpInformationViewModel.Traces.ST_TRACE_FLUID_TEMP)
                    {
                        fastLine[traceIndex - traceSkipped].CustomVertAxis = temperatureAxis;
                    }
                    else if (PumpInformationViewModel.TracesAxisDict[trace].ToLowerInvariant() == "right")
                    {
                        fastLine[traceIndex - traceSkipped].VertAxis = Steema.TeeChart.WPF.Styles.VerticalAxis.Right;
                    }
                    else
                    {
                        fastLine[traceIndex - traceSkipped].VertAxis = Steema.TeeChart.WPF.Styles.VerticalAxis.Left;
                    }
                }

                // Traces missing from the visibility table are hidden and kept out of the legend.
                if (PumpInformationViewModel.TracesVisibleDict.ContainsKey(trace))
                {
                    fastLine[traceIndex - traceSkipped].Visible = PumpInformationViewModel.TracesVisibleDict[trace];
                    fastLine[traceIndex - traceSkipped].ShowInLegend = PumpInformationViewModel.TracesVisibleDict[trace];
                }
                else
                {
                    fastLine[traceIndex - traceSkipped].Visible = false;
                    fastLine[traceIndex - traceSkipped].ShowInLegend = false;
                }
                // Gives each series a single starting point of value 0 before it joins the chart.
                fastLine[traceIndex - traceSkipped].Add(0);
                teeChart.Series.Add(fastLine[traceIndex - traceSkipped]);
            }

            // end add realtime traces
            mTestTimer = new Timer(mTestTimer_Tick, null, 0, DEFAULT_RTGRAPH_TICK_RATE_MS);
        }

        /// <summary>
        /// True only while an axis drag started in the margin is active. TeeChart_MouseMove can
        /// cancel it.
        /// </summary>
        bool m_bMouseDown = false;
        /// <summary>
        /// Zoom helpers are created on first use and reused. TeeChart_UndoneZoom resets them and
        /// sets them back to null.
        /// </summary>
        AxisZoom LeftAxis = null;
        AxisZoom RightAxis = null;
        AxisZoom CustomAxis = null;

        /// <summary>
        /// The helper for the drag in progress, or null. Move, EndDrag and DrawDragIndicators are
        /// routed to it.
        /// </summary>
        AxisZoom Zoom_CurrentAxis = null;

        /// <summary>
        /// Ends an axis drag by passing the release point to EndDrag, then clears the drag state on
        /// every release, even without a drag.
        /// </summary>
        private void TeeChart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (m_bMouseDown)
            {
                IInputElement chart = (IInputElement)sender;
                Point p = e.GetPosition(chart);
                if (Logging.IfLogging())
                    Logging.Info(string.Format("TeeChart_MouseUp() X={0} Y={1}", p.X, p.Y));

                if (Zoom_CurrentAxis != null)
                    Zoom_CurrentAxis.EndDrag(p);
            }
            // Repaints on every release so the drag indicators drawn in AfterDraw no longer appear
            // once the drag state is cleared.
            teeChart.Invalidate(); // needed to get rid of the xor effect - even without mouse down tho
            Zoom_CurrentAxis = null;

            m_bMouseDown = false;
        }

        /// <summary>
        /// Tracks the pointer and, during an axis drag, forwards it to the active zoom helper.
        /// </summary>
        private void TeeChart_MouseMove(object sender, MouseEventArgs e)
        {
            IInputElement chart = (IInputElement)sender;
            // Stored on every move, drag or not, because TeeChart_ToolTipOpening picks its text
            // from this position.
            mCurrentMousePosition = e.GetPosition(chart);

            if (m_bMouseDown)
            {
                if (Logging.IfLogging())
                    Logging.Info(string.Format("TeeChart_MouseMove() X={0} Y={1}", mCurrentMousePosition.X, mCurrentMousePosition.Y));

                if (Zoom_CurrentAxis != null)
                {
                    // A false result from Move cancels the drag: the helper is reset and released,
                    // and no EndDrag follows on mouse up.
                    if (!Zoom_CurrentAxis.Move(mCurrentMousePosition))
                    {
                        m_bMouseDown = false;
                        Zoom_CurrentAxis.Reset();
                        Zoom_CurrentAxis = null;
                    }
                    teeChart.Invalidate();
                }
            }
        }

        /// <summary>
        /// Starts an axis drag when the left button goes down in the margin beside an axis. Presses
        /// inside the plot rectangle return early and leave zooming to the chart's own rectangle
        /// zoom.
        /// </summary>
        private void TeeChart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                IInputElement chart = (IInputElement)sender;
                Point p = e.GetPosition(chart);
                if (Logging.IfLogging())
                    Logging.Info(string.Format("TeeChart_MouseDown() X={0} Y={1}", p.X, p.Y));

                if (teeChart.Chart.ChartRect.Contains(p))
                {
                    if (Logging.IfLogging())
                        Logging.Info("TeeChart_MouseDown() p is in chart");
                    return;
                }

                // The temperature check comes before the right-axis check, so a press past the
                // temperature axis goes to it. The right-axis drag is then bounded between the
                // right and temperature axis positions.
                Axis rightAxis = teeChart.Axes.Right;
                Axis leftAxis = teeChart.Axes.Left;
                Axis temperatureAxis = teeChart.Axes.Custom[0];
                if (p.X < leftAxis.Position)
                {
                    if (Logging.IfLogging())
                        Logging.Info("TeeChart_MouseDown() RI axis");
                    m_bMouseDown = true;
                    if (LeftAxis == null)
                    {
                        // The drag indicator takes the colour of series 1. Series 0 is used for
                        // the right axis and series 3 for the temperature axis, so these indexes
                        // depend on the order of series added in InitializeChart.
                        Color colorOfAxis = teeChart.Series[1].Color;
                        LeftAxis = new AxisZoom(teeChart, AxisZoom.LEFT, colorOfAxis);
                    }
                    Zoom_CurrentAxis = LeftAxis;
                    LeftAxis.StartDrag(p, 0, leftAxis.Position);
                }
                else if (p.X > temperatureAxis.Position)
                {
                    if (Logging.IfLogging())
                        Logging.Info("TeeChart_MouseDown() temperature axis");
                    m_bMouseDown = true;
                    if (CustomAxis == null)
                    {
                        Color colorOfAxis = teeChart.Series[3].Color;
                        CustomAxis = new AxisZoom(teeChart, AxisZoom.CUSTOM, colorOfAxis);
                    }
                    Zoom_CurrentAxis = CustomAxis;
                    // The temperature drag region runs 40 pixels beyond the axis position.
                    CustomAxis.StartDrag(p, temperatureAxis.Position, temperatureAxis.Position + 40);
                }
                else if (p.X > rightAxis.Position)
                {
                    if (Logging.IfLogging())
                        Logging.Info("TeeChart_MouseDown() right axis");
                    m_bMouseDown = true;
                    if (RightAxis == null)
                    {
                        Color colorOfAxis = teeChart.Series[0].Color;
                        RightAxis = new AxisZoom(teeChart, AxisZoom.RIGHT, colorOfAxis);
                    }
                    Zoom_CurrentAxis = RightAxis;
                    RightAxis.StartDrag(p, rightAxis.Position, temperatureAxis.Position);
                }
            }
        }

        /// <summary>
        /// Rebuilds the bottom axis and the refresh timer from the system status. It does nothing
        /// unless the status exists and both the sample rate and graph length are positive. The
        /// argument is ignored, so TeeChart_UndoneZoom calls it with null.
        /// </summary>
        private void UpdateRTGraphFromSystemStatus(object arg)
        {
            if (_VM.SystemStatus != null && _VM.SystemStatus.RT_GraphSampleRate_ms > 0 && _VM.SystemStatus.RT_GraphLength_sec > 0)
            {
                // Example: 500 ms gives 0.5 s, and 5,000,000 in the ticks field (10,000,000
                // hundred-nanosecond ticks per second).
                rtGraphSampleRateSeconds = (double)_VM.SystemStatus.RT_GraphSampleRate_ms / 1000.0f;
                rtGraphSampleRateSecondsTicks = (long)(rtGraphSampleRateSeconds * 10000000);
                // Axis length in samples: a 60 s graph at 0.5 s per sample gives 120, so the
                // bottom axis spans 0 to 120 with an increment of 12.
                rtGraphXAxisLenth = (int)((double)_VM.SystemStatus.RT_GraphLength_sec / rtGraphSampleRateSeconds);

                teeChart.Axes.Bottom.Minimum = 0;
                teeChart.Axes.Bottom.Maximum = rtGraphXAxisLenth; //x-axis not sample units but time seconds

                teeChart.Axes.Bottom.Increment = teeChart.Axes.Bottom.Maximum / 10;

                //begin timer to cycle thru data points
                if (mTestTimer != null)
                {
                    // The old timer is disposed before the new one is made, so only one tick
                    // callback keeps running. The new timer fires at once and then once per sample
                    // period.
                    mTestTimer.Dispose();
                }
                mTestTimer = new Timer(mTestTimer_Tick, null, 0, (int)_VM.SystemStatus.RT_GraphSampleRate_ms);
                Logging.Info(string.Format( "X_AXIS_LEN: {0}   SAMPLE_RATE: {1}    NUM_POINTS: {2}    NUM_POINTS_DELAY: {3}", rtGraphXAxisLenth.ToString(),
                        _VM.SystemStatus.RT_GraphSampleRate_ms.ToString(), _VM.NUM_POINTS.ToString(), _VM.NUM_POINTS_DELAY.ToString()));
            }
        }

        /// <summary>
        /// Draws drag indicators only while an axis drag is active. It runs after each repaint that
        /// the mouse handlers request with Invalidate.
        /// </summary>
        private void TeeChart_AfterDraw(object sender, Steema.TeeChart.WPF.Drawing.Graphics3D canvas)
        {
            if (m_bMouseDown)
            {
                if (Zoom_CurrentAxis != null)
                {
                    Zoom_CurrentAxis.DrawDragIndicators(canvas);
                }
            }
        }

        /// <summary>
        /// Restores every axis after a zoom is undone. Zoom helpers are reset and dropped, the
        /// temperature axis returns to -30 to 60, and the bottom axis is rebuilt from the system
        /// status. The right axis gets back the range and increment last saved by
        /// TeeChart_SetConcentrationAxis.
        /// </summary>
        private void TeeChart_UndoneZoom(object sender, EventArgs e)
        {
            if (Logging.IfLogging())
                Logging.Info(string.Format("TeeChart_UndoneZoom()"));

            if (_VM.ManualRealtimeRefreshRate == true)
            {
                teeChart.Invalidate();
            }
            // Setting the helpers to null makes the next margin press create fresh ones.
            if (LeftAxis != null)
            {
                LeftAxis.Reset();
                LeftAxis = null;
            }
            if (RightAxis != null)
            {
                RightAxis.Reset();
                RightAxis = null;
            }
            if (CustomAxis != null)
            {
                CustomAxis.Reset();
                CustomAxis = null;
            }
            if (teeChart.Axes.Custom.Count != 0)
            {
                Axis tempAxis = teeChart.Axes.Custom[0];
                tempAxis.Maximum = 60;
                tempAxis.Minimum = -30;
            }
            // When no valid system status exists, this call changes nothing and the bottom axis
            // keeps its zoomed range.
            UpdateRTGraphFromSystemStatus(null);
            teeChart.Axes.Right.Increment = TeeChart_RightAxisIncrement;
            teeChart.Axes.Right.Minimum = TeeChart_RightAxisMinimum;
            teeChart.Axes.Right.Maximum = TeeChart_RightAxisMaximum;
        }

        /// <summary>
        /// TeeChart_Zoomed - Event fired after zoom
        /// 
        /// Updates the increments of the bottom and right axes and sets the
        /// temperature axis to the zoomed region.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TeeChart_Zoomed(object sender, EventArgs e)
        {
            Axis xAxis = teeChart.Axes.Bottom;

            double deltaX = 0;

            //update xaxis increment
            deltaX = Math.Abs((xAxis.Maximum - xAxis.Minimum));
            // About 50 steps across the zoomed range: a span of 0 to 500 gives an increment of 10.
            xAxis.Increment = deltaX / 50;

            if (Logging.IfLogging())
                Logging.Info(string.Format("TeeChart_Zoomed() bottom min={0} max={1} deltaX={2} Increment={3}",
                    xAxis.MaxXValue, xAxis.MinXValue, deltaX, xAxis.Increment));
            
            deltaX = 0;
            Axis yAxis = teeChart.Axes.Right;

            //update y axis increment
            deltaX = Math.Abs(yAxis.Maximum - yAxis.Minimum);
            // About 10 steps across the right axis: -100 to 900 gives 100.
            yAxis.Increment = deltaX / 10;

            if (Logging.IfLogging())
                Logging.Info(string.Format("TeeChart_Zoomed() right min={0} max={1} deltaX={2} Increment={3}",
                   yAxis.MaxXValue, yAxis.MinXValue, deltaX, yAxis.Increment));

             // fix temperature axis
             if (teeChart.Axes.Custom.Count != 0)
             {
                Axis tempAxis = teeChart.Axes.Custom[0];
                // Converts the zoom rectangle's pixel rows to temperature values. Screen y grows
                // downward, so the top row y0 gives the larger value, which becomes the maximum.
                double tempMax = tempAxis.CalcPosPoint(tempAxis.Chart.Zoom.y0);
                double tempMin = tempAxis.CalcPosPoint(tempAxis.Chart.Zoom.y1);

                // SetMinMax takes the minimum first.
                tempAxis.SetMinMax(tempMin, tempMax);

                if (_VM.ManualRealtimeRefreshRate)
                {
                    teeChart.Invalidate();
                }
             }
        }

        /// <summary>
        /// Picks the tooltip text from the last pointer position stored by TeeChart_MouseMove.
        /// Points left of the left axis or right of the right axis get the axis-drag hint.
        /// </summary>
        private void TeeChart_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (Logging.IfLogging())
                Logging.Info(string.Format("teeChart_ToolTipOpening() X={0} Y={1}", mCurrentMousePosition.X, mCurrentMousePosition.Y));

            // left or right axis
            if (mCurrentMousePosition.X < (teeChart.Axes.Left.Position) || (mCurrentMousePosition.X > teeChart.Axes.Right.Position))
            {
                if (Logging.IfLogging())
                    Logging.Info("TeeChart_ToolTipOpening() axis ");

                teeChart.ToolTip = "To zoom this axis, click\nand drag down and release.";
            }
            else
            {
                if (Logging.IfLogging())
                    Logging.Info("TeeChart_ToolTipOpening() chart ");

                teeChart.ToolTip = "To zoom the graph,\nselect the area to zoom by clicking\non the top left and dragging to\nthe bottom right and release.";
            }
        }

        /// <summary>
        /// Sets the right axis from a float[] holding minimum then maximum. Any failure, such as a
        /// wrong type, a null or a short array, is caught and logged, and the axis is left
        /// unchanged.
        /// </summary>
        void TeeChart_SetConcentrationAxis(object arg)
        {
            try
            {

                float[] value = (float[])arg;
                float minControl = value[0];
                float maxControl = value[1];
                float inc;

                float delta = maxControl - minControl;
                // Pads each end by 1% of the span. Example: 0 and 1000 give the range -10 to 1010
                // with an increment of 50, which is the unpadded span divided by 20. Equal values
                // give a zero span and a zero increment.
                float pad = (maxControl - minControl) * .01f;
                inc = delta;

                if (teeChart != null)
                {
                    teeChart.Axes.Right.Minimum = minControl - pad;
                    teeChart.Axes.Right.Maximum = maxControl + pad;
                    teeChart.Axes.Right.Increment = inc / 20.0;

                    // Saved so TeeChart_UndoneZoom can restore this range after a zoom is undone.
                    TeeChart_RightAxisMaximum = teeChart.Axes.Right.Maximum;
                    TeeChart_RightAxisMinimum = teeChart.Axes.Right.Minimum;
                    TeeChart_RightAxisIncrement = teeChart.Axes.Right.Increment;

                    teeChart.Invalidate();
                }
            }
            catch (Exception ex)
            {
                if (Logging.IfLogging())
                    Logging.Error("TeeChart_SetConcentrationAxis() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Undoes the chart zoom when the chart exists. The argument is ignored.
        /// </summary>
        void RealtimeChart_UndoZoom(object param)
        {
            if (teeChart == null) return;

            teeChart.Zoom.Undo();
        }

        /// <summary>
        /// Moves the legend to 215 pixels left of the plot's right edge each time the chart asks
        /// where to place it. This replaces the off-screen Left set in InitializeChart.
        /// </summary>
        private void teeChart_GetLegendPos(object sender, Steema.TeeChart.WPF.GetLegendPosEventArgs e)
        {
            teeChart.Legend.Left = teeChart.Chart.ChartRect.Right - 215;
        }
        #endregion
    }
}

/*
 * Runs the temperature-compensation timing and sets up and annotates the window's curves and TIR
 * charts. A timer callback counts run seconds. Every TempCompTimer_Interval seconds it passes the
 * uncalibrated and calibrated RI and the window temperature to Save_RI_and_Temperature_ForGraphs
 * on the UI dispatcher. A second callback redraws the graphs whenever the two point collections'
 * counts differ. In unit test mode the readings come from GetTestTCC_Next, and the graph callback
 * ends the test once the counts agree. InitializeCurvesChart and InitializeTIRChart build the
 * series, axes and a vertical cursor for each chart, and their AfterDraw handlers print each
 * visible series' value at the cursor x.
 */
using System;
using System.Windows;
using GALRAVIO.Log;
using GALRAVIO.Properties;
using GALRAVIO.ViewModels;
using GALRAVIO.Converters;


namespace GALRAVIO.Views
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow
  {
    #region TemperatureCompensation
    /// <summary>
    /// Read once from the application settings in TemperatureCompensation_Initialization and
    /// exposed read-only to other code.
    /// </summary>
    public int MaxTCCPoints { get; private set; }

    /// <summary>
    /// Resets the run state: two empty point collections, whose counts TempCompGraphTimer_Tick
    /// later compares to decide when to redraw, two-element fit-line arrays, and the TCCoeff radio
    /// button selected over the rezero one.
    /// </summary>
    public void TemperatureCompensation_Initialization()
    {
      TempComp_PlotPoints = new TCCPlotPoints();
      TempComp_PlotPoints_Working = new TCCPlotPoints();

      xFitLineValues = new double[2];
      yFitLineValues = new double[2];

      TCCoeff_RadioButton.IsChecked = true;
      TCCoeffRezero_RadioButton.IsChecked = false;

      MaxTCCPoints = Settings.Default.MaxTCCPoints;

      Logging.Info("TempConpensationView.TemperatureCompensation_Initialization() MaxTCCPoints=" + MaxTCCPoints.ToString());
    }

    /// <summary>
    /// Has the TimerCallback signature; all view-model and chart work is handed to the UI thread
    /// through Dispatcher.BeginInvoke. Each accepted call advances TCC_RunningSeconds by exactly
    /// one, so the counter follows wall-clock seconds since TempCompTimer_Start even when the
    /// callback fires more often than once a second.
    /// </summary>
    public void TempCompTimer_Tick(Object State)
    {
      // Whole elapsed run time in 100-ns ticks. For example, 3.4 s after the start with
      // TCC_RunningSeconds at 2, ticks below is 1.4, so one more second is counted.
      long diff = DateTime.Now.Ticks - TempCompTimer_Start.Ticks;
      TimeSpan runTime = new TimeSpan(diff);

      // Seconds past the last second already counted; TCC_RunningSeconds is only advanced inside
      // the dispatched delegate, so a callback that comes while that delegate is still queued
      // does nothing.
      double ticks = runTime.TotalSeconds - TCC_RunningSeconds;

      if (ticks < 1) { return; } //not enough time has elapsed yet
      // Set here and cleared at the end of the dispatched delegate, so no second delegate is
      // queued while one is still pending and seconds cannot pile up behind a busy UI thread.
      if (TempCompTimer_Tick_Inprocess) { return; }
      TempCompTimer_Tick_Inprocess = true;

      if (ticks > 10000)
      {
        //no more than 10000 seconds may have elapsed, restart the time base at the seconds counted
        TempCompTimer_Start = DateTime.Now.AddSeconds(-TCC_RunningSeconds);
        // With the start moved back by TCC_RunningSeconds, the next callback computes ticks near
        // zero, so the skipped seconds are dropped rather than counted one per call. The count is
        // forced to 10000, so after the increment below it is 10001 when the delegate checks it.
        TempCompTimer_TickCount = 10000;
      }

      // Seconds since the last sample. The delegate samples only when this reaches
      // TempCompTimer_Interval and then sets it to 0, so with an interval of 5 every fifth counted
      // second is a candidate for saving.
      TempCompTimer_TickCount++;

      SensorRIToBooleanConverter riconv = new SensorRIToBooleanConverter();
      // Evaluated on the timer thread before dispatching and captured by the delegate, so the
      // delegate uses the error state seen at this tick.
      bool inError = (bool)riconv.Convert(_VM.RISensorStatus.RefractiveIndex_Cal, null, null, null); //inError is true, if in error status... 

      // The delegate reads TempCompTimer_TickCount and TCC_RunningSeconds when it runs on the UI
      // thread, not when it was queued.
      this.Dispatcher.BeginInvoke((Action)delegate
      {
        // Shows the seconds counted before this one; the increment at the end of the delegate
        // makes the next call show one more.
        _VM.SetRunningTimeText(TCC_RunningSeconds);

        if (!_VM.UnitTestTCCMode)
        {
          if (TempCompTimer_TickCount >= TempCompTimer_Interval)
          {
            TempCompTimer_TickCount = 0; // reset

            // A point is saved only when the sensor is out of error, the run is on, the pump is
            // connected and a new sensor status is flagged. Otherwise this interval passes with no
            // point.
            if (!inError && _VM.TempComp_Running && _VM.PumpConnectInfo.Connected && _VM.TempComp_NewSensorStatus)
            {
              // Cleared so that this reading is saved once; the next save waits until the flag is
              // true again.
              _VM.TempComp_NewSensorStatus = false;

              float ri_uncal = _VM.RISensorStatus.RefractiveIndex_Uncal;
              float ri = _VM.RISensorStatus.RefractiveIndex_Cal;
              float temp = _VM.RISensorStatus.WindowTemp_Cal;

              Save_RI_and_Temperature_ForGraphs(ri_uncal, ri, temp, TCC_RunningSeconds);
            }

            // This check sits inside the interval test, so it runs only at interval boundaries.
            // The run stops at the first boundary where TCC_RunningSeconds is at or past Duration.
            if (TCC_RunningSeconds >= _VM.Duration)
            {
              GALRAVIO.Log.Logging.Info("TemperatureCompensation.Save_RI_and_Temperature_ForGraphs() Stop!");
              // Calls OnGenerateCoeff_StartStop_Click with null, the same call that ends a unit
              // test run.
              _VM.OnGenerateCoeff_StartStop_Click(null);
            }
          }
        }
        else if (_VM.TempComp_Running)
        {
          //UnitTest 
          float ri; float ri_uncal; float temp;
          // In unit test mode every dispatched second takes the next stored reading, ignoring the
          // interval, the error state and the pump connection. A false return means the readings
          // are used up.
          if (GetTestTCC_Next(out ri_uncal, out ri, out temp))
          {

            Save_RI_and_Temperature_ForGraphs(ri_uncal, ri, temp, TCC_RunningSeconds);
          }
          else
          {
            // Disposes mTempCompTimer and sets m_bKillTempCompGraphTimer, which
            // TempCompGraphTimer_Tick acts on only after the point counts match.
            mTempCompTimer.Dispose();
            m_bKillTempCompGraphTimer = true;
          }
        }

        // Advanced on every dispatched call, sampled or not; the elapsed-time test at the top of
        // the callback compares against this value.
        TCC_RunningSeconds = TCC_RunningSeconds + 1;
        // Cleared last, so the next callback can queue work only after this second has been
        // counted.
        TempCompTimer_Tick_Inprocess = false;
      }
      );
    }

    /// <summary>
    /// Whenever the two point collections' counts differ, queues Write_RI_and_Temperature_ToGraphs
    /// on the UI thread. TempCompGraphTimer_Tick_Inprocess keeps a second redraw from being queued
    /// while one is pending.
    /// </summary>
    private void TempCompGraphTimer_Tick(Object State)
    {
      if (TempComp_PlotPoints_Working.Count != TempComp_PlotPoints.Count)
      {
        if (!TempCompGraphTimer_Tick_Inprocess)
        {
          TempCompGraphTimer_Tick_Inprocess = true;

          this.Dispatcher.BeginInvoke((Action)delegate
          {
            Write_RI_and_Temperature_ToGraphs();
            TempCompGraphTimer_Tick_Inprocess = false;
          }
          );
        }
      }
      else if (m_bKillTempCompGraphTimer)
      {
        // Reached only when the counts are equal and the test readings are used up, so the
        // completion message appears after the last test point is drawn. The flag is cleared so
        // this block runs once.
        mTempCompTimer.Dispose();
        m_bKillTempCompGraphTimer = false;
        this.Dispatcher.BeginInvoke((Action)delegate
        {
          MessageBox.Show(this, "UnitTest complete!", "UnitTest", MessageBoxButton.OK, MessageBoxImage.Asterisk);
          // Ends the run the same way a Duration stop does, then leaves unit test mode.
          _VM.OnGenerateCoeff_StartStop_Click(null);
          _VM.UnitTestTCCMode = false;
        }
        );
      }
    }
    #endregion TemperatureCompensation

    /// <summary>
    /// Both charts take the same screen x, curvesmouseXValue, each converted to an axis value
    /// through that chart's first series. The Invalidate calls make the AfterDraw handlers redraw
    /// with or without the value labels.
    /// </summary>
    private void CurvesShowHideCursor(object args)
    {
      //Recalc the cursor position
      curvesCursor.XValue = CurvesTeeChart.Series[0].XScreenToValue(curvesmouseXValue);

      // Each chart has its own cursor: curvesCursor on the curves chart, tirCursor on the TIR chart.
      curvesCursor.Active = ((PumpInformationViewModel)this.DataContext).CurvesShowCursor;
      CurvesTeeChart.Invalidate();

      tirCursor.XValue = TIRTeeChart.Series[0].XScreenToValue(curvesmouseXValue);
      tirCursor.Active = ((PumpInformationViewModel)this.DataContext).CurvesShowCursor;
      TIRTeeChart.Invalidate();
    }

    /// <summary>
    /// When the cursor is shown, writes header line A for series 0 to 5 and line B for series 6 to
    /// 11. It also draws an 8 by 8 dot in the series colour on each visible series with more than
    /// one point, at curvescursorXValue.
    /// </summary>
    private void CurvesTeeChart_AfterDraw(object sender, Steema.TeeChart.WPF.Drawing.Graphics3D g)
    {
      g.Brush.Visible = true;
      g.Brush.Solid = true;
      g.Font.Size = 8;

      GALRAVIO.Log.Logging.Info("CurvesTeeChart_AfterDraw()");

      if (((PumpInformationViewModel)this.DataContext).CurvesShowCursor)
      {
        double cursorValue = curvescursorXValue;
        // Cursor x rounded to a whole number; a cursor at 63.6 gives the prefix " Curves A (64):
        // ".
        string labelA = " Curves A" + string.Format(" ({0}): ", cursorValue.ToString("0"));
        string labelB = " Curves B" + string.Format(" ({0}): ", cursorValue.ToString("0"));

        if (((PumpInformationViewModel)this.DataContext).CurvesShownA && CurvesTeeChart.Series[0].Count > 1)
        {
          g.Font.Color = System.Windows.Media.Colors.White;
          g.RotateLabel(CurvesTeeChart.Chart.ChartRect.Left, CurvesTeeChart.Chart.ChartRect.Top + 5, labelA, 0);
        }
        // The B line sits one measured text height below the A line. It is drawn only if series 6,
        // the first B series, has more than one point.
        if (((PumpInformationViewModel)this.DataContext).CurvesShownB && CurvesTeeChart.Series[6].Count > 1)
        {
          g.Font.Color = System.Windows.Media.Colors.White;
          g.RotateLabel(CurvesTeeChart.Chart.ChartRect.Left, CurvesTeeChart.Chart.ChartRect.Top + g.MeasureString(g.Font, labelB).Height + 5, labelB, 0);
        }

        double v = 0;
        // The count minus two leaves out series 12 and 13, the axis-only lines created last in
        // InitializeCurvesChart, so only the twelve data series get dots and values.
        for (int i = 0; i < CurvesTeeChart.Series.Count - 2; i++)
        {
          if (CurvesTeeChart.Series[i].XValues.Count > 1 && CurvesTeeChart.Series[i].Visible)
          {
            // The value at the cursor becomes a screen y on the series' own axis, so the
            // right-axis TIR_FirstD series get dots at their right-axis height.
            double yScreen = CurvesTeeChart.Series[i].GetVertAxis.CalcYPosValue(InterpolateLineSeries(CurvesTeeChart.Series[i] as Steema.TeeChart.WPF.Styles.FastLine, curvescursorXValue));

            g.Brush.Color = CurvesTeeChart.Series[i].Color;

            // draw the point marker only when it lies inside the chart area
            if (CurvesTeeChart.Chart.Axes.Bottom.CalcXPosValue(curvescursorXValue) >= CurvesTeeChart.Chart.ChartRect.Left &&
                yScreen >= CurvesTeeChart.Chart.ChartRect.Top && yScreen <= CurvesTeeChart.Chart.ChartRect.Bottom)
            {
              g.Ellipse(new Rect(CurvesTeeChart.Chart.Axes.Bottom.CalcXPosValue(curvescursorXValue) - 4, yScreen - 4, 8, 8));
            }

            // Each value is drawn in the series colour at the measured width of labelA so far,
            // then appended to it, so the next text lands right after. For example, " Curves A
            // (64): " is followed by "0.5123" (G4 of 0.512345), then a white ", " at the width of
            // " Curves A (64): 0.5123". No comma follows series 5.
            if (i >= 0 && i <= 5 && CurvesTeeChart.Series[i].Visible)
            {
              g.Font.Color = CurvesTeeChart.Series[i].Color;
              v = InterpolateLineSeries(CurvesTeeChart.Series[i] as Steema.TeeChart.WPF.Styles.FastLine, curvescursorXValue);
              g.RotateLabel(CurvesTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelA).Width, CurvesTeeChart.Chart.ChartRect.Top + 5, v.ToString("G4"), 0);

              labelA = labelA + v.ToString("G4");

              if (i < 5)
              {
                g.Font.Color = System.Windows.Media.Colors.White;
                g.RotateLabel(CurvesTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelA).Width, CurvesTeeChart.Chart.ChartRect.Top + 5, ", ", 0);
                labelA = labelA + ", ";
              }
            }
            // Same layout on the B line for series 6 to 11, with no comma after series 11.
            if (i >= 6 && i <= 11 && CurvesTeeChart.Series[i].Visible)
            {
              g.Font.Color = CurvesTeeChart.Series[i].Color;
              v = InterpolateLineSeries(CurvesTeeChart.Series[i] as Steema.TeeChart.WPF.Styles.FastLine, curvescursorXValue);
              g.RotateLabel(CurvesTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelB).Width,
                CurvesTeeChart.Chart.ChartRect.Top + g.MeasureString(g.Font, labelB).Height + 5, v.ToString("G4"), 0);

              labelB = labelB + v.ToString("G4");

              if (i < 11)
              {
                g.Font.Color = System.Windows.Media.Colors.White;
                g.RotateLabel(CurvesTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelB).Width,
                  CurvesTeeChart.Chart.ChartRect.Top + g.MeasureString(g.Font, labelB).Height + 5, ", ", 0);

                labelB = labelB + ", ";
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Fixed axes (left 0 to 1.1, right -0.1 to 0.1, bottom 1 to 128), a black panel with a dark
    /// back wall, a hidden legend, fourteen FastLine series and a dotted vertical cursor snapping
    /// to series 0.
    /// </summary>
    private void InitializeCurvesChart()
    {
      CurvesTeeChart.Aspect.View3D = false;
      CurvesTeeChart.Header.Visible = false;

      CurvesTeeChart.Aspect.View3D = false;
      CurvesTeeChart.Aspect.ZOffset = 0.0;
      CurvesTeeChart.Zoom.Allow = true;

      CurvesTeeChart.Panel.MarginUnits = Steema.TeeChart.WPF.PanelMarginUnits.Percent;
      CurvesTeeChart.Panel.MarginTop = 2.0;
      CurvesTeeChart.Panel.MarginBottom = 0.0;
      CurvesTeeChart.Panel.MarginLeft = 0.0;
      CurvesTeeChart.Panel.MarginRight = 0.0;

      CurvesTeeChart.Panel.Gradient.Visible = false;
      CurvesTeeChart.Background = System.Windows.Media.Brushes.Black;
      CurvesTeeChart.Panel.Bevel.Outer = Steema.TeeChart.WPF.Drawing.BevelStyles.None;
      CurvesTeeChart.Panel.Bevel.Inner = Steema.TeeChart.WPF.Drawing.BevelStyles.None;
      CurvesTeeChart.Panel.Transparent = false;
      CurvesTeeChart.Panel.Brush.Color = System.Windows.Media.Colors.Transparent;

      //Setup axis
      CurvesTeeChart.Axes.Left.Labels.Separation = 100;
      CurvesTeeChart.Axes.Left.Automatic = false;
      CurvesTeeChart.Axes.Left.Minimum = 0.0;
      CurvesTeeChart.Axes.Left.Maximum = 1.100;
      CurvesTeeChart.Axes.Left.Title.Caption = "";
      CurvesTeeChart.Axes.Left.Ticks.Visible = true;
      CurvesTeeChart.Axes.Left.Grid.Visible = true;
      CurvesTeeChart.Axes.Left.MinorGrid.Visible = false;
      CurvesTeeChart.Axes.Left.Labels.ValueFormat = "0.00000";

      CurvesTeeChart.Axes.Right.Title.Caption = "Right";
      CurvesTeeChart.Axes.Right.Title.Lines = new string[] { "" };
      CurvesTeeChart.Axes.Right.Ticks.Visible = true;
      CurvesTeeChart.Axes.Right.Automatic = false;
      CurvesTeeChart.Axes.Right.Minimum = -0.100;
      CurvesTeeChart.Axes.Right.Maximum = 0.100;
      CurvesTeeChart.Axes.Right.MinorTickCount = 0;
      CurvesTeeChart.Axes.Right.Grid.Visible = false;
      CurvesTeeChart.Axes.Right.MinorGrid.Visible = false;      

      CurvesTeeChart.Axes.Bottom.Automatic = false;
      CurvesTeeChart.Axes.Bottom.Minimum = 1.000;
      CurvesTeeChart.Axes.Bottom.Maximum = 128.00;
      CurvesTeeChart.Axes.Bottom.Labels.Font.Color = System.Windows.Media.Colors.Black;
      CurvesTeeChart.Axes.Bottom.Labels.Visible = true;
      CurvesTeeChart.Axes.Bottom.Grid.Visible = false;
      CurvesTeeChart.Axes.Bottom.Grid.DrawEvery = 2;
      CurvesTeeChart.Axes.Bottom.Grid.Color = System.Windows.Media.Color.FromArgb(100, 0, 0, 0);
      CurvesTeeChart.Axes.Bottom.MinorGrid.Visible = false;

      CurvesTeeChart.Legend.Alignment = Steema.TeeChart.WPF.LegendAlignments.Bottom;
      CurvesTeeChart.Legend.Height = 20;
      CurvesTeeChart.Legend.VertMargin = 1;
      CurvesTeeChart.Legend.Font.Brush.Color = System.Windows.Media.Brushes.Black.Color;
      CurvesTeeChart.Legend.LegendStyle = Steema.TeeChart.WPF.LegendStyles.Series;
      CurvesTeeChart.Legend.FontSeriesColor = true;
      CurvesTeeChart.Legend.CheckBoxes = false;
      CurvesTeeChart.Legend.Visible = false;

      CurvesTeeChart.Walls.Back.Brush.Visible = true;
      CurvesTeeChart.Walls.Back.Brush.Color = System.Windows.Media.Color.FromArgb(255, 25, 25, 25);
      CurvesTeeChart.Walls.Back.Brush.Gradient.Visible = false;
      CurvesTeeChart.Walls.Back.Transparent = false;
      CurvesTeeChart.Walls.Bottom.Pen.Visible = false;
      CurvesTeeChart.Walls.Bottom.Size = 5;
      CurvesTeeChart.Walls.Left.Pen.Visible = false;
      CurvesTeeChart.Walls.Left.Size = 5;

      CurvesTeeChart.MouseRightButtonDown += CurvesTeeChart_MouseRightButtonDown;

      // Six names per set: series 0 to 5 form set A and 6 to 11 set B, and i % 6 picks the name.
      // So series 7 is titled "LightRead" and coloured DarkRed.
      int fastLineDataLength = 6;
      string[] curveNames = { "DarkRead", "LightRead", "Delta", "AirSensorRead", "TIR", "TIR_FirstD" };

      // Twelve colours, one per data series by index; series 12 and 13 never read this array.
      System.Windows.Media.Color[] ColorsArray = { System.Windows.Media.Colors.RoyalBlue, System.Windows.Media.Colors.OrangeRed, System.Windows.Media.Colors.Orange,
        System.Windows.Media.Colors.SkyBlue, System.Windows.Media.Colors.LightGreen,System.Windows.Media.Colors.LightCoral,
        System.Windows.Media.Colors.DarkCyan, System.Windows.Media.Colors.DarkRed, System.Windows.Media.Colors.Gold,
        System.Windows.Media.Colors.Aquamarine,System.Windows.Media.Colors.LightGoldenrodYellow,
        System.Windows.Media.Colors.SteelBlue
      };

      // Two sets of six plus two extra series: index 12 on the left axis and 13 on the right.
      // Neither gets a title or data here, and both stay out of the legend.
      fastLine = new Steema.TeeChart.WPF.Styles.FastLine[(fastLineDataLength * 2 + 2)];
      for (int i = 0; i < fastLine.Length; i++)
      {
        fastLine[i] = new Steema.TeeChart.WPF.Styles.FastLine(CurvesTeeChart.Chart);

        if (i == 12)  // left axis
        {
          fastLine[i].VertAxis = Steema.TeeChart.WPF.Styles.VerticalAxis.Left;
          fastLine[i].Visible = true;
          fastLine[i].ShowInLegend = false;
        }
        else if (i == 13)  // right axis
        {
          fastLine[i].VertAxis = Steema.TeeChart.WPF.Styles.VerticalAxis.Right;
          fastLine[i].Visible = true;
          fastLine[i].ShowInLegend = false;
        }

        // Ascending X order makes the chart keep each data series' points sorted by x as they are
        // added.
        if (i <= 4 || (i >= 6 && i <= 10)) //dark, light, delta, air, tir
        {
          fastLine[i].Title = curveNames[i % fastLineDataLength];
          fastLine[i].Color = ColorsArray[i];
          fastLine[i].XValues.Order = Steema.TeeChart.WPF.Styles.ValueListOrder.Ascending;
          fastLine[i].LinePen.Width = 2;
          fastLine[i].VertAxis = Steema.TeeChart.WPF.Styles.VerticalAxis.Left;
          fastLine[i].Visible = true;
          fastLine[i].ShowInLegend = true;
        }
        else if (i == 5 || i == 11) // TIR first derivative
        {
          fastLine[i].Title = curveNames[i % fastLineDataLength];
          fastLine[i].Color = ColorsArray[i];
          fastLine[i].XValues.Order = Steema.TeeChart.WPF.Styles.ValueListOrder.Ascending;
          fastLine[i].LinePen.Width = 2;
          fastLine[i].VertAxis = Steema.TeeChart.WPF.Styles.VerticalAxis.Right;
          fastLine[i].Visible = true;
          fastLine[i].ShowInLegend = false;
        }

        CurvesTeeChart.Series.Add(fastLine[i]);
      }

      curvesCursor = new Steema.TeeChart.WPF.Tools.CursorTool(CurvesTeeChart.Chart);
      curvesCursor.Style = Steema.TeeChart.WPF.Tools.CursorToolStyles.Vertical;  //set the cursor to cross the chart
      curvesCursor.Snap = true;
      curvesCursor.SnapStyle = Steema.TeeChart.WPF.Tools.SnapStyle.Vertical;
      curvesCursor.Series = CurvesTeeChart.Series[0];
      curvesCursor.Active = ((PumpInformationViewModel)this.DataContext).CurvesShowCursor;
      curvesCursor.Pen.Style = System.Windows.Media.DashStyles.Dot;
      curvesCursor.Pen.Width = 2;
      curvesCursor.Pen.Color = System.Windows.Media.Colors.White;
      // With FollowMouse off the cursor does not track mouse movement; CurvesShowHideCursor sets
      // its XValue directly.
      curvesCursor.FollowMouse = false;

      // The TIR cursor registers this same handler, so both cursors share curvesCursor_Change.
      curvesCursor.Change += curvesCursor_Change;

      CurvesTeeChart.AfterDraw += CurvesTeeChart_AfterDraw;

      CurvesTeeChart.IsVisibleChanged += CurvesTeeChart_IsVisibleChanged;
    }

    /// <summary>
    /// Repaints when the chart is shown or hidden, so the AfterDraw overlay matches the current
    /// cursor state.
    /// </summary>
    private void CurvesTeeChart_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      CurvesTeeChart.Invalidate();
    }

    /// <summary>
    /// TIR counterpart of CurvesTeeChart_AfterDraw. It writes one header line for TIR A from series
    /// 0 and one for TIR B from series 1, one text height lower. Each line shows that series' G4
    /// value at the cursor, and dots are drawn on the lines.
    /// </summary>
    private void TIRTeeChart_AfterDraw(object sender, Steema.TeeChart.WPF.Drawing.Graphics3D g)
    {
      g.Brush.Visible = true;
      g.Brush.Solid = true;
      g.Font.Size = 8;

      GALRAVIO.Log.Logging.Info("TIRTeeChart_AfterDraw()");

      if (((PumpInformationViewModel)this.DataContext).CurvesShowCursor)
      {
        double cursorValue = curvescursorXValue;
        string labelA = " TIR A" + string.Format(" ({0}): ", cursorValue.ToString("0"));
        string labelB = " TIR B" + string.Format(" ({0}): ", cursorValue.ToString("0"));

        if (((PumpInformationViewModel)this.DataContext).CurvesShownA && TIRTeeChart.Series[0].Count > 1)
        {
          g.Font.Color = System.Windows.Media.Colors.White;
          g.RotateLabel(TIRTeeChart.Chart.ChartRect.Left, TIRTeeChart.Chart.ChartRect.Top + 5, labelA, 0);
        }
        if (((PumpInformationViewModel)this.DataContext).CurvesShownB && TIRTeeChart.Series[1].Count > 1)
        {
          g.Font.Color = System.Windows.Media.Colors.White;
          g.RotateLabel(TIRTeeChart.Chart.ChartRect.Left, TIRTeeChart.Chart.ChartRect.Top + g.MeasureString(g.Font, labelB).Height + 5, labelB, 0);
        }

        double v = 0;
        // The TIR chart holds only the two series from InitializeTIRChart, so the loop covers
        // every series with nothing to skip.
        for (int i = 0; i < TIRTeeChart.Series.Count; i++)
        {
          if (TIRTeeChart.Series[i].XValues.Count > 1 && TIRTeeChart.Series[i].Visible)
          {
            double yScreen = TIRTeeChart.Series[i].GetVertAxis.CalcYPosValue(InterpolateLineSeries(TIRTeeChart.Series[i] as Steema.TeeChart.WPF.Styles.FastLine, curvescursorXValue));

            g.Brush.Color = TIRTeeChart.Series[i].Color;

            // draw the point marker only when it lies inside the chart area
            if (TIRTeeChart.Chart.Axes.Bottom.CalcXPosValue(curvescursorXValue) >= TIRTeeChart.Chart.ChartRect.Left
              && yScreen >= TIRTeeChart.Chart.ChartRect.Top && yScreen <= TIRTeeChart.Chart.ChartRect.Bottom)
            {
              g.Ellipse(new Rect(TIRTeeChart.Chart.Axes.Bottom.CalcXPosValue(curvescursorXValue) - 4, yScreen - 4, 8, 8));
            }

            if (i == 0 && TIRTeeChart.Series[i].Visible)
            {
              g.Font.Color = TIRTeeChart.Series[i].Color;
              v = InterpolateLineSeries(TIRTeeChart.Series[i] as Steema.TeeChart.WPF.Styles.FastLine, curvescursorXValue);
              g.RotateLabel(TIRTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelA).Width, TIRTeeChart.Chart.ChartRect.Top + 5, v.ToString("G4"), 0);

              labelA = labelA + v.ToString("G4");
            }
            else if (i == 1 && TIRTeeChart.Series[i].Visible)
            {
              g.Font.Color = TIRTeeChart.Series[i].Color;
              v = InterpolateLineSeries(TIRTeeChart.Series[i] as Steema.TeeChart.WPF.Styles.FastLine, curvescursorXValue);
              g.RotateLabel(TIRTeeChart.Chart.ChartRect.Left + g.MeasureString(g.Font, labelB).Width,
                TIRTeeChart.Chart.ChartRect.Top + g.MeasureString(g.Font, labelB).Height + 5, v.ToString("G4"), 0);

              labelB = labelB + v.ToString("G4");
            }
          }
        }
      }
    }

    /// <summary>
    /// Set up like the curves chart, but with two series, a titled left axis, a hidden right axis,
    /// and a visible legend placed inside the top right of the plot.
    /// </summary>
    private void InitializeTIRChart()
    {
      TIRTeeChart.Aspect.View3D = false;
      TIRTeeChart.Header.Visible = false;

      TIRTeeChart.Aspect.View3D = false;
      TIRTeeChart.Aspect.ZOffset = 0.0;
      TIRTeeChart.Zoom.Allow = true;

      TIRTeeChart.Panel.MarginUnits = Steema.TeeChart.WPF.PanelMarginUnits.Percent;
      TIRTeeChart.Panel.MarginTop = 2.0;
      TIRTeeChart.Panel.MarginBottom = 0.0;
      TIRTeeChart.Panel.MarginLeft = 0.0;
      TIRTeeChart.Panel.MarginRight = 0.0;

      TIRTeeChart.Panel.Gradient.Visible = false;
      TIRTeeChart.Background = System.Windows.Media.Brushes.Black;
      TIRTeeChart.Panel.Bevel.Outer = Steema.TeeChart.WPF.Drawing.BevelStyles.None;
      TIRTeeChart.Panel.Bevel.Inner = Steema.TeeChart.WPF.Drawing.BevelStyles.None;
      TIRTeeChart.Panel.Transparent = false;
      TIRTeeChart.Panel.Brush.Color = System.Windows.Media.Colors.Transparent;

      //Setup axis
      TIRTeeChart.Axes.Left.Labels.Separation = 100;
      TIRTeeChart.Axes.Left.Automatic = false;
      TIRTeeChart.Axes.Left.Minimum = 0.0;
      TIRTeeChart.Axes.Left.Maximum = 1.100;
      TIRTeeChart.Axes.Left.Title.Caption = "TIR Curve";
      TIRTeeChart.Axes.Left.Ticks.Visible = true;
      TIRTeeChart.Axes.Left.Grid.Visible = true;
      TIRTeeChart.Axes.Left.MinorGrid.Visible = false;
      TIRTeeChart.Axes.Left.Labels.ValueFormat = "0.00000";

      TIRTeeChart.Axes.Right.Visible = false;

      TIRTeeChart.Axes.Bottom.Automatic = false;
      TIRTeeChart.Axes.Bottom.Minimum = 1.000;
      TIRTeeChart.Axes.Bottom.Maximum = 128.00;
      TIRTeeChart.Axes.Bottom.Labels.Font.Color = System.Windows.Media.Colors.Black;
      TIRTeeChart.Axes.Bottom.Labels.Visible = true;
      TIRTeeChart.Axes.Bottom.Title.Caption = "Pixel Position";
      TIRTeeChart.Axes.Bottom.Grid.Visible = false;
      TIRTeeChart.Axes.Bottom.Grid.DrawEvery = 2;
      TIRTeeChart.Axes.Bottom.Grid.Color = System.Windows.Media.Color.FromArgb(100, 0, 0, 0);
      TIRTeeChart.Axes.Bottom.MinorGrid.Visible = false;

      TIRTeeChart.Legend.Alignment = Steema.TeeChart.WPF.LegendAlignments.Right;
      TIRTeeChart.Legend.HorizMargin = 0;
      TIRTeeChart.Legend.VertMargin = 0;
      TIRTeeChart.Legend.CustomPosition = true;
      TIRTeeChart.Legend.ColumnWidthAuto = true;
      // These first values use ChartRect at set-up time; TIRTeeChart_GetLegendPos applies the same
      // offsets again whenever that event fires.
      TIRTeeChart.Legend.Top = TIRTeeChart.Chart.ChartRect.Top + 4;  //place it right up at the top of the chart
      TIRTeeChart.Legend.Left = TIRTeeChart.Chart.ChartRect.Right - 60;  //a nice little boost to show more right text
      TIRTeeChart.Legend.Shadow.Visible = false;
      TIRTeeChart.Legend.Color = System.Windows.Media.Colors.Transparent;
      TIRTeeChart.Legend.Pen.Color = System.Windows.Media.Colors.Transparent;
      TIRTeeChart.Legend.Font.Size = 8;
      TIRTeeChart.Legend.Symbol.WidthUnits = Steema.TeeChart.WPF.LegendSymbolSize.Pixels;
      TIRTeeChart.Legend.Symbol.Position = Steema.TeeChart.WPF.LegendSymbolPosition.Right;
      TIRTeeChart.Legend.Symbol.Squared = true;
      TIRTeeChart.Legend.Symbol.Width = 9;
      TIRTeeChart.Legend.TextSymbolGap = 2;
      TIRTeeChart.Legend.LegendStyle = Steema.TeeChart.WPF.LegendStyles.Series;
      TIRTeeChart.Legend.FontSeriesColor = true;
      TIRTeeChart.Legend.CheckBoxes = false;
      TIRTeeChart.Legend.Visible = true;

      // WhiteTeeChart switches the back wall to white; offsetNdx below then picks the dark line
      // colours.
      if (Settings.Default.WhiteTeeChart)
      {
        TIRTeeChart.Walls.Back.Brush.Visible = true;
        TIRTeeChart.Walls.Back.Brush.Color = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
        TIRTeeChart.Walls.Back.Brush.Gradient.Visible = false;
      }
      else
      {
        TIRTeeChart.Walls.Back.Brush.Visible = true;
        TIRTeeChart.Walls.Back.Brush.Color = System.Windows.Media.Color.FromArgb(255, 25, 25, 25);
        TIRTeeChart.Walls.Back.Brush.Gradient.Visible = false;
      }

      TIRTeeChart.Walls.Back.Transparent = false;
      TIRTeeChart.Walls.Bottom.Pen.Visible = false;
      TIRTeeChart.Walls.Bottom.Size = 5;
      TIRTeeChart.Walls.Left.Pen.Visible = false;
      TIRTeeChart.Walls.Left.Size = 5;

      TIRTeeChart.MouseRightButtonDown += CurvesTeeChart_MouseRightButtonDown;

      TIRTeeChart.GetLegendPos += TIRTeeChart_GetLegendPos;

      int fastLineDataLength = 1;
      string[] curveNames = { "TIR A", "TIR B" };

      System.Windows.Media.Color[] ColorsArray = {
        System.Windows.Media.Colors.Gold,
        System.Windows.Media.Colors.SkyBlue,
        System.Windows.Media.Colors.DarkGreen,
        System.Windows.Media.Colors.DarkRed
      };

      // With WhiteTeeChart the series use colours 2 and 3 (DarkGreen, DarkRed), otherwise 0 and 1
      // (Gold, SkyBlue).
      int offsetNdx = 0;
      if(Settings.Default.WhiteTeeChart)
        offsetNdx = 2;

      // Two series only, titled from curveNames: TIR A at index 0 and TIR B at index 1.
      fastLine = new Steema.TeeChart.WPF.Styles.FastLine[(fastLineDataLength * 2)];
      for (int i = 0; i < fastLine.Length; i++)
      {
        fastLine[i] = new Steema.TeeChart.WPF.Styles.FastLine(TIRTeeChart.Chart);

        if (i == 2)  // left axis
        {
          fastLine[i].VertAxis = Steema.TeeChart.WPF.Styles.VerticalAxis.Left;
          fastLine[i].Visible = true;
          fastLine[i].ShowInLegend = false;
        }
        else if (i == 3)  // right axis
        {
          fastLine[i].VertAxis = Steema.TeeChart.WPF.Styles.VerticalAxis.Right;
          fastLine[i].Visible = true;
          fastLine[i].ShowInLegend = false;
        }

        if (i < 2)
        {
          fastLine[i].Title = curveNames[i];
          fastLine[i].Color = ColorsArray[i + offsetNdx];
          fastLine[i].XValues.Order = Steema.TeeChart.WPF.Styles.ValueListOrder.Ascending;
          fastLine[i].LinePen.Width = 2;
          fastLine[i].VertAxis = Steema.TeeChart.WPF.Styles.VerticalAxis.Left;
          fastLine[i].Visible = true;
          fastLine[i].ShowInLegend = true;
        }

        TIRTeeChart.Series.Add(fastLine[i]);
      }

      // The TIR chart keeps its own cursor, so the curves chart's cursor stays in curvesCursor.
      tirCursor = new Steema.TeeChart.WPF.Tools.CursorTool(TIRTeeChart.Chart);
      tirCursor.Style = Steema.TeeChart.WPF.Tools.CursorToolStyles.Vertical;  //set the cursor to cross the chart
      tirCursor.Snap = true;
      tirCursor.SnapStyle = Steema.TeeChart.WPF.Tools.SnapStyle.Vertical;
      // Snaps to TIR A, series 0, as the curves cursor snaps to its series 0.
      tirCursor.Series = TIRTeeChart.Series[0];
      tirCursor.Active = ((PumpInformationViewModel)this.DataContext).CurvesShowCursor;
      tirCursor.Pen.Style = System.Windows.Media.DashStyles.Dot;
      tirCursor.Pen.Width = 2;
      tirCursor.Pen.Color = System.Windows.Media.Colors.White;
      tirCursor.FollowMouse = false;

      // Shares curvesCursor_Change with the curves cursor, so either cursor's change runs the same
      // handler.
      tirCursor.Change += curvesCursor_Change;

      TIRTeeChart.AfterDraw += TIRTeeChart_AfterDraw;

      TIRTeeChart.IsVisibleChanged += TIRTeeChart_IsVisibleChanged;
    }

    /// <summary>
    /// Repaints on show or hide so the cursor labels match the current state.
    /// </summary>
    private void TIRTeeChart_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      TIRTeeChart.Invalidate();
    }

    /// <summary>
    /// Recomputes the legend corner from the current ChartRect each time the event fires, so after
    /// a resize the legend stays 60 units left of the plot's right edge and 4 below its top.
    /// </summary>
    private void TIRTeeChart_GetLegendPos(object sender, Steema.TeeChart.WPF.GetLegendPosEventArgs e)
    {
      TIRTeeChart.Legend.Left = TIRTeeChart.Chart.ChartRect.Right - 60;  //a nice little boost to show more right text
      TIRTeeChart.Legend.Top = TIRTeeChart.Chart.ChartRect.Top + 4;  //place it right up at the top of the chart
    }

    /// <summary>
    /// RI must lie strictly between 1 and 1.8 and temperature within -10 to 120 inclusive; NaN
    /// fails either test. For example, (25, 1.333) passes, (25, 1.0) fails on RI and (120.5, 1.4)
    /// fails on temperature.
    /// </summary>
    private bool RangeCheck(double _temp, double _ri)
    {
      if (double.IsNaN(_ri) || _ri <= 1 || _ri >= 1.8)
      {
        return false;
      }
      if (double.IsNaN(_temp) || _temp < -10 || _temp > 120)
      {
        return false;
      }
      return true;
    }
  }
}

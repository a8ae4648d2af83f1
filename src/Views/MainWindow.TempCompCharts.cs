namespace GALRAVIO.Views
{

    using Steema.TeeChart.WPF;
    using Steema.TeeChart.WPF.Styles;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    using GALRAVIO.Helpers;
    using GALRAVIO.Log;
    using GALRAVIO.ViewModels;

    using Steema.TeeChart.WPF.Drawing;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        void InitializeTempCompChart()
        {
            TempCompTeeChart.Aspect.View3D = false;
            TempCompTeeChart.Header.Visible = false;
            TempCompTeeChart.Aspect.View3D = false;
            TempCompTeeChart.Aspect.ZOffset = 0;

            TempCompTeeChart.Zoom.Allow = false;
            TempCompTeeChart.Panel.MarginUnits = PanelMarginUnits.Percent;
            TempCompTeeChart.Panel.MarginTop = 2;
            TempCompTeeChart.Panel.MarginBottom = 0;
            TempCompTeeChart.Panel.MarginLeft = 0;
            TempCompTeeChart.Panel.MarginRight = 0;
            TempCompTeeChart.Panel.Gradient.Visible = false;

            TempCompTeeChart.Background = System.Windows.Media.Brushes.Black;

            TempCompTeeChart.Panel.Bevel.Outer = BevelStyles.None;
            TempCompTeeChart.Panel.Bevel.Inner = BevelStyles.None;
            TempCompTeeChart.Panel.Transparent = false;

            TempCompTeeChart.Panel.Brush.Color = System.Windows.Media.Colors.Transparent;

            TempCompTeeChart.Axes.Bottom.Labels.Separation = 50;
            TempCompTeeChart.Axes.Bottom.Automatic = false;
            TempCompTeeChart.Axes.Bottom.Title.Caption = "Fluid Temperature (°C)";
            TempCompTeeChart.Axes.Bottom.Ticks.Visible = false;
            TempCompTeeChart.Axes.Bottom.Grid.Visible = true;
            TempCompTeeChart.Axes.Bottom.MinorGrid.Visible = false;
            TempCompTeeChart.Axes.Bottom.Labels.ValueFormat = "0.00";
            TempCompTeeChart.Axes.Bottom.Minimum = 20;
            TempCompTeeChart.Axes.Bottom.Maximum = 30;

            TempCompTeeChart.Axes.Left.Automatic = false;
            TempCompTeeChart.Axes.Left.Title.Caption = "Uncompensated Refractive Index (nD)";
            TempCompTeeChart.Axes.Left.Ticks.Visible = false;
            TempCompTeeChart.Axes.Left.Labels.Font.Color = System.Windows.Media.Colors.Black;
            TempCompTeeChart.Axes.Left.Labels.Visible = true;
            TempCompTeeChart.Axes.Left.Labels.ValueFormat = "0.000000";
            TempCompTeeChart.Axes.Left.Grid.Visible = true;
            TempCompTeeChart.Axes.Left.Grid.DrawEvery = 2;
            TempCompTeeChart.Axes.Left.MinorGrid.Visible = false;
            TempCompTeeChart.Axes.Left.Minimum = 1.30;
            TempCompTeeChart.Axes.Left.Maximum = 1.38;
            TempCompTeeChart.Axes.Left.Labels.Separation = 50;
            TempCompTeeChart.Legend.Visible = false;

            if (GALRAVIO.Properties.Settings.Default.WhiteTeeChart)
            {
                TempCompTeeChart.Walls.Back.Brush.Visible = true;
                TempCompTeeChart.Walls.Back.Brush.Color = Color.FromArgb(255, 255, 255, 255);
                TempCompTeeChart.Walls.Back.Brush.Gradient.Visible = false;
            }
            else
            {
                TempCompTeeChart.Walls.Back.Brush.Visible = true;
                TempCompTeeChart.Walls.Back.Brush.Color = Color.FromArgb(255, 25, 25, 25);
                TempCompTeeChart.Walls.Back.Brush.Gradient.Visible = false;
            }
            TempCompTeeChart.Walls.Back.Transparent = false;

            TempCompTeeChart.Walls.Bottom.Pen.Visible = false;
            TempCompTeeChart.Walls.Bottom.Size = 5;
            TempCompTeeChart.Walls.Left.Pen.Visible = false;
            TempCompTeeChart.Walls.Left.Size = 5;


            int Num_Lines = 2;

            string[] SeriesTitles = { "FirstOrder Line", "SecondOrder Line" };
            Color[] SeriesColours = { Colors.LightSkyBlue, Colors.LawnGreen, Colors.DarkBlue, Colors.Orange };

            fastLine = new FastLine[Num_Lines];

            int d = 0;
            if (GALRAVIO.Properties.Settings.Default.WhiteTeeChart)
            {
                d = 2;
            }
  
            for (int i = 0; i < fastLine.Length; i++)
            {
                fastLine[i] = new FastLine(TempCompTeeChart.Chart);

                fastLine[i].Title = SeriesTitles[i % Num_Lines];
                fastLine[i].Color = SeriesColours[i + d];
                fastLine[i].XValues.Order = ValueListOrder.Ascending;

                fastLine[i].LinePen.Width = 2;

                fastLine[i].Visible = false;

                switch (i % Num_Lines)
                {
                    case 0:
                    case 1:
                        fastLine[i].VertAxis = VerticalAxis.Left;
                        fastLine[i].Visible = true;
                        fastLine[i].ShowInLegend = true;
                        break;

                    default:
                        fastLine[i].VertAxis = VerticalAxis.Left;
                        fastLine[i].Visible = false;
                        fastLine[i].ShowInLegend = false;
                        break;
                }

                TempCompTeeChart.Series.Add(fastLine[i]);
            }

            PointList = new Points(TempCompTeeChart.Chart);

            if (GALRAVIO.Properties.Settings.Default.WhiteTeeChart)
            {
                PointList.Color = MediaColorFromDrawingColor(System.Drawing.Color.Black);
                PointList.Pointer.Color = MediaColorFromDrawingColor(System.Drawing.Color.Black);
            }
            else
            {
                PointList.Color = MediaColorFromDrawingColor(System.Drawing.Color.Yellow);
                PointList.Pointer.Color = MediaColorFromDrawingColor(System.Drawing.Color.Yellow);
            }
            PointList.Pointer.Style = PointerStyles.Circle;
            PointList.LinePen.Visible = false;
            PointList.Pointer.HorizSize = 2;
            PointList.Pointer.VertSize = 2;
            PointList.Pointer.Pen.Width = 0;
            PointList.Pointer.Pen.Visible = false;
        }

        void InitializeTempCompLineResidualsChart()
        {
            FirstOrderResidualTeeChart.Aspect.View3D = false;
            FirstOrderResidualTeeChart.Header.Visible = false;
            FirstOrderResidualTeeChart.Aspect.View3D = false;
            FirstOrderResidualTeeChart.Aspect.ZOffset = 0;

            FirstOrderResidualTeeChart.Zoom.Allow = false;
            FirstOrderResidualTeeChart.Panel.MarginUnits = PanelMarginUnits.Percent;
            FirstOrderResidualTeeChart.Panel.MarginTop = 2;
            FirstOrderResidualTeeChart.Panel.MarginBottom = 0;
            FirstOrderResidualTeeChart.Panel.MarginLeft = 0;
            FirstOrderResidualTeeChart.Panel.MarginRight = 0;
            FirstOrderResidualTeeChart.Panel.Gradient.Visible = false;

            FirstOrderResidualTeeChart.Background = System.Windows.Media.Brushes.Black;

            FirstOrderResidualTeeChart.Panel.Bevel.Outer = BevelStyles.None;
            FirstOrderResidualTeeChart.Panel.Bevel.Inner = BevelStyles.None;
            FirstOrderResidualTeeChart.Panel.Transparent = false;

            FirstOrderResidualTeeChart.Panel.Brush.Color = System.Windows.Media.Colors.Transparent;

            FirstOrderResidualTeeChart.Axes.Bottom.Labels.Separation = 50;
            FirstOrderResidualTeeChart.Axes.Bottom.Automatic = false;
            FirstOrderResidualTeeChart.Axes.Bottom.Title.Caption = "Fluid Temperature (°C)";
            FirstOrderResidualTeeChart.Axes.Bottom.Ticks.Visible = true;
            FirstOrderResidualTeeChart.Axes.Bottom.Grid.Visible = true;
            FirstOrderResidualTeeChart.Axes.Bottom.MinorGrid.Visible = true;
            FirstOrderResidualTeeChart.Axes.Bottom.Labels.ValueFormat = "0.00";
            FirstOrderResidualTeeChart.Axes.Bottom.Minimum = 20;
            FirstOrderResidualTeeChart.Axes.Bottom.Maximum = 30;

            FirstOrderResidualTeeChart.Axes.Left.Automatic = false;
            FirstOrderResidualTeeChart.Axes.Left.Title.Caption = "Residual Refractive Index";
            FirstOrderResidualTeeChart.Axes.Left.Ticks.Visible = true;
            FirstOrderResidualTeeChart.Axes.Left.Labels.Font.Color = System.Windows.Media.Colors.Black;
            FirstOrderResidualTeeChart.Axes.Left.Labels.Visible = true;
            FirstOrderResidualTeeChart.Axes.Left.Labels.ValueFormat = "0.00E-5";
            FirstOrderResidualTeeChart.Axes.Left.Grid.Visible = true;
            FirstOrderResidualTeeChart.Axes.Left.Grid.DrawEvery = 2;
            FirstOrderResidualTeeChart.Axes.Left.MinorGrid.Visible = false;
            FirstOrderResidualTeeChart.Axes.Left.Minimum = -0.10;
            FirstOrderResidualTeeChart.Axes.Left.Maximum = 0.10;
            FirstOrderResidualTeeChart.Axes.Left.Labels.Separation = 50;
            FirstOrderResidualTeeChart.Legend.Visible = false;

            FirstOrderResidualTeeChart.Walls.Back.Brush.Visible = true;
            FirstOrderResidualTeeChart.Walls.Back.Brush.Color = Color.FromArgb(255, 25, 25, 25);
            FirstOrderResidualTeeChart.Walls.Back.Brush.Gradient.Visible = false;

            FirstOrderResidualTeeChart.Walls.Back.Transparent = false;

            FirstOrderResidualTeeChart.Walls.Bottom.Pen.Visible = false;
            FirstOrderResidualTeeChart.Walls.Bottom.Size = 5;
            FirstOrderResidualTeeChart.Walls.Left.Pen.Visible = false;
            FirstOrderResidualTeeChart.Walls.Left.Size = 5;

            fastLine = new FastLine[1];

            fastLine[0] = new FastLine(FirstOrderResidualTeeChart.Chart);

            fastLine[0].Title = "Base Line";
            fastLine[0].Color = Color.FromRgb(255, 255, 255);
            fastLine[0].XValues.Order = ValueListOrder.Ascending;

            fastLine[0].LinePen.Width = 2;

            fastLine[0].Visible = false;

            fastLine[0].VertAxis = VerticalAxis.Left;
            fastLine[0].Visible = true;
            fastLine[0].ShowInLegend = false;

            FirstOrderResidualTeeChart.Series.Add(fastLine[0]);

            Steema.TeeChart.WPF.Styles.Series pp = FirstOrderResidualTeeChart.Series[0];

            pp.Clear();

            // Add points
            pp.Add(FirstOrderResidualTeeChart.Axes.Bottom.Minimum, 0);

            // Add second end
            pp.Add(FirstOrderResidualTeeChart.Axes.Bottom.Maximum, 0);

            PointListLineResidual = new Points(FirstOrderResidualTeeChart.Chart);

            PointListLineResidual.Color = MediaColorFromDrawingColor(System.Drawing.Color.LightSkyBlue);
            PointListLineResidual.Pointer.Color = MediaColorFromDrawingColor(System.Drawing.Color.LightSkyBlue);
            PointListLineResidual.Pointer.Style = PointerStyles.Circle;
            PointListLineResidual.LinePen.Visible = false;
            PointListLineResidual.Pointer.HorizSize = 2;
            PointListLineResidual.Pointer.VertSize = 2;
            PointListLineResidual.Pointer.Pen.Width = 0;
            PointListLineResidual.Pointer.Pen.Visible = false;
        
        }

        void InitializeTempCompPolyResidualsChart()
        {
            SecondOrderResidualTeeChart.Aspect.View3D = false;
            SecondOrderResidualTeeChart.Header.Visible = false;
            SecondOrderResidualTeeChart.Aspect.View3D = false;
            SecondOrderResidualTeeChart.Aspect.ZOffset = 0;

            SecondOrderResidualTeeChart.Zoom.Allow = false;
            SecondOrderResidualTeeChart.Panel.MarginUnits = PanelMarginUnits.Percent;
            SecondOrderResidualTeeChart.Panel.MarginTop = 2;
            SecondOrderResidualTeeChart.Panel.MarginBottom = 0;
            SecondOrderResidualTeeChart.Panel.MarginLeft = 0;
            SecondOrderResidualTeeChart.Panel.MarginRight = 0;
            SecondOrderResidualTeeChart.Panel.Gradient.Visible = false;

            SecondOrderResidualTeeChart.Background = System.Windows.Media.Brushes.Black;

            SecondOrderResidualTeeChart.Panel.Bevel.Outer = BevelStyles.None;
            SecondOrderResidualTeeChart.Panel.Bevel.Inner = BevelStyles.None;
            SecondOrderResidualTeeChart.Panel.Transparent = false;

            SecondOrderResidualTeeChart.Panel.Brush.Color = System.Windows.Media.Colors.Transparent;

            SecondOrderResidualTeeChart.Axes.Bottom.Labels.Separation = 50;
            SecondOrderResidualTeeChart.Axes.Bottom.Automatic = false;
            SecondOrderResidualTeeChart.Axes.Bottom.Title.Caption = "Fluid Temperature (°C)";
            SecondOrderResidualTeeChart.Axes.Bottom.Ticks.Visible = true;
            SecondOrderResidualTeeChart.Axes.Bottom.Grid.Visible = true;
            SecondOrderResidualTeeChart.Axes.Bottom.MinorGrid.Visible = true;
            SecondOrderResidualTeeChart.Axes.Bottom.Labels.ValueFormat = "0.00";
            SecondOrderResidualTeeChart.Axes.Bottom.Minimum = 20;
            SecondOrderResidualTeeChart.Axes.Bottom.Maximum = 30;

            SecondOrderResidualTeeChart.Axes.Left.Automatic = false;
            SecondOrderResidualTeeChart.Axes.Left.Title.Caption = "Residual Refractive Index";
            SecondOrderResidualTeeChart.Axes.Left.Ticks.Visible = true;
            SecondOrderResidualTeeChart.Axes.Left.Labels.Font.Color = System.Windows.Media.Colors.Black;
            SecondOrderResidualTeeChart.Axes.Left.Labels.Visible = true;
            SecondOrderResidualTeeChart.Axes.Left.Labels.ValueFormat = "0.00E-5";
            SecondOrderResidualTeeChart.Axes.Left.Grid.Visible = true;
            SecondOrderResidualTeeChart.Axes.Left.Grid.DrawEvery = 2;
            SecondOrderResidualTeeChart.Axes.Left.MinorGrid.Visible = false;
            SecondOrderResidualTeeChart.Axes.Left.Minimum = -0.10f;
            SecondOrderResidualTeeChart.Axes.Left.Maximum = 0.10f;
            SecondOrderResidualTeeChart.Axes.Left.Labels.Separation = 50;
            SecondOrderResidualTeeChart.Legend.Visible = false;

            SecondOrderResidualTeeChart.Walls.Back.Brush.Visible = true;
            SecondOrderResidualTeeChart.Walls.Back.Brush.Color = Color.FromArgb(255, 25, 25, 25);
            SecondOrderResidualTeeChart.Walls.Back.Brush.Gradient.Visible = false;

            SecondOrderResidualTeeChart.Walls.Back.Transparent = false;

            SecondOrderResidualTeeChart.Walls.Bottom.Pen.Visible = false;
            SecondOrderResidualTeeChart.Walls.Bottom.Size = 5;
            SecondOrderResidualTeeChart.Walls.Left.Pen.Visible = false;
            SecondOrderResidualTeeChart.Walls.Left.Size = 5;

            fastLine = new FastLine[1];

            fastLine[0] = new FastLine(SecondOrderResidualTeeChart.Chart);

            fastLine[0].Title = "Base Line";
            fastLine[0].Color = Color.FromRgb(255, 255, 255);
            fastLine[0].XValues.Order = ValueListOrder.Ascending;

            fastLine[0].LinePen.Width = 2;

            fastLine[0].Visible = false;

            fastLine[0].VertAxis = VerticalAxis.Left;
            fastLine[0].Visible = true;
            fastLine[0].ShowInLegend = false;

            SecondOrderResidualTeeChart.Series.Add(fastLine[0]);

            Steema.TeeChart.WPF.Styles.Series pp = SecondOrderResidualTeeChart.Series[0];

            pp.Clear();

            // Add points
            pp.Add(SecondOrderResidualTeeChart.Axes.Bottom.Minimum, 0);

            // Add second end
            pp.Add(SecondOrderResidualTeeChart.Axes.Bottom.Maximum, 0);

            PointListPolyResidual = new Points(SecondOrderResidualTeeChart.Chart);

            PointListPolyResidual.Color = MediaColorFromDrawingColor(System.Drawing.Color.LawnGreen);
            PointListPolyResidual.Pointer.Color = MediaColorFromDrawingColor(System.Drawing.Color.LawnGreen);
            PointListPolyResidual.Pointer.Style = PointerStyles.Circle;
            PointListPolyResidual.LinePen.Visible = false;
            PointListPolyResidual.Pointer.HorizSize = 2;
            PointListPolyResidual.Pointer.VertSize = 2;
            PointListPolyResidual.Pointer.Pen.Width = 0;
            PointListPolyResidual.Pointer.Pen.Visible = false;
        }
        
        private System.Windows.Media.Color MediaColorFromDrawingColor(System.Drawing.Color clr)
        {
            return System.Windows.Media.Color.FromArgb(clr.A, clr.R, clr.G, clr.B);
        }



        /// <summary>
        ///   This method will call itself at 
        ///   timer interval.
        /// </summary>
        /// <param name="State"></param>
        private void mTestTimer_Tick(Object State)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_VM.PumpConnectInfo.Connected)
                {
                    prevTime = DateTime.Now;
                    AnimateSeries(ref teeChart);

                    ProfilingTeeChart.Series[0].Visible = _VM.ProfileConcentration && !hiddenA;
                    ProfilingTeeChart.Series[1].Visible = _VM.ProfileRefractiveIndex && !hiddenA;
                    ProfilingTeeChart.Series[2].Visible = false;
                    ProfilingTeeChart.Series[3].Visible = _VM.ProfileFluidTemp && !hiddenA;
                    
                    ProfilingTeeChart.Series[4].Visible = _VM.ProfileConcentration && !hiddenB;
                    ProfilingTeeChart.Series[5].Visible = _VM.ProfileRefractiveIndex && !hiddenB;
                    ProfilingTeeChart.Series[6].Visible = false;
                    ProfilingTeeChart.Series[7].Visible = _VM.ProfileFluidTemp && !hiddenB;

                    CurvesTeeChart.Series[0].Visible = _VM.CurvesDarkRead && !curveshiddenA;
                    CurvesTeeChart.Series[1].Visible = _VM.CurvesLightRead && !curveshiddenA;
                    CurvesTeeChart.Series[2].Visible = _VM.CurvesDelta && !curveshiddenA;
                    CurvesTeeChart.Series[3].Visible = _VM.CurvesAirRead && !curveshiddenA;
                    CurvesTeeChart.Series[4].Visible = _VM.CurvesTIR && !curveshiddenA;
                    CurvesTeeChart.Series[5].Visible = _VM.CurvesTIR_FirstDir && !curveshiddenA;

                    CurvesTeeChart.Series[6].Visible = _VM.CurvesDarkRead && !curveshiddenB;
                    CurvesTeeChart.Series[7].Visible = _VM.CurvesLightRead && !curveshiddenB;
                    CurvesTeeChart.Series[8].Visible = _VM.CurvesDelta && !curveshiddenB;
                    CurvesTeeChart.Series[9].Visible = _VM.CurvesAirRead && !curveshiddenB;
                    CurvesTeeChart.Series[10].Visible = _VM.CurvesTIR && !curveshiddenB;
                    CurvesTeeChart.Series[11].Visible = _VM.CurvesTIR_FirstDir && !curveshiddenB;


                    if (_VM.CurvesShownA || _VM.CurvesShownB)
                    {
                        TIRTeeChart.Legend.Visible = true;
                        TIRTeeChart.Invalidate();
                    }
                    else
                    {
                        TIRTeeChart.Legend.Visible = false;
                    }

                }
                else
                {
                    foreach (Steema.TeeChart.WPF.Styles.Series points in teeChart.Series)
                    {
                        if (points.XValues.Count > 0)
                        {
                            points.Clear();
                            teeChart.Axes.Bottom.SetMinMax(0, rtGraphXAxisLenth);
                            teeChart.Invalidate();
                        }

                    }
                }
            }));
        }

        private void AnimateSeries(ref Steema.TeeChart.WPF.TChart chart)
        {
            chart.AutoRepaint = false;

            double queuedPoint;

            bool shouldRefresh = false;

            if (_stitchIndexes == null)
            {
                _stitchIndexes = new System.Collections.Generic.Queue<uint>[4];
                foreach (int i in Enumerable.Range(0, 4))
                {
                    _stitchIndexes[i] = new System.Collections.Generic.Queue<uint>();
                }
            }

            // Dequeue single value from each queue per series
            if (_VM.PumpConnectInfo.Connected && !_VM.DisableRealtimeGraph)
            {
                do
                {
                    int i = 0;
                    string fname;
                    string line1;
                    StringBuilder csvLine = new StringBuilder();
                    bool WriteCSVLine;

                    WriteCSVLine = _VM.RecordingToCSV;

                    if (WriteCSVLine)
                    {
                        csvLine.Append(String.Format(Utility.CurrentCultureInfo, "{0:F3}", _VM.RecordingTime)
                        + Utility.Separator);
                        DateTime CSVRecordingDateTime = new DateTime(_VM.RecordingTimeTicks);
                        csvLine.Append(String.Format(Utility.CurrentCultureInfo, "{0}", CSVRecordingDateTime.ToString())
                            + Utility.Separator);
                        _VM.RecordingTime += rtGraphSampleRateSeconds;
                        _VM.RecordingTimeTicks += rtGraphSampleRateSecondsTicks;
                    }

                    KeyValuePair<uint, double>[] plotPoints = _VM.PlotTrace.GetPlotPoints();
                    uint seriesIndex = 0;

                    foreach (Steema.TeeChart.WPF.Styles.Series points in chart.Series)
                    {
                        queuedPoint = plotPoints[i].Value;

                        try
                        {
                            seriesIndex = double.IsNaN(queuedPoint) && _stitchIndexes[i].Count > 0 ? _stitchIndexes[i].Last() + 1 : plotPoints[i].Key;
                        }
                        catch (Exception )
                        {
#if DEBUG
                            System.Diagnostics.Debugger.Break();
#endif
                            throw;
                        }

                        try
                        {
                            shouldRefresh = true;
                            int nextIndex = _stitchIndexes[i].ToList().IndexOf(seriesIndex);

                            if ((nextIndex >= 0) && (points.YValues.Count > nextIndex)
                                        && _stitchIndexes[i].ToArray().Contains(plotPoints[i].Key))
                            {
                                points.YValues[nextIndex] = queuedPoint;

                                points.SetNull(nextIndex, false); // Added so the line would be plotted after power cycling and reconnecting.
                            }
                            else if (points.Count > rtGraphXAxisLenth)
                            {
                                // Dequeue
                                points.Delete(0, 1, true);

                                points.Add(queuedPoint);

                                _stitchIndexes[i].Dequeue();
                                _stitchIndexes[i].Enqueue(seriesIndex);
                            }
                            else
                            {
                                points.Add(queuedPoint);

                                _stitchIndexes[i].Enqueue(seriesIndex);
                            }
                        }
                        catch (Exception )
                        {
#if DEBUG
                            System.Diagnostics.Debugger.Break();
#endif
                            throw;
                        }

                        if (WriteCSVLine && points.Count > (_VM.NUM_POINTS_DELAY * 2))
                        {
                            line1 = points.YValues.Value[points.Count - (_VM.NUM_POINTS_DELAY * 2)].ToString();

                            if (!double.IsNaN(points.YValues.Value[points.Count - (_VM.NUM_POINTS_DELAY * 2)]))
                            {
                                this.trace_values[i] = String.Format(line1 + Utility.Separator,
                                    1);
                            }
                            else
                            {
                                this.trace_values[i] = Utility.Separator;
                            }
                        }

                        i++;
                    }

                    if (_VM.RecordingToCSV && WriteCSVLine)
                    {
                        csvLine.Append(trace_values[0]);
                        csvLine.Append(trace_values[1]);
                        csvLine.Append(trace_values[3]);
                        csvLine.Append(trace_values[2]);

                        if (RealtimeRecordPeriod == -1) // initialize
                        {
                            float duration = _VM.RealtimeRecordPeriod / _VM.RealtimeRecordPeriodIntervals;
                            RealtimeRecordPeriod = (int)duration;
                            Logging.Info("AnimateSeries() RealtimeRecordPeriod=" + _VM.RealtimeRecordPeriod.ToString());
                        }

                        if (_VM.RecordRealtimeIndefinitely
                            || _VM.RecordingTime <= _VM.RealtimeRecordDuration)
                        {
                            if ((RecordWriteCount % RealtimeRecordPeriod) == 0 || RecordWriteCount == 0)
                            {
                                if (mWriteToCSVExceptionMsg.Length>0)
                                {
                                    _VM.WriteToCSVException(mWriteToCSVExceptionMsg);
                                    mWriteToCSVExceptionMsg = "";
                                }
                                fname = _VM.CSVRecordingFilename;
                                csvLine.Append("\r\n");
                                string line = csvLine.ToString();
                                // Each line is written after the one before it, so the rows keep their order.
                                CSVRecording_task = CSVRecording_task.ContinueWith(t =>
                                {
                                    CSVRecording_mutex.WaitOne();
                                    WriteToCSV(fname, line);
                                    CSVRecording_mutex.ReleaseMutex();
                                });
                                RecordWriteCount = 0;
                            }
                            RecordWriteCount++;
                        }
                        else
                        {
                            Logging.Info("AnimateSeries() RecordingToCSV end");
                            _VM.RecordingToCSV = false;
                            _VM.ShowRealtimeRecordTime = false;
                            RecordWriteCount = 0;
                            RealtimeRecordPeriod = -1;
                            _VM.RefreshUI();
                        }
                    }
                    else
                    {
                        RecordWriteCount = 0;
                        RealtimeRecordPeriod = -1;
                    }

                    if (_VM.RecordingCurvesToCSV)
                    {
                        if (RecordCurvesPeriod == -1) // initialize
                        {
                            float duration = _VM.RecordCurvesPeriod / _VM.RecordCurvesPeriodIntervals;
                            RecordCurvesPeriod = (int)duration;
                            Logging.Info("AnimateSeries() RecordCurvesRecordPeriod=" + _VM.RecordCurvesPeriod.ToString());
                        }

                        if (_VM.RecordCurvesIndefinitely
                            || _VM.RecordingCurvesTime <= _VM.RecordCurvesDuration)
                        {
                            if ((RecordCurvesWriteCount % RecordCurvesPeriod) == 0 
                                || RecordCurvesWriteCount == 0)
                            {
                                csvLine.Append("\r\n");
                                Logging.Info("AnimateSeries() RecordingCurvesToCSV  RecordingCurvesTime="
                                    + String.Format("{0:F1}", _VM.RecordingCurvesTime));

                                _VM.CurvesReadWriteData(_VM.RecordingCurvesTime);
                                RecordCurvesWriteCount = 0;
                            }
                            _VM.RecordingCurvesTime += rtGraphSampleRateSeconds;
                            RecordCurvesWriteCount++;
                        }
                        else
                        {
                            Logging.Info("AnimateSeries() RecordingCurvesToCSV end");
                            _VM.RecordingCurvesToCSV = false;
                            _VM.ShowCurvesRecordTime = false;
                            RecordCurvesWriteCount = 0;
                            RecordCurvesPeriod = -1;
                            _VM.RefreshUI();
                        }
                    }
                    else
                    {
                        RecordCurvesPeriod = -1;
                        RecordCurvesWriteCount = 0;
                    }

                } while (_VM.PlotTrace.GetQueueLength(0) > _VM.NUM_POINTS_DELAY);
            }


            if (shouldRefresh)
            {
                if (_VM.PumpConnectInfo.Connected)
                {
                    teeChart.Legend.Visible = true;
                }

                if (_VM.LowRealtimeRefreshRate)
                {
                    if (flip)
                    {
                        chart.Invalidate();
                        flip = false;
                    }
                    else
                    {
                        if (flipCount >= 5)
                        {
                            flip = true;
                            flipCount = 0;
                        }
                        else
                        {
                            flipCount++;
                        }
                    }
                }
                else if (!_VM.ManualRealtimeRefreshRate)
                {
                    chart.Invalidate();
                }
            }
        }

        public void WriteToCSV(string filename, string line)
        {
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(line);
                        sw.Close();
                    }
                }
                mWriteToCSVExceptionMsg = "";

            }
            catch (Exception e)
            { 
                mWriteToCSVExceptionMsg = e.Message;
            }
        }

        private void PreviewText(object sender, TextCompositionEventArgs e)
        {
            UInt32 result;
            if (UInt32.TryParse(e.Text, out result))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void FloatsOnly(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !Utility.TextBoxDoubleValidator.IsValid(e.Text);
        }

        private void NumericOnly(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            e.Handled = IsTextNumeric(e.Text);
        }
        private static bool IsTextNumeric(string str)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^0-9]");
            return reg.IsMatch(str);
        }
    }
}

/*
 * Builds the temperature compensation charts of the main window from RI and temperature samples.
 * Save_RI_and_Temperature_ForGraphs stores each accepted sample in TempComp_PlotPoints, and
 * Write_RI_and_Temperature_ToGraphs copies the samples not yet drawn into
 * TempComp_PlotPoints_Working and onto PointList. The fitting path, taken when
 * GenerateMonitorCoeff_Checked is set, then fits first- and second-order polynomials and plots
 * residuals; the monitor path only plots. Either path can append the new rows to a log file.
 * SetupTempCompContinue reads a fitting-path log back to resume a run, and OnTestTCCButton_Click
 * replays one with its logged coefficients. ClearTempCompPoints resets charts and state before a
 * run, and StartGenerateTempCompCoeff creates the sampling and drawing timers.
 */
namespace GALRAVIO.Views
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using Steema.TeeChart.WPF.Styles;
    using GALRAVIO.Models;
    using GALRAVIO.ViewModels;
    using GALRAVIO.Log;
    using GALRAVIO.Helpers;
    using GALRAVIO.Properties;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stores one sample and returns true when the graphs should be redrawn; false means the
        /// sample was dropped. In the fitting path samples accumulate until their count passes
        /// MaxTCCPoints, which ends the run. In the monitor path the history rolls once the chart
        /// is full.
        /// </summary>
        private bool Save_RI_and_Temperature_ForGraphs(float _ri_raw, float _ri, float _temp, uint runningSec)
        {
            bool b_draw_need = false; //returns true if graph needs to be draw

            Logging.Info("Save_RI_and_Temperature_ForGraphs() runningSec=" + runningSec + " _ri_raw=" + _ri_raw + " _ri=" + _ri + " _temp=" + _temp);

            // The limit is measured on PointList, the points already drawn: with more than
            // MaxTCCPoints drawn, no sample is stored in either path.
            if (PointList.Count > MaxTCCPoints)
            {
                return false;
            }
            // RangeCheck is given the raw RI, not the corrected value.
            if (RangeCheck(_temp, _ri_raw) == false)
            {
                if (Logging.IfLogging()) Logging.Error("TempCompensationView.Save_RI_and_Temperature_ForGraphs() value out of range: _ri=" + _ri + " _temp=" + _temp);
                return false;
            }

            if (_VM.GenerateMonitorCoeff_Checked)
            {
                //Monitor Coeff
                TempComp_PlotPoints.Add(_temp, _ri_raw, _ri, runningSec);

                //Stop after Max Points Count
                if (TempComp_PlotPoints.Count > MaxTCCPoints)
                {
                    // Reaching the limit ends the run. Both timers are disposed so no further
                    // sampling or drawing ticks are scheduled, the user is told, and the view
                    // model's start/stop handler is called with null. The sample that crossed the
                    // limit stays stored and is still reported for drawing.
                    if (mTempCompTimer != null)
                        mTempCompTimer.Dispose();
                    if (mTempCompGraphTimer != null)
                        mTempCompGraphTimer.Dispose();
                    Logging.Info("TempCompensationView.Save_RI_and_Temperature_ForGraphs() End of Generation! Reached maximum points! " + MaxTCCPoints);
                    MessageBox.Show(this, "Generation stopped! Reached maximum points for graph: " + MaxTCCPoints, "Generate Coefficients Task", MessageBoxButton.OK, MessageBoxImage.Information);
                    _VM.OnGenerateCoeff_StartStop_Click(null);
                }
                b_draw_need = true;
            }
            else
            {
                // When the monitor chart is full, every drawn point is deleted from PointList, but
                // each stored collection loses only its oldest sample. The draw loop starts at
                // Working's count, so it then copies only what was added since, and the chart
                // rebuilds from those points.
                if (PointList.Count >= MaxTCCPoints)
                {
                    PointList.Delete(0, PointList.Count, true);
                    TempComp_PlotPoints.RemoveAt(0);
                    TempComp_PlotPoints_Working.RemoveAt(0);
                }
                TempComp_PlotPoints.Add(_temp, _ri_raw, _ri, runningSec);
                b_draw_need = true;
            }
            return b_draw_need;
        }
        /// <summary>
        /// Copies the samples past the end of TempComp_PlotPoints_Working into Working and onto
        /// PointList, then hands Working to the path's plot method. lastPoints is Working's count
        /// before the copy, so the plot method logs only the rows added by this call. The fitting
        /// path plots raw RI and widens the tracked extents. The monitor path plots the stored RI
        /// and leaves the extents alone.
        /// </summary>
        private void Write_RI_and_Temperature_ToGraphs()
        {
            int lastPoints = TempComp_PlotPoints_Working.Count;
            if (_VM.GenerateMonitorCoeff_Checked)
            {
                for (int i = TempComp_PlotPoints_Working.Count; i < TempComp_PlotPoints.Count; i++)
                {
                    var _plotPoint = TempComp_PlotPoints.GetAt(i);
                    TempComp_PlotPoints_Working.Add(_plotPoint);
                    PointList.Add(_plotPoint.Temp, _plotPoint.RI_raw);
                    // Minimum and maximum are tested apart, so after the reset sentinels (120 and
                    // -20) the first point sets both.
                    if (_plotPoint.Temp < TempAxis_Mininum)
                    {
                        // Each extent gets a margin beyond the point: 0.1 degree for temperature
                        // and 0.00001 for RI. A first point at 25.0 degrees and RI 1.33 sets the
                        // temperature extents to about 24.9 and 25.1, and the RI extents to
                        // 1.32999 and 1.33001.
                        TempAxis_Mininum = _plotPoint.Temp - .1f;
                    }
                    if (_plotPoint.Temp > TempAxis_Maximum)
                    {
                        TempAxis_Maximum = _plotPoint.Temp + .1f;
                    }
                    if (_plotPoint.RI_raw < RIAxis_Mininum)
                    {
                        RIAxis_Mininum = _plotPoint.RI_raw - .00001;
                    }
                    if (_plotPoint.RI_raw > RIAxis_Maximum)
                    {
                        RIAxis_Maximum = _plotPoint.RI_raw + .00001;
                    }
                }
                Plot_Points(TempComp_PlotPoints_Working, lastPoints);
            }
            else
            {
                for (int i = TempComp_PlotPoints_Working.Count; i < TempComp_PlotPoints.Count; i++)
                {
                    var _plotPoint = TempComp_PlotPoints.GetAt(i);
                    TempComp_PlotPoints_Working.Add(_plotPoint);
                    PointList.Add(_plotPoint.Temp, _plotPoint.RI);
                }
                Plot_MonitorPoints(TempComp_PlotPoints_Working, lastPoints);
            }
        }
        /// <summary>
        /// Redraws the fitting-path charts after new samples were copied. Fits run once more than
        /// ten points are drawn and the coefficient tab is shown. Between four and nine points the
        /// main chart uses fixed axes; from ten on it scales automatically. When saving is on, the
        /// rows from lastPoints onward are appended to the log file. lastPoints must be the sample
        /// count drawn before this batch, as Write_RI_and_Temperature_ToGraphs supplies it.
        /// </summary>
        private void Plot_Points(TCCPlotPoints plotPoints, int lastPoints)
        {
            bool _cnt1000 = false;
            // Profiling covers only the call where the drawn count reaches the threshold, which
            // then moves up by 1000, for example from 1000 to 2000. ClearResidualCharts also sets
            // the threshold to zero.
            if (PointList.Count >= profileLast1000)
            {
                _cnt1000 = true;
                TimeProfiler.StartTimeProfiler("TempComp_AddPoint", "Points=" + PointList.Count);
                profileLast1000 += 1000;
            }

            //graph x,y range
            double _dRIAxisMinimum = RIAxis_Mininum;
            // These are local copies of the tracked extents, which
            // Write_RI_and_Temperature_ToGraphs has already widened to cover every drawn point.
            double _dRIAxisMaximum = RIAxis_Maximum;
            double _dTempAxisMinimum = TempAxis_Mininum;
            double _dTempAxisMaximum = TempAxis_Maximum;

            //Houston, we have a fit!!! Fit Points = OrderedPair(Temp, RIPts) now known to be valid.
            if (PointList.Count > 10 && _VM.CurrentTabSelection==eGC_TabMode.TCC_COEFF)
            {
                //=========  First Order =========
                var firstOrderFit = new GALRAVIO.Helpers.PolyFit(plotPoints.TemperatureAdjusted.ToArray(), plotPoints.RI_raw.ToArray(), 1);
                // Fits run in shifted coordinates. TemperatureAdjusted is paired with raw RI, and
                // every x value passed to or taken from a fit is moved 20 degrees against the
                // chart axis, as the shifts around each Fit call and in the residual helpers show.
                // Coeff[0] is the intercept and Coeff[1] the slope, as the residual formula below
                // uses them; the slope becomes the generated first-order C1.
                var coeffFirstOrder = firstOrderFit.Coeff.ToList();
                _VM.TCCFirstOrderC1_Generated = (float)(coeffFirstOrder[1]);
                tmp_fitPoints1stOrder1 = coeffFirstOrder[1];

                //Generated First Order Fit
                xFitLineValues[0] = _dTempAxisMinimum - 20;
                // The line needs only its two ends: the extents shifted into fit coordinates, so
                // 21.9 to 28.1 on the chart becomes 1.9 to 8.1. The loop below shifts them back by
                // 20; xFitLineValues must hold at least these two entries.
                xFitLineValues[1] = _dTempAxisMaximum - 20;
                yFitLineValues = firstOrderFit.Fit(xFitLineValues);

                Series _series0 = TempCompTeeChart.Series[0];
                _series0.Clear();
                for (int i = 0; i < xFitLineValues.Count(); i++)
                {
                    var x = xFitLineValues[i] + 20;
                    var y = yFitLineValues[i];
                    _series0.Add(x, y);
                }
                // Residual lists and the residual y range are rebuilt on every fit, because each
                // fit recomputes the coefficients and with them every residual.
                ClearResidualCharts();

                //Residual calculation for First Order
                Series firstOrderResidualSeries = FirstOrderResidualTeeChart.Series[0];
                firstOrderResidualSeries.Clear();
                firstOrderResidualSeries.Add(_dTempAxisMinimum, 0); //first point on zero line
                firstOrderResidualSeries.Add(_dTempAxisMaximum, 0); //second point on zero line
                // Each residual is the raw RI minus the line's value at that point's shifted
                // temperature. Add_LineResidual scales it and plots it at the chart temperature.
                for (int i = 0; i < plotPoints.Count; i++)
                {
                    //Line calc
                    double x = plotPoints.TemperatureAdjusted[i];
                    double yActual = plotPoints.RI_raw[i];
                    // With intercept 1.3330 and slope -0.0002, a point at shifted temperature 5 is
                    // expected at 1.3320. A measured 1.33203 leaves a residual of 0.00003, which
                    // is plotted as 3.
                    double yCalculated = coeffFirstOrder[0] + coeffFirstOrder[1] * x;
                    double dResidual = yActual - yCalculated;
                    Add_LineResidual(x, dResidual);
                }

                //=========  Second Order =========
                var polyFit = new GALRAVIO.Helpers.PolyFit(plotPoints.TemperatureAdjusted.ToArray(), plotPoints.RI_raw.ToArray(), 2);
                // The second-order fit uses the same data. Coeff[2] is the square term and
                // Coeff[1] the linear term, as the residual formula below uses them. Its C1 and C2
                // are separate from the first-order C1.
                var coeff = polyFit.Coeff.ToList();
                _VM.TCCSecondOrderC1_Generated = (float)(coeff[1]);
                _VM.TCCSecondOrderC2_Generated = (float)(coeff[2]);

                // These tmp_ values are what the log rows carry. Each row therefore holds the
                // coefficients current when the row is written.
                tmp_fitPoints2ndOrder2 = coeff[2];
                tmp_fitPoints2ndOrder1 = coeff[1];

                //temperature is offset by 20: -20 to +100
                xPolyFitLineValues = new double[101];
                yPolyFitLineValues = new double[101];
                // The curve is sampled in steps of one hundredth of the temperature span. For axes
                // 20 to 30 the step is 0.1 degree. The 101 samples run from the minimum to the
                // maximum.
                double _dSecondOrderGraphXstep = (_dTempAxisMaximum - _dTempAxisMinimum) / 100;
                for (int i = 0; i < 101; i++)
                {
                    // The x samples are in fit coordinates, 20 below the chart temperature, and
                    // are shifted back when added to series 1.
                    xPolyFitLineValues[i] = _dTempAxisMinimum - 20 + _dSecondOrderGraphXstep * i;
                }
                yPolyFitLineValues = polyFit.Fit(xPolyFitLineValues);

                //Generated Second Order Fit
                Series _series1 = TempCompTeeChart.Series[1];
                _series1.Clear();
                for (int i = 0; i < xPolyFitLineValues.Count(); i++)
                {
                    var x = xPolyFitLineValues[i] + 20;
                    var y = yPolyFitLineValues[i];
                    _series1.Add(x, y);
                }

                //Residual calculation for Second Order
                Series secondOrderResidualSeries = SecondOrderResidualTeeChart.Series[0];
                // Second-order residuals follow the first-order pattern, measured against c2·x² +
                // c1·x + c0.
                secondOrderResidualSeries.Clear();
                secondOrderResidualSeries.Add(_dTempAxisMinimum, 0); //first point
                secondOrderResidualSeries.Add(_dTempAxisMaximum, 0); //second point
                for (int i = 0; i < plotPoints.Count; i++)
                {
                    //Poly calc
                    double x = plotPoints.TemperatureAdjusted[i];
                    double yActual = plotPoints.RI_raw[i];
                    double yCalculated = coeff[2] * Math.Pow(x, 2) + coeff[1] * x + coeff[0];
                    double dResidual = yActual - yCalculated;
                    Add_2ndOrderResidual(x, dResidual);
                }
            }
            // Between four and nine drawn points the main chart keeps manual axes. A bound is
            // pushed out only when a tracked extent falls outside it, and then all four bounds are
            // reset to the extents padded by TemperatureStep and RIStep. This can also narrow a
            // side that was not exceeded. With three or fewer points the axes stay as
            // ClearTempCompPoints left them.
            if (PointList.Count > 3 && PointList.Count < 10)
            {
                bool b_expand = false;
                if (_dTempAxisMinimum < TempCompTeeChart.Axes.Bottom.Minimum)
                {
                    TempCompTeeChart.Axes.Bottom.Minimum = _dTempAxisMinimum - TemperatureStep;
                    b_expand = true;
                }
                if (_dTempAxisMaximum > TempCompTeeChart.Axes.Bottom.Maximum)
                {
                    TempCompTeeChart.Axes.Bottom.Maximum = _dTempAxisMaximum + TemperatureStep;
                    b_expand = true;
                }
                if (_dRIAxisMinimum < TempCompTeeChart.Axes.Left.Minimum)
                {
                    TempCompTeeChart.Axes.Left.Minimum = _dRIAxisMinimum - RIStep;
                    b_expand = true;
                }
                if (_dRIAxisMaximum > TempCompTeeChart.Axes.Left.Maximum)
                {
                    TempCompTeeChart.Axes.Left.Maximum = _dRIAxisMaximum + RIStep;
                    b_expand = true;
                }
                if (b_expand)
                {
                    //apply steps for pretty chart
                    TempCompTeeChart.Axes.Bottom.Minimum = _dTempAxisMinimum - TemperatureStep;
                    TempCompTeeChart.Axes.Bottom.Maximum = _dTempAxisMaximum + TemperatureStep;
                    TempCompTeeChart.Axes.Left.Minimum = _dRIAxisMinimum - RIStep;
                    TempCompTeeChart.Axes.Left.Maximum = _dRIAxisMaximum + RIStep;
                }
            }

            //Finish auto scale
            if (PointList.Count >= 10)
            {
                // From ten points on, the main chart scales itself. The check makes the switch
                // happen once, and the zero increments clear the fixed label steps that
                // SetupTempCompContinue sets. Only the bottom-axis limits are copied to the
                // residual charts, so their temperature axes line up with the main chart while
                // their y ranges stay with UpdateResidualCharts_YAxis.
                if (!TempCompTeeChart.Axes.Bottom.Automatic || !TempCompTeeChart.Axes.Left.Automatic)
                {
                    TempCompTeeChart.Axes.Bottom.Automatic = true;
                    TempCompTeeChart.Axes.Left.Automatic = true;
                    TempCompTeeChart.Axes.Bottom.Increment = 0;
                    TempCompTeeChart.Axes.Left.Increment = 0;
                }
                FirstOrderResidualTeeChart.Axes.Bottom.Minimum = TempCompTeeChart.Axes.Bottom.Minimum;
                FirstOrderResidualTeeChart.Axes.Bottom.Maximum = TempCompTeeChart.Axes.Bottom.Maximum;
                SecondOrderResidualTeeChart.Axes.Bottom.Minimum = TempCompTeeChart.Axes.Bottom.Minimum;
                SecondOrderResidualTeeChart.Axes.Bottom.Maximum = TempCompTeeChart.Axes.Bottom.Maximum;
            }

            //Save to a file for later processing
            if (_VM.GenCoeffSaveToFileChecked)
            {
                // File work is queued on the window's dispatcher and runs later, reading
                // plotPoints and the tmp_ coefficients as they are when it runs. The header is
                // written once while TCC_fileHeaderWritten is false and restarts the sample
                // counter at zero. It carries the INTERVAL and DURATION lines that
                // SetupTempCompContinue requires when reading the file back.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    using (StreamWriter sw = System.IO.File.AppendText(_VM.SaveTempCompFilename))
                    {
                        for (int i = lastPoints; i < plotPoints.Count; i++)
                        {
                            if (_VM.TCC_fileHeaderWritten == false)
                            {
                                HeaderInfo info = new HeaderInfo();
                                StringBuilder sb = new StringBuilder();
                                sb.AppendLine("INTERVAL," + _VM.Interval);
                                sb.AppendLine("DURATION," + _VM.Duration);
                                sw.Write(_VM.GenerateFileHeader(info, "TCC_GC", sb.ToString()));
                                TCC_samplecnt = 0;
                                _VM.TCC_fileHeaderWritten = true;
                            }
                            // Row layout: sample counter, seconds, temperature, raw RI,
                            // first-order C1, second-order C2, second-order C1. Every field but
                            // the last is followed by Utility.Separator and a space.
                            // SetupTempCompContinue reads fields 0 to 3 and OnTestTCCButton_Click
                            // reads fields 0 and 2 to 6 by these positions, so the order must
                            // stay.
                            sw.Write(TCC_samplecnt + Utility.Separator + " ");
                            sw.Write(plotPoints.Seconds[i] + Utility.Separator + " ");
                            sw.Write(plotPoints.Temperature[i] + Utility.Separator + " ");
                            sw.Write(plotPoints.RI_raw[i] + Utility.Separator + " ");
                            sw.Write(tmp_fitPoints1stOrder1 + Utility.Separator + " ");
                            sw.Write(tmp_fitPoints2ndOrder2 + Utility.Separator + " ");
                            sw.Write(tmp_fitPoints2ndOrder1);
                            sw.Write("\n");
                            TCC_samplecnt += 1;
                        }
                        sw.Close();
                    }
                }));
            }
            else
            {
                // With saving off the flag is cleared, so turning saving back on writes a fresh
                // header and restarts the counter in the file.
                _VM.TCC_fileHeaderWritten = false;
            }

            //Finish Time Profiler Point
            if (_cnt1000)
            {
                TimeProfiler.StopTimeProfiler("TempComp_AddPoint", true);
            }
        }

        /// <summary>
        /// Empties both residual point lists and sets the residual y range to zero on both charts,
        /// so UpdateResidualCharts_YAxis grows it again from the first residual. It also sets the
        /// profiling threshold of Plot_Points to zero.
        /// </summary>
        private void ClearResidualCharts()
        {
            PointListLineResidual.Clear();
            PointListPolyResidual.Clear();
            this.yResidualMinimum = 0;
            this.yResidualMaximum = 0;

            FirstOrderResidualTeeChart.Axes.Left.Maximum = this.yResidualMaximum;
            FirstOrderResidualTeeChart.Axes.Left.Minimum = this.yResidualMinimum;
            SecondOrderResidualTeeChart.Axes.Left.Maximum = this.yResidualMaximum;
            SecondOrderResidualTeeChart.Axes.Left.Minimum = this.yResidualMinimum;

            profileLast1000 = 0;
        }
        /// <summary>
        /// Keeps the residual y axis symmetric about zero and only ever widens it. A value beyond
        /// either limit sets the limits to plus and minus its magnitude with a 10 percent margin.
        /// For example, 3 gives -3.3 to 3.3, a later -5 gives -5.5 to 5.5, and a later 2 changes
        /// nothing.
        /// </summary>
        private void UpdateResidualCharts_YAxis(double val)
        {
            if (val > this.yResidualMaximum)
            {
                double step = val / 10;
                this.yResidualMaximum = val + step;
                this.yResidualMinimum = (-val - step);

                //things are changing so update Residual graphs.
                FirstOrderResidualTeeChart.Axes.Left.Maximum = this.yResidualMaximum;
                FirstOrderResidualTeeChart.Axes.Left.Minimum = this.yResidualMinimum;
                SecondOrderResidualTeeChart.Axes.Left.Maximum = this.yResidualMaximum;
                SecondOrderResidualTeeChart.Axes.Left.Minimum = this.yResidualMinimum;

                // Values are residuals already scaled by 100000, so a limit past 10 means a
                // residual beyond 0.0001. The labels then switch to an exponent format, and
                // nothing here switches them back.
                if (this.yResidualMaximum > 10)
                {
                    FirstOrderResidualTeeChart.Axes.Left.Labels.ValueFormat = "0.0E-5";
                    SecondOrderResidualTeeChart.Axes.Left.Labels.ValueFormat = "0.0E-5";
                }
            }
            else if (val < this.yResidualMinimum)
            {
                double step = -val / 10;
                this.yResidualMaximum = -val + step;
                this.yResidualMinimum = (val - step);

                //things are changing so update Residual graphs.
                FirstOrderResidualTeeChart.Axes.Left.Maximum = this.yResidualMaximum;
                FirstOrderResidualTeeChart.Axes.Left.Minimum = this.yResidualMinimum;
                SecondOrderResidualTeeChart.Axes.Left.Maximum = this.yResidualMaximum;
                SecondOrderResidualTeeChart.Axes.Left.Minimum = this.yResidualMinimum;

                if (this.yResidualMinimum < -10)
                {
                    FirstOrderResidualTeeChart.Axes.Left.Labels.ValueFormat = "0.0E-5";
                    SecondOrderResidualTeeChart.Axes.Left.Labels.ValueFormat = "0.0E-5";
                }
            }
        }
        /// <summary>
        /// Scales a first-order residual by 100000, so 0.000034 becomes 3.4. It then plots the
        /// value 20 degrees higher, at the chart temperature of a point whose fit temperature is
        /// temp.
        /// </summary>
        private void Add_LineResidual(double temp, double residual)
        {
            //decimal value - convert to integer
            double _val_int = residual * 100000;

            //graph temperature is centered temp + 20, residuals graph Temperature (20 degree offset)
            PointListLineResidual.Add(temp + 20, _val_int);
            UpdateResidualCharts_YAxis(_val_int);
        }
        /// <summary>
        /// Applies the same scaling and shift as Add_LineResidual to the second-order list; both
        /// charts share one y range.
        /// </summary>
        private void Add_2ndOrderResidual(double temp, double residual)
        {
            //decimal value - convert to integer
            double _val_int = residual * 100000;

            //graph temperature is centered temp + 20, residuals graph Temperature (20 degree offset)
            PointListPolyResidual.Add(temp + 20, _val_int);
            UpdateResidualCharts_YAxis(_val_int);
        }
        /// <summary>
        /// Monitor-path counterpart of Plot_Points: no fitting, only axis handling and optional
        /// logging of the rows from lastPoints onward. The bounds are read from the chart's current
        /// axes, not from tracked extents. Between four and nine points, each call therefore pads
        /// the current axes by one more step per side.
        /// </summary>
        private void Plot_MonitorPoints(TCCPlotPoints plotPoints, int lastPoints)
        {
            //record monitor RI points
            double _dRIAxisMinimum = TempCompTeeChart.Axes.Left.Minimum;
            double _dRIAxisMaximum = TempCompTeeChart.Axes.Left.Maximum;
            double _dTempAxisMinimum = TempCompTeeChart.Axes.Bottom.Minimum;
            double _dTempAxisMaximum = TempCompTeeChart.Axes.Bottom.Maximum;

            if (PointList.Count > 3 && PointList.Count < 10)
            {
                //within 3 of 10 min required to allow auto scale
                if (_dTempAxisMinimum < TempCompTeeChart.Axes.Bottom.Minimum)
                {
                    TempCompTeeChart.Axes.Bottom.Minimum = _dTempAxisMinimum - TemperatureStep; //steps for pretty formatted chart
                }
                if (_dTempAxisMaximum > TempCompTeeChart.Axes.Bottom.Maximum)
                {
                    TempCompTeeChart.Axes.Bottom.Maximum = _dTempAxisMaximum + TemperatureStep; //steps for pretty formatted chart
                }
                if (_dRIAxisMinimum < TempCompTeeChart.Axes.Left.Minimum)
                {
                    TempCompTeeChart.Axes.Left.Minimum = _dRIAxisMinimum - RIStepMonitor; //steps for pretty formatted chart
                }
                if (_dRIAxisMaximum > TempCompTeeChart.Axes.Left.Maximum)
                {
                    TempCompTeeChart.Axes.Left.Maximum = _dRIAxisMaximum + RIStepMonitor; //steps for pretty formatted chart
                }

                //apply steps for pretty chart
                TempCompTeeChart.Axes.Bottom.Minimum = _dTempAxisMinimum - TemperatureStep;
                TempCompTeeChart.Axes.Bottom.Maximum = _dTempAxisMaximum + TemperatureStep;
                TempCompTeeChart.Axes.Left.Minimum = _dRIAxisMinimum - RIStepMonitor;
                TempCompTeeChart.Axes.Left.Maximum = _dRIAxisMaximum + RIStepMonitor;
            }

            //Finish auto scale
            if (PointList.Count >= 10)
            {
                // From ten points the chart scales itself. Unlike Plot_Points, increments and
                // residual axes are left untouched here.
                TempCompTeeChart.Axes.Bottom.Automatic = true;
                TempCompTeeChart.Axes.Left.Automatic = true;
            }

            if (_VM.GenCoeffSaveToFileChecked)
            {
                // Same deferred append as in Plot_Points, but the header is tagged TCC_MON and has
                // no DURATION line. It records the three coefficient register values from
                // RITempCompVM. Rows hold counter, seconds, temperature, raw RI and stored RI:
                // five fields. SetupTempCompContinue rejects such a file for lack of DURATION, and
                // OnTestTCCButton_Click finds no rows with seven fields.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    using (StreamWriter sw = System.IO.File.AppendText(_VM.SaveTempCompFilename))
                    {
                        for (int i = lastPoints; i < plotPoints.Count; i++)
                        {
                            if (_VM.TCC_fileHeaderWritten == false)
                            {
                                HeaderInfo info = new HeaderInfo();
                                StringBuilder sb = new StringBuilder();
                                sb.AppendLine("INTERVAL," + _VM.Interval);
                                sb.AppendLine("2nd Order C1, " + _VM.RITempCompVM.AppTempCompSecondOrderFit_C1.RegisterValue);
                                sb.AppendLine("2nd Order C2, " + _VM.RITempCompVM.AppTempCompSecondOrderFit_C2.RegisterValue);
                                sb.AppendLine("1st Order C1, " + _VM.RITempCompVM.AppTempCompFirstOrderFit_C1.RegisterValue);
                                sw.Write(_VM.GenerateFileHeader(info, "TCC_MON", sb.ToString()));
                                TCC_samplecnt = 0;
                                _VM.TCC_fileHeaderWritten = true;
                            }
                            sw.Write(TCC_samplecnt + Utility.Separator + " ");
                            sw.Write(plotPoints.Seconds[i] + Utility.Separator + " ");
                            sw.Write(plotPoints.Temperature[i] + Utility.Separator + " ");
                            sw.Write(plotPoints.RI_raw[i] + Utility.Separator + " ");
                            sw.Write(plotPoints.RI[i]);
                            sw.Write("\n");
                            TCC_samplecnt += 1;
                        }
                        sw.Close();
                    }
                }));
            }
            else
            {
                // As in Plot_Points, clearing the flag makes the next saved run start with a new
                // header.
                _VM.TCC_fileHeaderWritten = false;
            }
        }
        /// <summary>
        /// Resets the view for a new run and ignores arg. It clears both fit series and fixes the
        /// main chart at 20 to 30 degrees and RI 1.3 to 1.38. The residual charts get the same
        /// temperature window with y from -0.1 to 0.1. All sample collections, point lists and
        /// counters are emptied.
        /// </summary>
        private void ClearTempCompPoints(object arg)
        {
            //Temp Comp 2 Order and Line fit graphs
            TempCompTeeChart.Series[0].Clear();
            TempCompTeeChart.Series[1].Clear();
            // Automatic scaling stays off until a plot method turns it on at ten points, so these
            // fixed ranges frame the first samples.
            TempCompTeeChart.Axes.Bottom.Automatic = false;
            TempCompTeeChart.Axes.Left.Automatic = false;
            TempCompTeeChart.Axes.Bottom.Minimum = 20;
            TempCompTeeChart.Axes.Bottom.Maximum = 30;
            TempCompTeeChart.Axes.Left.Minimum = 1.3;
            TempCompTeeChart.Axes.Left.Maximum = 1.38;

            //First Order Residual Chart
            FirstOrderResidualTeeChart.Axes.Bottom.Minimum = 20;
            FirstOrderResidualTeeChart.Axes.Bottom.Maximum = 30;
            FirstOrderResidualTeeChart.Axes.Left.Minimum = -0.100;
            FirstOrderResidualTeeChart.Axes.Left.Maximum = 0.100;

            //Second Order Residual Chart
            SecondOrderResidualTeeChart.Axes.Bottom.Minimum = 20;
            SecondOrderResidualTeeChart.Axes.Bottom.Maximum = 30;
            SecondOrderResidualTeeChart.Axes.Left.Minimum = -0.1f;
            SecondOrderResidualTeeChart.Axes.Left.Maximum = 0.1f;

            //store Fit_Points local for graphing
            TempAxis_Mininum = 120;
            TempAxis_Maximum = -20;
            // The RI extents also start inverted, at 2 and 0, so the first drawn point replaces
            // both.
            RIAxis_Mininum = 2;
            RIAxis_Maximum = 0;

            TempComp_PlotPoints.Clear();
            TempComp_PlotPoints_Working.Clear();
            PointList.Clear();
            PointListLineResidual.Clear();
            PointListPolyResidual.Clear();

            TCC_RunningSeconds = 0;
            TCC_samplecnt = 0;
        }
        /// <summary>
        /// Reads the interval text box into the view model as an integer and ignores arg. Text that
        /// does not parse, including an empty box, sets the interval to 1 and logs the error.
        /// </summary>
        private void GetTempComp_Interval(object arg)
        {
            //VM Converts via control not by direct binding to integer
            try
            {
                var _t = GenerateCoeff_Interval.Text;
                _VM.Interval = int.Parse(_t);
                Logging.Info("GetTempComp_Interval() val=" + _t);
            }
            catch (Exception ex)
            {
                _VM.Interval = 1;
                if (Logging.IfLogging()) Logging.Error("GetTempComp_Interval() Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Reads the duration text box, which holds whole hours, into the view model's Duration in
        /// seconds and ignores arg.
        /// </summary>
        private void GetTempComp_Duration(object arg)
        {
            //VM Converts via control not by direct binding to integer
            try
            {
                var _t = GenerateCoeff_Duration.Text;
                int _i = int.Parse(_t);
                // Duration is entered in hours and stored in seconds: 2 becomes 7200, and 0 is
                // treated as 1 hour. A parse failure stores 1 hour too.
                if (_i == 0) _i = 1; //Change from 0 to 1 Hours.
                _VM.Duration = (uint)(_i * 60 * 60);
                Logging.Info("GetTempComp_Duration() val=" + _t + " hours,  " + (_i * 60 * 60) + " secs.");
            }
            catch (Exception ex)
            {
                _VM.Duration = 60 * 60;
                if (Logging.IfLogging()) Logging.Error("GetTempComp_Duration() Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Starts the timers when arg is true and stops them when it is false. Any failure is
        /// logged and otherwise ignored, such as an arg that is not a bool or stopping when no
        /// timers were created.
        /// </summary>
        private void StartGenerateTempCompCoeff(object arg)
        {
            try
            {
                if ((bool)arg)
                {
                    // Counters are reset before the timers exist, so the first tick starts from
                    // zero.
                    TCC_RunningSeconds = 0;
                    TempCompTimer_Interval = _VM.Interval;
                    TempCompTimer_TickCount = 0;
                    TempCompTimer_Start = new DateTime(2001, 1, 1);
                    // Both are System.Threading timers, so their callbacks run on thread-pool
                    // threads and start at once. The sleep blocks the calling thread for one tick
                    // period so the sampling timer fires before the drawing timer starts.
                    mTempCompTimer = new System.Threading.Timer(TempCompTimer_Tick, null, 0, DEFAULT_RTGRAPH_TICK_RATE_MS);
                    System.Threading.Thread.Sleep(DEFAULT_RTGRAPH_TICK_RATE_MS); //let TempComp data sample happen before starting graphing 
                    mTempCompGraphTimer = new System.Threading.Timer(TempCompGraphTimer_Tick, null, 0, DEFAULT_RTGRAPH_TICK_RATE_MS);
                }
                else
                {
                    mTempCompTimer.Dispose();
                    mTempCompGraphTimer.Dispose();
                    _VM.UnitTestTCCMode = false;
                }
            }
            catch (Exception ex)
            {
                if (Logging.IfLogging()) Logging.Error("StartGenerateTempCompCoeff() Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Resumes a coefficient run from a fitting-path log. After the user picks a file, the view
        /// is cleared and the samples are read into TempComp_PlotPoints through RangeCheck. The
        /// samples are then drawn, and the run restarts through the view model with "Continue". A
        /// cancelled dialog returns before anything is cleared.
        /// </summary>
        private void SetupTempCompContinue(object arg)
        {
            //Load Data File Dialog Box
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.DefaultExt = "csv"; // Default file extension
            dlg.Filter = "CSV file (*.csv)|*.csv|Text file (*.txt)|*.txt|All files (*.*)|*.*";

            // Get previous opened folder
            if (Settings.Default.TCC_DataFolder.Length > 0)
            {
                dlg.InitialDirectory = Settings.Default.TCC_DataFolder;
            }
            else
            {
                dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            dlg.Title = "Select file of Temperature Compensation Points (Raw Data)";

            string openFile;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                openFile = dlg.FileName;

                //save folder used
                FileInfo _fi = new FileInfo(openFile);
                // The chosen folder is saved to settings so the next dialog opens there; the test
                // replay keeps its own folder setting.
                Settings.Default.TCC_DataFolder = _fi.DirectoryName;
                Settings.Default.Save();

                Logging.Info("TempCompensation.OnLoadPointsButtonClick() openFile=" + openFile);
            }
            else
            {
                return;
            }

            ClearTempCompPoints(null);

            bool _b_data = false;
            bool _b_interval = false;
            bool _b_duration = false;
            try
            {
                uint _rtc = 0;
                float _tc = 0;
                float _ri = 0;
                string _ln;
                bool _b_newData = false;
                // Local extents start inverted, at 100 and -20 for temperature and 1.8 and 1.0 for
                // RI, so the first stored sample sets both ends. They use the same margins as
                // drawing and set the axes once the file is read.
                double _dMinTemp = 100;
                double _dMaxTemp = -20;
                double _dMinRIPts = 1.8f;
                double _dMaxRIPts = 1.0f;
                using (StreamReader file = new StreamReader(openFile))
                {
                    bool _data = false;
                    while ((_ln = file.ReadLine()) != null)
                    {
                        // Rows are split on the first character of Utility.Separator, and the
                        // space written after each separator stays in the field text.
                        String[] _items = _ln.Split(Utility.Separator[0]);
                        // Until a sample is stored, each row with more than two fields is tested
                        // for two separators in a row, meaning an empty field; such a row is
                        // skipped as non-data. The row that commits the first sample has passed
                        // this test, so _data then stays false and every later row is a candidate.
                        if (!_b_data && _items.Length > 2)
                        {
                            //just to see if we are reading data, easy way to see no csv values
                            _data = false;
                            if (_ln.IndexOf(Utility.Separator + Utility.Separator) != -1)
                            {
                                _data = true;
                            }
                        }
                        // Candidate rows need at least four fields. Only those whose first field
                        // parses as an integer are read, taking seconds, temperature and raw RI
                        // from fields 1 to 3. Short lines such as INTERVAL fall through to the
                        // branches below.
                        if (_items.Count() >= 4 && !_data)
                        {
                            // A sample is stored only when the next data row arrives, so each row
                            // is committed one step late. The final row is added after the loop,
                            // with the same range check.
                            if (_b_newData)
                            {
                                //store last previous complete sample before new sample comes in.
                                if (RangeCheck(_tc, _ri))
                                {
                                    // Loaded samples store 0 as the RI value, since the
                                    // fitting-path log has no column for it.
                                    TempComp_PlotPoints.Add(_tc, _ri, 0, _rtc);
                                    _b_data = true;
                                    if (_tc < _dMinTemp)
                                    {
                                        _dMinTemp = _tc - .1f;
                                    }
                                    if (_tc > _dMaxTemp)
                                    {
                                        _dMaxTemp = _tc + .1f;
                                    }
                                    if (_ri < _dMinRIPts)
                                    {
                                        _dMinRIPts = _ri - .00001;
                                    }
                                    if (_ri > _dMaxRIPts)
                                    {
                                        _dMaxRIPts = _ri + .00001;
                                    }
                                }
                                _b_newData = false;
                            }
                            //new Sample
                            int _i2;
                            if (int.TryParse(_items[0], out _i2))
                            {
                                // If the counter parses but another field does not, Parse throws
                                // and the load ends in the general error branch. Samples stored so
                                // far stay in TempComp_PlotPoints but are not drawn.
                                _rtc = uint.Parse(_items[1]);
                                _tc = float.Parse(_items[2]);
                                _ri = float.Parse(_items[3]);
                                _b_newData = true;
                            }
                        }
                        else if (_items[0] == "INTERVAL")
                        {
                            // The value is parsed only to check that it is a number, and the
                            // result is discarded; only the line's presence is recorded.
                            uint.Parse(_items[1]);
                            _b_interval = true;
                        }
                        else if (_items[0] == "DURATION")
                        {
                            uint.Parse(_items[1]);
                            _b_duration = true;
                        }
                    }
                }
                // Loading needs at least one stored sample and both header lines. Otherwise the
                // "Parse" exception is thrown, and the catch tells it apart from other errors by
                // its message.
                if (!_b_data || !_b_interval || !_b_duration)
                {
                    throw new System.Exception("Parse");
                }
                //store last previous complete sample
                if (RangeCheck(_tc, _ri))
                    TempComp_PlotPoints.Add(_tc, _ri, 0, _rtc);
                // Drawing is queued on the dispatcher. When this runs on the UI thread, the axis
                // settings and the restart below happen before the draw, which then copies every
                // loaded sample into the emptied Working.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Write_RI_and_Temperature_ToGraphs();
                }));

                Logging.Info("TempCompensation.OnLoadPointsButtonClick() datacount=" + PointList.Count);
                // Axes are set to the file's extents with ten label steps. For example,
                // temperatures 21.3 to 28.7 give 21.2 to 28.8 with an increment of 0.76. These
                // hold until a draw reaches ten points and turns automatic scaling on.
                TempCompTeeChart.Axes.Bottom.Minimum = _dMinTemp;
                TempCompTeeChart.Axes.Bottom.Maximum = _dMaxTemp;
                TempCompTeeChart.Axes.Left.Minimum = _dMinRIPts;
                TempCompTeeChart.Axes.Left.Maximum = _dMaxRIPts;
                TempCompTeeChart.Axes.Bottom.Increment = ((_dMaxTemp - _dMinTemp) / 10); //increment steps 
                TempCompTeeChart.Axes.Left.Increment = ((_dMaxRIPts - _dMinRIPts) / 10);
                _VM.OnGenerateCoeff_StartStop_Click("Continue");
            }
            catch (Exception ex)
            {
                // Any failure other than the "Parse" case, such as a malformed number, shows the
                // exception's own text.
                if (ex.Message == "Parse")
                {
                    if (Logging.IfLogging()) Logging.Error("TempCompensation.OnLoadPointsButtonClick() Parsing Exception: Data:" + _b_data + " Interval:" + _b_interval + " Duration:" + _b_duration);
                    MessageBox.Show("Parsing Exception: Not able to parse file '" + openFile, "File Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    if (Logging.IfLogging()) Logging.Error("TempCompensation.OnLoadPointsButtonClick() Exception: " + ex.Message);
                    MessageBox.Show("Exception: File read error! '" + openFile + "'\n" + ex.Message, "File Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }
        /// <summary>
        /// Replays a fitting-path log as test data. Each row's temperature and raw RI are kept, and
        /// the last row's coefficients build first- and second-order corrected RI lists. A run is
        /// then started in test mode with fast timers. Clicking while test mode is on stops the run
        /// instead.
        /// </summary>
        private void OnTestTCCButton_Click(object sender, RoutedEventArgs e)
        {
            if (_VM.UnitTestTCCMode)
            {
                _VM.OnGenerateCoeff_StartStop_Click(null);
                return;
            }

            var openFile = "";
            //Load Data File Dialog Box
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.DefaultExt = "csv"; // Default file extension
            dlg.Filter = "CSV file (*.csv)|*.csv|Text file (*.txt)|*.txt|All files (*.*)|*.*";

            // Get previous opened folder
            if (Settings.Default.TCC_TestDataFolder.Length > 0)
            {
                dlg.InitialDirectory = Settings.Default.TCC_TestDataFolder;
            }
            else
            {
                dlg.InitialDirectory = Environment.CurrentDirectory;
            }
            dlg.Title = "Select test data file for Temperature Compensation";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                openFile = dlg.FileName;

                //save folder used
                FileInfo _fi = new FileInfo(openFile);
                Settings.Default.TCC_TestDataFolder = _fi.DirectoryName;
                Settings.Default.Save();

                Logging.Info("TempCompensationView.OnTestTCCButton_Click() openFile=" + openFile);
            }
            else
            {
                return;
            }
            using (StreamReader file = new StreamReader(openFile))
            {
                try
                {
                    // Each list is reused and emptied when it already exists, so a second replay
                    // starts with no samples from the first.
                    if (TCCTest_RI_Raw_List == null)
                    {
                        TCCTest_RI_Raw_List = new List<float>();
                    }
                    else
                    {
                        TCCTest_RI_Raw_List.Clear();
                    }
                    if (TCCTest_RI_1stFit_Corrected_List == null)
                    {
                        TCCTest_RI_1stFit_Corrected_List = new List<float>();
                    }
                    else
                    {
                        TCCTest_RI_1stFit_Corrected_List.Clear();
                    }
                    if (TCCTest_RI_2ndFit_Corrected_List == null)
                    {
                        TCCTest_RI_2ndFit_Corrected_List = new List<float>();
                    }
                    else
                    {
                        TCCTest_RI_2ndFit_Corrected_List.Clear();
                    }
                    if (TCCTest_Temperature_List == null)
                    {
                        TCCTest_Temperature_List = new List<float>();
                    }
                    else
                    {
                        TCCTest_Temperature_List.Clear();
                    }


                    string _ln;
                    // Every data row overwrites the coefficients, so the last row's values apply
                    // to all samples; with no data row they stay 0.
                    float C1_1stOrder = 0;
                    float C1_2ndOrder = 0;
                    float C2_2ndOrder = 0;
                    while ((_ln = file.ReadLine()) != null)
                    {
                        String[] _items = _ln.Split(Utility.Separator[0]);
                        // Only rows with at least seven fields and an integer first field are
                        // samples, matching the row layout Plot_Points writes.
                        if (_items.Count() >= 7)
                        {
                            //new Sample
                            int _ival;
                            if (int.TryParse(_items[0], out _ival))
                            {
                                float _ri_raw = float.Parse(_items[3]);
                                float _tc = float.Parse(_items[2]);
                                C1_1stOrder = float.Parse(_items[4]);
                                C2_2ndOrder = float.Parse(_items[5]);
                                C1_2ndOrder = float.Parse(_items[6]);

                                TCCTest_RI_Raw_List.Add(_ri_raw);
                                TCCTest_Temperature_List.Add(_tc);

                            }
                        }
                        else if (_items[0] == "INTERVAL")
                        {
                            // Without INTERVAL or DURATION lines, the previous TCCTest values stay
                            // in place.
                            TCCTest_Interval = int.Parse(_items[1]);
                        }
                        else if (_items[0] == "DURATION")
                        {
                            TCCTest_Duration = uint.Parse(_items[1]);
                        }
                    }
                    // Corrections use the temperature shifted by 20, as the fits do. At 25 degrees
                    // the shift is 5, and with C1 = -0.0002 a raw RI of 1.3330 corrects to 1.3340.
                    // If the second-order C1 is also -0.0002 and C2 is 0.00001, the second-order
                    // value is 1.3330 + 0.001 - 0.00025 = 1.33375.
                    for (int i = 0; i < TCCTest_RI_Raw_List.Count; i++)
                    {
                        var _ri_raw = TCCTest_RI_Raw_List[i];
                        var _adjTemp = TCCTest_Temperature_List[i] - 20;
                        var _ri_1stFit = _ri_raw - C1_1stOrder * _adjTemp;
                        var _ri_2ndFit = _ri_raw - C1_2ndOrder * _adjTemp - C2_2ndOrder * (float)Math.Pow(_adjTemp, 2);
                        TCCTest_RI_1stFit_Corrected_List.Add(_ri_1stFit);
                        TCCTest_RI_2ndFit_Corrected_List.Add(_ri_2ndFit);
                    }
                    TCCTest_DataIndex = 0;
                }
                catch (System.Exception funcEx)
                {
                    Logging.Info("Read Data file Exception: " + funcEx.Message);
                    MessageBox.Show("Exception: File read error! '" + openFile + "'\n" + funcEx.Message, "File Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }

            // The run is started before test mode is set, and the replay's duration and interval
            // then replace the ones the user entered. A cancelled save dialog starts no run, and
            // a run already going is stopped by this call: then there is nothing to replay into.
            _VM.OnGenerateCoeff_StartStop_Click(null);
            if (!_VM.TempComp_Running)
                return;
            _VM.UnitTestTCCMode = true;
            _VM.Duration = TCCTest_Duration;
            _VM.Interval = TCCTest_Interval;
            // TempCompTimer_Interval is set to 0 and both timers switch to a 5 ms period starting
            // at once, replacing the tick period set when the run started.
            TempCompTimer_Interval = 0; //Test Fast
            mTempCompTimer.Change(0u, 5u);
            mTempCompGraphTimer.Change(0u, 5u);
        }
    }
}

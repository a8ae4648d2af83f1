/*
 * Loads, hides, shows, clears and saves spectral curves on two TeeChart charts, each holding a
 * side A and a side B. CurvesTeeChart keeps six series per side: series 0 to 5 for A and 6 to 11
 * for B, in the order DarkRead, LightRead, Delta, AirSensorRead, TIR, TIR_FirstD. TIRTeeChart
 * keeps one TIR series per side, with series 0 for A and 1 for B. Data comes either from a DataSet
 * holding one table per curve or from delimited text files; the save methods write the same column
 * layout that the load methods read. Each load that succeeds sets the view model's CurvesShowHideA
 * or CurvesShowHideB flag, and the hide and show methods keep curveshiddenA and curveshiddenB to
 * decide whether the TIR legend is shown. The class also declares fields for temperature
 * compensation timers and fits, real-time graphing, cursors and markers.
 */
using GALRAVIO.Helpers;
using GALRAVIO.Log;
using GALRAVIO.ViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Steema.TeeChart.WPF.Tools;

namespace GALRAVIO.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Dispense Curves Chart
        #region Load New Files Curves
        /// <summary>
        /// Reload all curves with new data from preferences
        /// </summary>
        /// <param name="args">dataset</param>
        private void CurvesLoadNewA(object args)
        {
            // The argument is cast directly, so a value that is not a DataSet throws
            // InvalidCastException here, while null passes the cast and is rejected below.
            DataSet drset = (DataSet)args;

            // It returns quietly when the chart does not exist yet or no data arrived, and the
            // existing series keep their points.
            if (CurvesTeeChart == null)
                return;

            if (drset == null)
                return;

            Logging.Info("CurvesLoadNewA() ");

            String[] names = new String[]
            {
                "DarkRead",
                "LightRead",
                "Delta",
                "AirSensorRead",
                "TIR",
                "TIR_FirstD"
            };

            // Each curve is read from the DataSet table of the same name: the "Pixel Position"
            // column supplies x and the column named after the curve supplies y.
            foreach (String curve in names)
            {
                // FindIndex returns the first name that contains the curve, which equals the
                // curve's own position only because no name contains an earlier-listed one. For
                // "TIR", both position 4 and position 5 ("TIR_FirstD") match, and FindIndex
                // returns 4. A new name must not be part of a name listed before it, or it would
                // land in that earlier series.
                int index = Array.FindIndex(names, c => c.Contains(curve));
                // Clearing before rebinding drops the previous points, and CheckDataSource then
                // refills the series from the bound table.
                CurvesTeeChart.Series[index].Clear();
                CurvesTeeChart.Series[index].XValues.DataMember = "Pixel Position";
                CurvesTeeChart.Series[index].YValues.DataMember = curve;
                // DataView.Table is the underlying table itself, so the series is bound to the
                // whole table rather than to a filtered view.
                CurvesTeeChart.Series[index].DataSource = drset.Tables[curve].DefaultView.Table;
                CurvesTeeChart.Series[index].Visible = true;
                CurvesTeeChart.Series[index].CheckDataSource();
            }

            ((PumpInformationViewModel)this.DataContext).CurvesShowHideA = true;
            return;
        }

        private void TIRLoadNewA(object args)
        {
            DataSet drset = (DataSet)args;

            if (TIRTeeChart == null)
                return;

            if (drset == null)
                return;
            Logging.Info("TIRLoadNewA() ");

            String[] names = new String[]
            {
                "Reference TIR",
                "TIR"
            };

            // Side A's TIR is series 0 of the TIR chart, and only the dataset's "TIR" table is
            // read, with the same column binding as the curves chart.
            TIRTeeChart.Series[0].Clear();
            TIRTeeChart.Series[0].XValues.DataMember = "Pixel Position";
            TIRTeeChart.Series[0].YValues.DataMember = "TIR";
            TIRTeeChart.Series[0].DataSource = drset.Tables["TIR"].DefaultView.Table;
            TIRTeeChart.Series[0].Visible = true;
            TIRTeeChart.Series[0].CheckDataSource();

            ((PumpInformationViewModel)this.DataContext).CurvesShowHideA = true;
            return;
        }

        /// <summary>
        /// Reload all curves with new data from preferences
        /// </summary>
        /// <param name="args">dataset</param>
        private void CurvesLoadNewB(object args)
        {
            // The chart must already hold at least twelve series, because indices 6 to 11 are
            // written without checking the chart.
            DataSet drset = (DataSet)args;

            if (drset == null)
                return;

            Logging.Info("CurvesLoadNewB() ");

            String[] names = new String[]
            {
                "DarkRead",
                "LightRead",
                "Delta",
                "AirSensorRead",
                "TIR",
                "TIR_FirstD"
            };

            // Side B uses the same six-name layout shifted by six, so DarkRead goes to series 6,
            // TIR to series 10 and TIR_FirstD to series 11.
            int offset = 6;
            foreach (String curve in names)
            {
                int index = Array.FindIndex(names, c => c.Contains(curve));
                CurvesTeeChart.Series[offset + index].Clear();
                CurvesTeeChart.Series[offset + index].XValues.DataMember = "Pixel Position";
                CurvesTeeChart.Series[offset + index].YValues.DataMember = curve;
                CurvesTeeChart.Series[offset + index].DataSource = drset.Tables[curve].DefaultView.Table;
                CurvesTeeChart.Series[offset + index].Visible = true;
                CurvesTeeChart.Series[offset + index].CheckDataSource();
            }

            ((PumpInformationViewModel)this.DataContext).CurvesShowHideB = true;

            return;
        }

        private void TIRLoadNewB(object args)
        {
            DataSet drset = (DataSet)args;

            if (drset == null)
                return;
            Logging.Info("TIRLoadNewB() ");

            // Side B's TIR is series 1 of the TIR chart, next to side A's series 0.
            TIRTeeChart.Series[1].Clear();
            TIRTeeChart.Series[1].XValues.DataMember = "Pixel Position";
            TIRTeeChart.Series[1].YValues.DataMember = "TIR";
            TIRTeeChart.Series[1].DataSource = drset.Tables["TIR"].DefaultView.Table;
            TIRTeeChart.Series[1].Visible = true;
            TIRTeeChart.Series[1].CheckDataSource();

            ((PumpInformationViewModel)this.DataContext).CurvesShowHideB = true;

            return;
        }
        #endregion
        #region Hide Curves
        /// <summary>
        /// Turn off curves
        /// </summary>
        /// <param name="arg">A or B curves</param>
        private void CurvesHide(object arg)
        {
            // The argument must be "A" or "B". Null and any other string return without changing
            // anything, and a value that is not a string throws at the cast.
            if (arg == null)
                return;

            Logging.Info("CurvesHide() " + (String)arg);
            int offset = 0;
            int tir_offset = 0;
            int step = 6;
            String[] names = new String[]
            {
                    "DarkRead",
                    "LightRead",
                    "Delta",
                    "AirSensorRead",
                    "TIR",
                    "TIR_FirstD"
            };

            // Each side records its hidden state so that the TIR legend can reflect both sides
            // together.
            switch ((String)arg)
            {
                case "A":
                    offset = 0;
                    tir_offset = 0;
                    curveshiddenA = true;
                    break;
                case "B":
                    offset = step;
                    tir_offset = 1;
                    curveshiddenB = true;
                    break;
                default:
                    return;
            }

            foreach (String curve in names)
            {
                int index = Array.FindIndex(names, c => c.Contains(curve));
                // Only visibility changes here, and the points stay in the series, so CurvesShow
                // can bring them back without reloading.
                CurvesTeeChart.Series[index + offset].Visible = false;
            }

            TIRTeeChart.Series[tir_offset].Visible = false;

            // The legend disappears only when both sides are hidden. For example, hiding A while B
            // is still shown keeps the legend visible.
            if (curveshiddenA && curveshiddenB)
                TIRTeeChart.Legend.Visible = false;
            else
                TIRTeeChart.Legend.Visible = true;
        }
        #endregion
        #region Remove Curves
        /// <summary>
        /// Clears the points of one side's six curve series, for example series 6 to 11 for "B",
        /// and leaves their visibility and the hidden flags as they are.
        /// </summary>
        private void CurvesRemove(object arg)
        {
            if (arg == null)
                return;

            // With no series there is nothing to index, so it returns before any lookup.
            if (CurvesTeeChart.Series.Count == 0)
                return;

            Logging.Info("CurvesRemove() " + (String)arg);
            int offset = 0;
            int step = 6;
            String[] names = new String[]
            {
                    "DarkRead",
                    "LightRead",
                    "Delta",
                    "AirSensorRead",
                    "TIR",
                    "TIR_FirstD"
            };

            switch ((String)arg)
            {
                case "A":
                    offset = 0;
                    break;
                case "B":
                    offset = step;
                    break;
                default:
                    return;
            }

            foreach (String curve in names)
            {
                int index = Array.FindIndex(names, c => c.Contains(curve));
                CurvesTeeChart.Series[index + offset].Clear();
            }
        }
        /// <summary>
        /// Clears the TIR chart's series 0 for "A" or series 1 for "B", with the same argument
        /// rules as CurvesRemove.
        /// </summary>
        private void TIRRemove(object arg)
        {
            if (arg == null)
                return;

            if (TIRTeeChart.Series.Count == 0)
                return;

            Logging.Info("TIRRemove() " + (String)arg);
            int offset = 0;

            switch ((String)arg)
            {
                case "A":
                    offset = 0;
                    break;
                case "B":
                    offset = 1;
                    break;
                default:
                    return;
            }

            TIRTeeChart.Series[offset].Clear();
        }
        #endregion
        #region Show Curves
        /// <summary>
        /// Turn on curves
        /// </summary>
        /// <param name="arg">A or B curves</param>
        private void CurvesShow(object arg)
        {
            if (arg == null)
                return;

            Logging.Info("CurvesShow() " + (String)arg);
            int offset = 0;
            int tir_offset = 0;
            int step = 6;

            switch ((String)arg)
            {
                case "A":
                    offset = 0;
                    tir_offset = 0;
                    curveshiddenA = false;
                    break;
                case "B":
                    offset = step;
                    tir_offset = 1;
                    curveshiddenB = false;
                    break;
                default:
                    return;
            }

            // This is logged after the switch, so it shows the flags as this call leaves them.
            Logging.Info("CurvesShow() A=" + curveshiddenA.ToString() + " B=" + curveshiddenB.ToString());


            // Each curve's visibility follows the matching Boolean on the view model rather than
            // being switched on unconditionally, so a curve turned off there stays hidden. The
            // slots follow the load order, from offset+0 for DarkRead through offset+5 for
            // TIR_FirstD.
            CurvesTeeChart.Series[offset].Visible = ((PumpInformationViewModel)this.DataContext).CurvesDarkRead ? true : false;
            CurvesTeeChart.Series[1 + offset].Visible = ((PumpInformationViewModel)this.DataContext).CurvesLightRead ? true : false;
            CurvesTeeChart.Series[2 + offset].Visible = ((PumpInformationViewModel)this.DataContext).CurvesDelta ? true : false;
            CurvesTeeChart.Series[3 + offset].Visible = ((PumpInformationViewModel)this.DataContext).CurvesAirRead ? true : false;
            CurvesTeeChart.Series[4 + offset].Visible = ((PumpInformationViewModel)this.DataContext).CurvesTIR ? true : false;
            CurvesTeeChart.Series[5 + offset].Visible = ((PumpInformationViewModel)this.DataContext).CurvesTIR_FirstDir ? true : false;

            // The side's TIR series is always made visible, because no per-curve setting exists
            // for it.
            TIRTeeChart.Series[tir_offset].Visible = true;

            // The switch above has just cleared one side's flag, so the condition is false here
            // and this method always leaves the legend visible.
            if (curveshiddenA && curveshiddenB)
                TIRTeeChart.Legend.Visible = false;
            else
                TIRTeeChart.Legend.Visible = true;

        }
        #endregion
        #region Load files Curves
        /// <summary>
        /// arg1 is the file path and arg2 the side. A path that is not a string is turned into null
        /// by the 'as' cast and returns.
        /// </summary>
        private void CurvesLoadFile(object arg1, object arg2)
        {
            String path = arg1 as String;
            if (path == null)
                return;
            if (arg2 == null)
                return;

            Logging.Info("CurvesLoadFile() " + (String)arg2 + "  path=" + path);
            int offset = 0;
            int step = 6;

            switch ((String)arg2)
            {
                case "A":
                    offset = 0;
                    break;
                case "B":
                    offset = step;
                    break;
                default:
                    return;
            }

            // The position of each name fixes both its series slot and the file column it is read
            // from.
            string[] names = new string[]
            {
                "DarkRead",
                "LightRead",
                "Delta",
                "AirSensorRead",
                "TIR",
                "TIR_FirstD"
            };

            try
            {
                foreach (string curve in names)
                {
                    // IndexOf matches names exactly, giving DarkRead 0 through TIR_FirstD 5.
                    int index = Array.IndexOf(names, curve);

                    Logging.Info("CurvesLoadFile() curve=" + curve + " idx=" + index.ToString());

                    // A new TextSource is built for each curve, so the file is read six times.
                    // HeaderLines from the view model sets how many leading lines are skipped, and
                    // each separator uses only the first character of the Utility string.
                    Steema.TeeChart.WPF.Data.TextSource text = new Steema.TeeChart.WPF.Data.TextSource
                    {
                        HeaderLines = ((PumpInformationViewModel)this.DataContext).HeaderLines,
                        DecimalSeparator = Utility.NumberDecimalSeparator[0],
                        Separator = Utility.Separator[0],
                    };
                    text.Fields.Add(0, "X");
                    // Column 0 gives X and column index+1 gives the curve, matching
                    // CurvesSaveFile's layout of Pixel followed by the six curves. For example,
                    // Delta has index 2, so it is read from column 3 into series 2 for A or series
                    // 8 for B.
                    text.Fields.Add(index + 1, curve);
                    text.Series = CurvesTeeChart.Series[index + offset];
                    text.LoadFromFile(path);

                    // The series is then cleared, bound to the loaded source by the field names
                    // "X" and the curve name, and refilled by CheckDataSource.
                    CurvesTeeChart.Series[index + offset].Clear();
                    CurvesTeeChart.Series[index + offset].XValues.DataMember = "X";
                    CurvesTeeChart.Series[index + offset].YValues.DataMember = curve;
                    CurvesTeeChart.Series[index + offset].DataSource = text;
                    CurvesTeeChart.Series[index + offset].CheckDataSource();
                }
            }
            catch (System.FormatException)
            {
                // Only FormatException is caught. Curves loaded before the failing one keep their
                // new data, the show flag is not set, and other exception types propagate to the
                // caller.
                Mediator.NotifyColleagues("ShowFileImportError", path);
                return;
            }

            // The view model flag is set only when all six curves have loaded without a
            // FormatException.
            switch ((String)arg2)
            {
                case "A":
                    ((PumpInformationViewModel)this.DataContext).CurvesShowHideA = true;
                    break;
                case "B":
                    ((PumpInformationViewModel)this.DataContext).CurvesShowHideB = true;
                    break;
            }

        }

        /// <summary>
        /// Save Curves to file
        /// </summary>
        /// <param name="arg1">file path</param>
        /// <param name="arg2">curves A and B</param>
        private void CurvesSaveFile(object arg1, object arg2)
        {
            // arg1 is the target path and arg2 must be "A" or "B". Anything else returns before
            // the file is opened.
            String path = arg1 as String;
            if (path == null)
                return;

            if (arg2 == null)
                return;

            Logging.Info("CurvesSaveFile() " + (String)arg2 + "  path=" + path);
            int offset = 0;
            int step = 6;

            switch ((String)arg2)
            {
                case "A":
                    offset = 0;
                    break;
                case "B":
                    offset = step;
                    break;
                default:
                    return;
            }

            // write out to csv file
            try
            {
                // The second argument opens the file to overwrite, so saving to an existing file
                // replaces its old content.
                using (StreamWriter outputFile = new StreamWriter(path, false))
                {
                    StringBuilder sb = new StringBuilder();
                    // The header is written with commas and then converted to the configured
                    // separator, giving seven columns: the pixel and then the six curves.
                    sb.AppendLine("Pixel,DarkRead,LightRead,Delta,AirSensorRead,TIR,TIR_FirstD".Replace(",", Utility.Separator));
                    // The row count comes from CurvesReply.Pixels, not from the series, so each of
                    // the six series must hold at least that many points. With fewer, the indexer
                    // throws, the catch reports a save error, and because the file was already
                    // opened for overwrite, it is left empty.
                    int pixels = CurvesReply.Pixels;
                    String buff = String.Empty;

                    for (int i = 0; i < pixels; i++)
                    {
                        buff = String.Empty;
                        for (int j = 0; j < step; j++)
                        {
                            // Every value is followed by a separator, including the last one, so
                            // each row ends with a separator.
                            buff = buff + CurvesTeeChart.Series[offset + j].YValues.Value[i].ToString() + Utility.Separator;
                        }
                        // Rows are numbered from 0. With separator "," and values 5 to 10, pixel 0
                        // gives "0, 5,6,7,8,9,10,".
                        sb.AppendLine(i.ToString() + Utility.Separator + " " + buff);
                    }

                    // WriteLine adds one more line break after the builder's last AppendLine, so
                    // the file ends with an empty line.
                    outputFile.WriteLine(sb.ToString());
                }
            }
            catch (Exception)
            {
                Mediator.NotifyColleagues("ShowFileSaveError", path);
            }
        }

        /// <summary>
        /// Loads one side's TIR series from a two-column text file and takes the same path and side
        /// arguments as CurvesLoadFile.
        /// </summary>
        private void TIRLoadFile(object arg1, object arg2)
        {
            String path = arg1 as String;
            if (path == null)
                return;
            if (arg2 == null)
                return;

            Logging.Info("TIRLoadFile() " + (String)arg2 + "  path=" + path);
            int offset = 0;

            switch ((String)arg2)
            {
                case "A":
                    offset = 0;
                    break;
                case "B":
                    offset = 1;
                    break;
                default:
                    return;
            }

            try
            {
                Logging.Info("TIRLoadFile() curve=TIR");

                Steema.TeeChart.WPF.Data.TextSource text = new Steema.TeeChart.WPF.Data.TextSource
                {
                    HeaderLines = ((PumpInformationViewModel)this.DataContext).HeaderLines,
                    DecimalSeparator = Utility.NumberDecimalSeparator[0],
                    Separator = Utility.Separator[0],
                };
                // Column 0 is read as X and column 1 as TIR, which are the two columns TIRSaveFile
                // writes.
                text.Fields.Add(0, "X");
                text.Fields.Add(1, "TIR");
                text.Series = TIRTeeChart.Series[offset];
                text.LoadFromFile(path);

                TIRTeeChart.Series[offset].Clear();
                TIRTeeChart.Series[offset].XValues.DataMember = "X";
                TIRTeeChart.Series[offset].YValues.DataMember = "TIR";
                TIRTeeChart.Series[offset].DataSource = text;
                TIRTeeChart.Series[offset].CheckDataSource();
            }
            catch (System.FormatException)
            {
                // As with the curves, only FormatException is caught, and the show flag is left
                // unchanged on failure.
                Mediator.NotifyColleagues("ShowFileImportError", path);
                return;
            }

            switch ((String)arg2)
            {
                case "A":
                    ((PumpInformationViewModel)this.DataContext).CurvesShowHideA = true;
                    break;
                case "B":
                    ((PumpInformationViewModel)this.DataContext).CurvesShowHideB = true;
                    break;
            }
        }

        private void TIRSaveFile(object arg1, object arg2)
        {
            String path = arg1 as String;
            if (path == null)
                return;

            if (arg2 == null)
                return;

            Logging.Info("TIRSaveFile() " + (String)arg2 + "  path=" + path);
            int offset = 0;

            switch ((String)arg2)
            {
                case "A":
                    offset = 0;
                    break;
                case "B":
                    offset = 1;
                    break;
                default:
                    return;
            }

            // write out to csv file
            try
            {
                // This also overwrites rather than appends, and it needs at least 128 TIR values
                // in the series.
                using (StreamWriter outputFile = new StreamWriter(path, false))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Pixel" + Utility.Separator + "TIR");
                    // The row count again comes from CurvesReply.Pixels, so the TIR series must
                    // hold at least that many points.
                    int pixels = CurvesReply.Pixels;
                    String buff = String.Empty;

                    for (int i = 0; i < pixels; i++)
                    {
                        buff = String.Empty;
                        buff = buff + TIRTeeChart.Series[offset].YValues.Value[i].ToString() + Utility.Separator;
                        // TIR rows are numbered from 1, unlike CurvesSaveFile which starts at 0,
                        // so pixel 0 is written as "1".
                        sb.AppendLine((i + 1).ToString() + Utility.Separator + " " + buff);
                    }

                    outputFile.WriteLine(sb.ToString());
                }
            }
            catch (Exception)
            {
                Mediator.NotifyColleagues("ShowFileSaveError", path);
            }
        }

        private void CurvesFileLoad_Drop(object sender, DragEventArgs e)
        {
            // The side is chosen from the sender's Name: any name containing a capital "A" goes to
            // side A, and every other name goes to side B.
            String side = ((Control)sender).Name.Contains("A") ? "A" : "B";
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Activate();

                String[] filenames = (String[])e.Data.GetData(DataFormats.FileDrop);
                // Only the first dropped file is loaded, and any others are ignored.
                CurvesLoadFile(filenames[0], side);
            }
        }

        #region Curves_Drop_load_single_curve
        private void CurvesTeeChart_Drop(object sender, DragEventArgs e)
        {
            Control chart = sender as Control;
            
            // The chart's own context menu is kept so that the temporary side-choice menu can be
            // swapped back afterwards.
            System.Windows.Controls.ContextMenu prev_contextmenu = chart.ContextMenu;

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Activate();

                // Both click handlers capture filenames, so the dropped path stays available until
                // an item is chosen.
                String[] filenames = (String[])e.Data.GetData(DataFormats.FileDrop);

                // Let the user choose which side receives the dropped file
                ContextMenu menu = new ContextMenu();

                MenuItem item_A = new MenuItem();
                item_A.Header = "Curves A";
                item_A.Click += (o, a) =>
                {
                    CurvesLoadFile(filenames[0], "A");
                    // The chart's original context menu is restored when an item is clicked, and
                    // when the menu closes without a choice.
                    chart.ContextMenu = prev_contextmenu;
                };
                menu.Items.Add(item_A);

                MenuItem item_B = new MenuItem();
                item_B.Header = "Curves B";
                item_B.Click += (o, a) =>
                {
                    CurvesLoadFile(filenames[0], "B");
                    chart.ContextMenu = prev_contextmenu;
                };
                menu.Items.Add(item_B);
                menu.Closed += (o, a) => chart.ContextMenu = prev_contextmenu;

                chart.ContextMenu = menu;
                // Opening the menu at once makes the side choice appear on drop, without waiting
                // for a right click.
                chart.ContextMenu.IsOpen = true;
            }

        }
        #endregion

        /// <summary>
        /// Set by the right-button handler below, this holds a position in device-independent
        /// pixels relative to the chart, not a data value.
        /// </summary>
        public double curvesmouseXValue;
        private void CurvesTeeChart_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to the chart clicked, as the cursor's conversion to
            // an x value expects.
            this.curvesmouseXValue = e.GetPosition((IInputElement)sender).X;
        }

        public double curvescursorXValue;
        private void curvesCursor_Change(object sender, CursorChangeEventArgs e)
        {
            // Snaps the cursor onto a series point, then keeps the event's x value in
            // curvescursorXValue.
            this.curvesCursor.SnapToPoint();
            this.curvescursorXValue = e.XValue;
        }
        #endregion
        #endregion


        #region Temp Compensation Chart
        /// <summary>
        /// System.Threading timers run their callbacks on thread-pool threads, so any work on WPF
        /// controls from them has to go through the Dispatcher.
        /// </summary>
        private System.Threading.Timer mTempCompTimer;
        private int TempCompTimer_Interval;
        private System.Threading.Timer mTempCompGraphTimer;

        /// <summary>
        /// Pairs of x and y arrays for a straight-line fit and a polynomial fit, kept as separate
        /// public fields.
        /// </summary>
        public double[] xFitLineValues;
        public double[] yFitLineValues;
        public double[] xPolyFitLineValues;
        public double[] yPolyFitLineValues;

        private double TempAxis_Mininum;
        private double TempAxis_Maximum;
        private double RIAxis_Mininum;
        private double RIAxis_Maximum;

        private TCCPlotPoints TempComp_PlotPoints;
        private TCCPlotPoints TempComp_PlotPoints_Working;
        private int TempComp_PlotPoints_LastCnt = 0;

        /// <summary>
        /// These are fixed step sizes for the temperature axis, the refractive-index axis and a
        /// coarser refractive-index step whose name ends in Monitor.
        /// </summary>
        const double TemperatureStep = 0.05;
        const double RIStep = 0.0001;
        const double RIStepMonitor = 0.01;

        private uint TCC_RunningSeconds = 0; 
        private bool TempCompGraphTimer_Tick_Inprocess = false;
        private bool TempCompTimer_Tick_Inprocess = false;
        private int TempCompTimer_TickCount;
        private bool m_bKillTempCompGraphTimer;

        private int TCC_samplecnt = 0;

        private double yResidualMinimum;
        private double yResidualMaximum;

        System.DateTime TempCompTimer_Start;

        private int profileLast1000;

        /// <summary>
        /// These are static, so their values are shared by every MainWindow instance rather than
        /// held per window.
        /// </summary>
        static double tmp_fitPoints1stOrder1;
        static double tmp_fitPoints2ndOrder2;
        static double tmp_fitPoints2ndOrder1;

        private int TCCTest_DataIndex;
        /// <summary>
        /// The three float lists and the temperature list are declared without initializers, so
        /// they stay null until assigned.
        /// </summary>
        List<float> TCCTest_RI_Raw_List;
        List<float> TCCTest_RI_1stFit_Corrected_List;
        List<float> TCCTest_RI_2ndFit_Corrected_List;
        List<float> TCCTest_Temperature_List;
        private int TCCTest_Interval;
        private uint TCCTest_Duration;

        private System.Threading.Timer mTestTimer;
        #endregion

        /// <summary>
        /// Only the array reference is declared here, so its length and contents are set wherever
        /// it is created.
        /// </summary>
        private Steema.TeeChart.WPF.Styles.FastLine[] fastLine;
        private double m_RefWidth;
        private double m_RefHeight;
        private System.Windows.Thickness origMargin;
        private System.ComponentModel.ICollectionView AlarmLogView;

        /// <summary>
        /// The value 2000 is only the starting x-axis length, and rtGraphXAxisLenth is the mutable
        /// copy that starts at that value.
        /// </summary>
        const int GRAPH_X_AXIS_SIZE = 2000;
        int rtGraphXAxisLenth = GRAPH_X_AXIS_SIZE;
        long rtGraphSampleRateSecondsTicks;
        /// <summary>
        /// This is a tick period in milliseconds, so 100 gives ten ticks per second.
        /// </summary>
        const int DEFAULT_RTGRAPH_TICK_RATE_MS = 100;

        /// <summary>
        /// A ManualResetEvent paired with a Func&lt;bool&gt;, both declared without values.
        /// </summary>
        private System.Threading.ManualResetEvent _delayMSE;
        private System.Func<bool> TBDelay;

        private Steema.TeeChart.WPF.Tools.CursorTool profileCursor;
        /// <summary>
        /// curvesCursor is the cursor that curvesCursor_Change snaps to points.
        /// </summary>
        private Steema.TeeChart.WPF.Tools.CursorTool curvesCursor;
        private Steema.TeeChart.WPF.Tools.CursorTool tirCursor;

        private Steema.TeeChart.WPF.Styles.Points PointList;
        private Steema.TeeChart.WPF.Styles.Points PointListLineResidual;
        private Steema.TeeChart.WPF.Styles.Points PointListPolyResidual;

        private int RecordWriteCount;
        private int RecordCurvesWriteCount;

        /// <summary>
        /// One dictionary of polygons per side, keyed by string.
        /// </summary>
        private Dictionary<string, System.Windows.Shapes.Polygon> MarkersA;
        private Dictionary<string, System.Windows.Shapes.Polygon> MarkersB;
        private System.Reflection.PropertyInfo[] MarkerProperties;

        private bool hiddenA;
        private bool hiddenB;
        /// <summary>
        /// curveshiddenA and curveshiddenB start false, so both sides count as shown until
        /// CurvesHide sets them. CurvesHide and CurvesShow read both flags together to set the TIR
        /// legend.
        /// </summary>
        private bool curveshiddenA;
        private bool curveshiddenB;

        public double mouseXValue;
        public double cursorXValue;

        private double TeeChart_RightAxisMaximum;
        private double TeeChart_RightAxisMinimum;
        private double TeeChart_RightAxisIncrement;

        private System.Windows.Point mCurrentMousePosition;

        public double concentrationmouseXValue;
        public double concentrationcursorXValue;

        private System.DateTime prevTime;
        private int flipCount;
        /// <summary>
        /// One queue of unsigned indexes per array element, and the array itself stays null until
        /// it is created.
        /// </summary>
        private Queue<uint>[] _stitchIndexes;
        private int mPreviousSelection;
        private string mConcentrationUnits_SavedText;
    }
}

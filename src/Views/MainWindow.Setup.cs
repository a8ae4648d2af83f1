/*
 * Provides the main window's setup and several of its UI handlers. The constructor subscribes
 * handlers to named Mediator messages, most of which marshal to the UI dispatcher and act on the
 * charts. It also builds eight marker polygons for data sets A and B, and attaches filters to the
 * alarm-log and pump-connection views. Both filter boxes share one debounce mechanism (_delayMSE
 * and TBDelay), so a list refreshes only after typing pauses for 300 ms. The Loaded handler later
 * positions the window and initialises every chart, which relies on the constructor having already
 * set _VM.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using GALRAVIO.Converters;
using GALRAVIO.Helpers;
using GALRAVIO.Log;
using GALRAVIO.Models;
using GALRAVIO.ViewModels;

namespace GALRAVIO.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        // declare the data sampling rate as 0.1 second per data point.
        // This is dependent on the system, which generates data at 10Hz (ie 0.1 second per data point)
        private double rtGraphSampleRateSeconds = 0.1;

        //the color for generating lines and marks for Profile and Curves
        private readonly System.Windows.Media.Brush MarkColorA = System.Windows.Media.Brushes.Blue;

        /// <summary>
        /// Markers for set B use this brush and markers for set A use MarkColorA; the constructor
        /// applies each to both the fill and the stroke.
        /// </summary>
        private readonly System.Windows.Media.Brush MarkColorB = System.Windows.Media.Brushes.Green;

        //a shapes to contain the makers for showing the status
        private Polygon StartOfCycleMarkA = new Polygon();

        /// <summary>
        /// Each marker polygon starts with no Points; the constructor gives it a colour, tooltip
        /// and centred transform origin and adds it to Markers and to MarkersA or MarkersB.
        /// </summary>
        private Polygon StartOfCycleMarkB = new Polygon();

        private Polygon EndofCycleMarkA = new Polygon();

        private Polygon EndofCycleMarkB = new Polygon();

        private Polygon StartControlMarkA = new Polygon();

        private Polygon StartControlMarkB = new Polygon();

        private Polygon EndControlMarkA = new Polygon();

        private Polygon EndControlMarkB = new Polygon();

        //declare the period of elemets in array to be used in RealTime status part
        private int RealtimeRecordPeriod = -1;

        private int RecordCurvesPeriod = -1;

        /// <summary>
        /// The constructor clears this list and then adds all eight markers in this order: start of
        /// cycle A and B, end of cycle A and B, start of control A and B, end of control A and B.
        /// </summary>
        private readonly List<Polygon> Markers = new List<Polygon>();
        // maintains the mutex used for synchronization between the background task pump communication sending post record collection update data asynchronously
        // in the function RecordPostRecordCollectedData() and the main application thread altering the contents of the collection, especially
        // on the user selecting change the Automatic Record Length value

        private readonly Mutex CSVRecording_mutex = new Mutex();

        /// <summary>
        /// Starts as an already completed task, so it is not null before the first recording task
        /// is assigned.
        /// </summary>
        private System.Threading.Tasks.Task CSVRecording_task = System.Threading.Tasks.Task.CompletedTask;

        private bool flip = true;

        private string[] trace_values = new string[4];

        private string mWriteToCSVExceptionMsg = "";

        /// <summary>
        /// Returns the next stored test sample from parallel lists at TCCTest_DataIndex and
        /// advances the index. It returns false once the index reaches the raw list's count. The
        /// other three lists must be at least as long as the raw list, or indexing them throws.
        /// </summary>
        private bool GetTestTCC_Next(out float _ri_raw, out float _ri_corrected, out float _temperature)
        {
            // Out parameters must be set on every path, so a false return leaves all three outputs
            // at 0.
            _ri_raw = 0;
            _ri_corrected = 0;
            _temperature = 0;

            // This is an exact comparison, so any non-zero second coefficient, however small,
            // selects the second-fit corrected list.
            bool Using2nd = _VM.Set2ndCoeff != 0.0f;

            // Example: with three raw entries and the index at 2, this call returns the values at
            // 2 and sets the index to 3, so the next call returns false. The index is not reset
            // here.
            if (TCCTest_DataIndex < TCCTest_RI_Raw_List.Count)
            {
                _ri_raw = TCCTest_RI_Raw_List[TCCTest_DataIndex];
                if (Using2nd)
                {
                    _ri_corrected = TCCTest_RI_2ndFit_Corrected_List[TCCTest_DataIndex];
                }
                else
                {
                    _ri_corrected = TCCTest_RI_1stFit_Corrected_List[TCCTest_DataIndex];
                }
                _temperature = TCCTest_Temperature_List[TCCTest_DataIndex];

                TCCTest_DataIndex++;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets both buttons explicitly so exactly one stays checked, then tells the view model to
        /// use the coefficients without rezero.
        /// </summary>
        private void TCCoeff_RadioButton_Click(object sender, RoutedEventArgs e)
        {
            Logging.Info("TempCompensationView.TCCoeff_RadioButton_Click");
            TCCoeff_RadioButton.IsChecked = true;
            TCCoeffRezero_RadioButton.IsChecked = false;

            _VM.SetCurrentCoeffsRezero(false);
        }

        /// <summary>
        /// Mirror of the handler above: checks the rezero button, unchecks the other, and switches
        /// the view model to rezero coefficients.
        /// </summary>
        private void TCCoeffRezero_RadioButton_Click(object sender, RoutedEventArgs e)
        {
            Logging.Info("TempCompensationView.TCCoeff_RadioButton_Click");
            TCCoeffRezero_RadioButton.IsChecked = true;
            TCCoeff_RadioButton.IsChecked = false;

            _VM.SetCurrentCoeffsRezero(true);
        }

        public MainWindow()
        {
            // Must run first, because the named elements used below (logo, charts, list boxes,
            // filter boxes) exist only after it. _VM is then read from DataContext; the cast
            // throws if DataContext holds another type and yields null if it is unset.
            InitializeComponent();
            logo.MouseLeftButtonDown += logo_MouseLeftButtonDown;

            _VM = (PumpInformationViewModel)DataContext;

            // The argument must be a boxed bool. Null is ignored, and any other type throws when
            // unboxed. Dispatcher.Invoke lets a background sender change the caption and blocks
            // that sender until the UI thread has done it.
            Mediator.Register("UpdateTCC_yaxis", arg =>
            {
                if (arg is null)
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    if ((bool)arg)
                    {
                        TempCompTeeChart.Axes.Left.Title.Caption = "Compensated Refractive Index (nD)";
                    }
                    else
                    {
                        TempCompTeeChart.Axes.Left.Title.Caption = "Uncompensated Refractive Index (nD)";
                    }
                }));
            });

            // When the argument is not a ConcentrationEntry, the list scrolls instead to the first
            // item whose concentration or RI is flagged as needing clearing.
            Mediator.Register("ConcnScrollIntoView", arg =>
            {
                var ce = arg as ConcentrationEntry;
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    concnListBox.ScrollIntoView((ce ?? _VM.ConcentrationItems.FirstOrDefault(i => i.Concentration.NeedsClearing || i.RI.NeedsClearing)));
                }));
            });

            // Finds the element named PasswordEnter in the modal content, makes it the focused
            // element of that scope and gives it keyboard focus. It then raises a synthetic
            // KeyDown for Key.Back on it, so its key handlers run as if Backspace were pressed.
            // The cast throws if that element is not a TextBox.
            Mediator.Register("PasswordEnter", arg =>
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        FocusManager.SetFocusedElement(ctrlModalContent.ModalContentControl,
                            ((IInputElement)ctrlModalContent.ModalContentControl.FindName("PasswordEnter")));

                        ctrlModalContent.ModalContentControl.Focus();
                        Keyboard.Focus(FocusManager.GetFocusedElement(ctrlModalContent.ModalContentControl));

                        var re = Keyboard.KeyDownEvent;
                        Keyboard.FocusedElement.RaiseEvent(
                            new KeyEventArgs(
                                Keyboard.PrimaryDevice,
                                PresentationSource.FromVisual(
                                    (TextBox)ctrlModalContent.ModalContentControl.FindName("PasswordEnter")),
                                0,
                                Key.Back) { RoutedEvent = re });
                    }));
                }));
            });

            Mediator.Register("UpdateRTGraphFromSystemStatus", UpdateRTGraphFromSystemStatus);

            // Empties every queue in _stitchIndexes but keeps the queues themselves; nothing
            // happens while the collection is null.
            Mediator.Register("ClearStitchIndexQueue", arg =>
            {
                if (_stitchIndexes != null)
                {
                    foreach (var q in _stitchIndexes)
                    {
                        q.Clear();
                    }
                }
            });

            // The argument is a chart key. Null and unknown keys are ignored, and a non-string
            // argument throws. This handler does not go through the dispatcher, so Zoom.Undo runs
            // on whichever thread sends the message.
            Mediator.Register("Graph_ResetZoom", arg =>
            {
                if (arg is null)
                {
                    return;
                }
                switch ((string)arg)
                {
                    case "realtime":
                        teeChart.Zoom.Undo();
                        break;

                    case "curves":
                        CurvesTeeChart.Zoom.Undo();
                        break;

                    case "tir":
                        TIRTeeChart.Zoom.Undo();
                        break;

                    case "profile":
                        ProfilingTeeChart.Zoom.Undo();
                        break;

                    case "concentration":
                        ConcentrationTeeChart.Zoom.Undo();
                        break;

                    case "tcc":
                        TempCompTeeChart.Zoom.Undo();
                        break;
                }
            });

            Mediator.Register("ClearRealTimeTraces", RTTracesClear);
            Mediator.Register("RealtimeChart_UndoZoom", RealtimeChart_UndoZoom);

            // profile MainGALRAVIO messages
            Mediator.Register("ProfileLoadLatestA", ProfileLoadLatestA);
            Mediator.Register("ProfileLoadLatestB", ProfileLoadLatestB);
            Mediator.Register("ProfileLoadFileA", ProfileLoadFileA);
            Mediator.Register("ProfileLoadFileB", ProfileLoadFileB);
            Mediator.Register("ProfileSaveFileA", arg => ProfileSaveFile(arg, "A"));
            Mediator.Register("ProfileSaveFileB", arg => ProfileSaveFile(arg, "B"));
            Mediator.Register("ProfileShowA", a => ProfileShow("A"));
            Mediator.Register("ProfileShowB", a => ProfileShow("B"));
            Mediator.Register("ProfileHideA", a => ProfileHide("A"));
            Mediator.Register("ProfileHideB", a => ProfileHide("B"));
            Mediator.Register("ProfileRemoveA", a => ProfileRemove("A"));
            Mediator.Register("ProfileRemoveB", a => ProfileRemove("B"));
            Mediator.Register("ProfileShowHideCursor", ProfileShowHideCursor);
            Mediator.Register("ProfileShowHideMarkersA", ProfileShowHideMarkersA);
            Mediator.Register("ProfileShowHideMarkersB", ProfileShowHideMarkersB);
            Mediator.Register("GetRISeries", GetRISeries);
            // Assumes a fixed series layout. On the profile chart, series 0–3 belong to A and 4–7
            // to B, with slots 2 and 6 always hidden. On the curves chart, 0–5 are A and 6–11 are
            // B; on the TIR chart, 0 is A and 1 is B. A series shows only when its view-model
            // option is on and its set is not hidden. Charts with fewer series throw.
            Mediator.Register("RefreshVisibleProfileTraces", a =>
            {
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
                TIRTeeChart.Series[0].Visible = _VM.CurvesTIR && !curveshiddenA;
                TIRTeeChart.Series[1].Visible = _VM.CurvesTIR && !curveshiddenB;
            });

            // curves MainGALRAVIO messages
            Mediator.Register("CurvesLoadNewA", CurvesLoadNewA);
            Mediator.Register("CurvesLoadNewB", CurvesLoadNewB);
            Mediator.Register("CurvesLoadFileA", arg => CurvesLoadFile(arg, "A"));
            Mediator.Register("CurvesLoadFileB", arg => CurvesLoadFile(arg, "B"));
            Mediator.Register("CurvesSaveFileA", arg => CurvesSaveFile(arg, "A"));
            Mediator.Register("CurvesSaveFileB", arg => CurvesSaveFile(arg, "B"));
            Mediator.Register("CurvesShowA", a => CurvesShow("A"));
            Mediator.Register("CurvesShowB", a => CurvesShow("B"));
            Mediator.Register("CurvesHideA", a => CurvesHide("A"));
            Mediator.Register("CurvesHideB", a => CurvesHide("B"));
            Mediator.Register("CurvesRemoveA", a => CurvesRemove("A"));
            Mediator.Register("CurvesRemoveB", a => CurvesRemove("B"));
            Mediator.Register("CurvesShowHideCursor", CurvesShowHideCursor);

            // TIR MainGALRAVIO messages
            Mediator.Register("TIRSaveFileA", arg => TIRSaveFile(arg, "A"));
            Mediator.Register("TIRSaveFileB", arg => TIRSaveFile(arg, "B"));
            Mediator.Register("TIRLoadNewA", TIRLoadNewA);
            Mediator.Register("TIRLoadNewB", TIRLoadNewB);
            Mediator.Register("TIRLoadFileA", arg => TIRLoadFile(arg, "A"));
            Mediator.Register("TIRLoadFileB", arg => TIRLoadFile(arg, "B"));
            Mediator.Register("TIRRemoveA", a => TIRRemove("A"));
            Mediator.Register("TIRRemoveB", a => TIRRemove("B"));

            // concentration related MainGALRAVIO messages
            Mediator.Register("ConcnConvLoad", param =>
            {
                ConcnConvRemove(null);
                ConcnConvLoad(param);
            });
            Mediator.Register("ConcnConvRemove", a => ConcnConvRemove(null));

            // Temperature compensation messages go to handlers on the window.
            Mediator.Register("GetTempComp_Interval", GetTempComp_Interval);
            Mediator.Register("GetTempComp_Duration", GetTempComp_Duration);
            Mediator.Register("ClearTempCompPoints", ClearTempCompPoints);

            Mediator.Register("StartGenerateTempCompCoeff", StartGenerateTempCompCoeff);
            Mediator.Register("SetupTempCompContinue", SetupTempCompContinue);

            Mediator.Register("TeeChart_SetConcentrationAxis", arg => TeeChart_SetConcentrationAxis(arg));

            Mediator.Register("UpdateConcentrationUnits", arg => UpdateConcentrationUnits(arg));

            // The filter goes on the collection's default view, which is the same view instance
            // any control bound directly to AlarmsCollection uses. From now on, every Refresh
            // reruns AlarmLogFilter on each entry.
            AlarmLogView = CollectionViewSource.GetDefaultView(_VM.AlarmsCollection);
            AlarmLogView.Filter = AlarmLogFilter;

            _VM.ConnectionsView.Filter = ConnectionsFilter;

            // This is the debounce: TBDelay waits up to 300 ms on the event and returns true only
            // when it times out, i.e. when no later keystroke set the event.
            _delayMSE = new ManualResetEvent(false);
            TBDelay = () => !_delayMSE.WaitOne(300, false);

            // Add the 8 position markers to the canvas
            Markers.Clear();

            // Every marker is configured the same way: set colour for fill and stroke, a 1-unit
            // stroke, a tooltip, and a centred RenderTransformOrigin so any render transform
            // pivots on the shape's middle.
            StartOfCycleMarkA.Fill = MarkColorA;
            StartOfCycleMarkA.Stroke = MarkColorA;
            StartOfCycleMarkA.StrokeThickness = 1.0;
            StartOfCycleMarkA.ToolTip = "Start of Cycle (A)";
            StartOfCycleMarkA.RenderTransformOrigin = new Point(0.5, 0.5);
            Markers.Add(StartOfCycleMarkA);

            StartOfCycleMarkB.Fill = MarkColorB;
            StartOfCycleMarkB.Stroke = MarkColorB;
            StartOfCycleMarkB.StrokeThickness = 1.0;
            StartOfCycleMarkB.ToolTip = "Start of Cycle (B)";
            StartOfCycleMarkB.RenderTransformOrigin = new Point(0.5, 0.5);
            Markers.Add(StartOfCycleMarkB);

            EndofCycleMarkA.Fill = MarkColorA;
            EndofCycleMarkA.Stroke = MarkColorA;
            EndofCycleMarkA.StrokeThickness = 1.0;
            EndofCycleMarkA.ToolTip = "End of Cycle (A)";
            EndofCycleMarkA.RenderTransformOrigin = new Point(0.5, 0.5);
            Markers.Add(EndofCycleMarkA);

            EndofCycleMarkB.Fill = MarkColorB;
            EndofCycleMarkB.Stroke = MarkColorB;
            EndofCycleMarkB.StrokeThickness = 1.0;
            EndofCycleMarkB.ToolTip = "End of Cycle (B)";
            EndofCycleMarkB.RenderTransformOrigin = new Point(0.5, 0.5);
            Markers.Add(EndofCycleMarkB);

            StartControlMarkA.Fill = MarkColorA;
            StartControlMarkA.Stroke = MarkColorA;
            StartControlMarkA.StrokeThickness = 1.0;
            StartControlMarkA.ToolTip = "Start of Control (A)";
            StartControlMarkA.RenderTransformOrigin = new Point(0.5, 0.5);
            Markers.Add(StartControlMarkA);

            StartControlMarkB.Fill = MarkColorB;
            StartControlMarkB.Stroke = MarkColorB;
            StartControlMarkB.StrokeThickness = 1.0;
            StartControlMarkB.ToolTip = "Start of Control (B)";
            StartControlMarkB.RenderTransformOrigin = new Point(0.5, 0.5);
            Markers.Add(StartControlMarkB);

            EndControlMarkA.Fill = MarkColorA;
            EndControlMarkA.Stroke = MarkColorA;
            EndControlMarkA.StrokeThickness = 1.0;
            EndControlMarkA.ToolTip = "End of Control (A)";
            EndControlMarkA.RenderTransformOrigin = new Point(0.5, 0.5);
            Markers.Add(EndControlMarkA);

            EndControlMarkB.Fill = MarkColorB;
            EndControlMarkB.Stroke = MarkColorB;
            EndControlMarkB.StrokeThickness = 1.0;
            EndControlMarkB.ToolTip = "End of Control (B)";
            EndControlMarkB.RenderTransformOrigin = new Point(0.5, 0.5);
            Markers.Add(EndControlMarkB);

            // MarkersA and MarkersB use these same four keys to look up each set's polygons by
            // marker type.
            var MarkerNames = new[] { "StartofCycle", "StartControl", "EndControl", "EndOfCycle" };
            MarkersA = new Dictionary<string, Polygon>()
            {
                { "StartofCycle", StartOfCycleMarkA },
                { "StartControl", StartControlMarkA },
                { "EndControl", EndControlMarkA },
                { "EndOfCycle", EndofCycleMarkA }
            };

            MarkersB = new Dictionary<string, Polygon>()
            {
                { "StartofCycle", StartOfCycleMarkB },
                { "StartControl", StartControlMarkB },
                { "EndControl", EndControlMarkB },
                { "EndOfCycle", EndofCycleMarkB }
            };

            // Keeps only the public HeaderInfo properties whose names match one of the four marker
            // names ignoring case; for example, a property StartOfCycle matches "StartofCycle".
            // The array follows the order GetProperties returns, not the order of MarkerNames.
            MarkerProperties = typeof(HeaderInfo).GetProperties().Where(p => MarkerNames.Any(n => n.ToLowerInvariant() == p.Name.ToLowerInvariant())).ToArray();

            // Runs last, after the view model, filters and markers are in place.
            TemperatureCompensation_Initialization();
        }

        #region Alarms
        /// <summary>
        /// An empty filter box passes every entry. Otherwise the text is split on the first
        /// separator character, and an entry passes only if each term appears, ignoring case, in at
        /// least one of its eight fields. Example: terms "warn" and "12" require some field
        /// containing "warn" and some field, possibly a different one, containing "12".
        /// </summary>
        private bool AlarmLogFilter(object item)
        {
            if (String.IsNullOrEmpty(AlarmFilterBox.Text))
            {
                return true;
            }

            // Indexed by the severity cast to int, so slot 0 is blank; a value outside 0–4 throws.
            var sevStr = new string[] { "", "Info", "Warning", "Error", "Critical" };
            var logEntry = (PumpInformationViewModel.LOG_ENTRY)item;
            var logEntryData = new object[]
            { logEntry.EntryHeader.CycleNumber,
                logEntry.EntryHeader.RecordNumber,
                UtcTimeConverter.GetTimeFromEpoch(logEntry.EntryHeader.TimeStamp).ToLocalTime().ToString("F", Utility.CurrentCultureInfo),
                logEntry.EntryData.AlarmNumber,
                sevStr[(int)logEntry.EntryData.AlarmSeverity],
                logEntry.EntryData.Code,
                AlarmDescriptionConverter.AlarmDescriptionFromData(logEntry.EntryData.AlarmSeverity, logEntry.EntryData.Code, logEntry.EntryData.Data),
                logEntry.Note };

            // An empty term (such as from a trailing separator) trims to "", which IndexOf finds
            // at 0, so it matches every entry.
            return AlarmFilterBox.Text.Split(Utility.Separator[0])
                .All(s => logEntryData
                    .Any(x => x.ToString().IndexOf(s.Trim(), StringComparison.OrdinalIgnoreCase) >= 0));
        }

        /// <summary>
        /// Setting the event ends any pending 300 ms wait early, so that earlier keystroke's wait
        /// returns false and its refresh is dropped. The 20 ms sleep gives the waiting thread time
        /// to see the set state before Reset. A new wait then starts on a pool thread, and only a
        /// full timeout triggers RefreshFilter, which marshals to the application dispatcher
        /// itself.
        /// </summary>
        private void AlarmFilterBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _delayMSE.Set();
            Thread.Sleep(20); //have to let the other thread get the change
            _delayMSE.Reset();

            TBDelay.BeginInvoke(res =>
            {
                if (TBDelay.EndInvoke(res))
                {
                    Dispatcher.CurrentDispatcher.Invoke(new ActionToRunWhenUserStopstyping(RefreshFilter));
                }
            }, null);
        }

        /// <summary>
        /// Refreshes the alarm log filter.
        /// </summary>
        private void RefreshFilter()
        {
            // Refresh reruns AlarmLogFilter on every entry. The text is then checked, ignoring
            // case, against two exact phrases that switch DebugAlarmLog on or off; any other text
            // leaves that flag unchanged.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                AlarmLogView.Refresh();

                if (AlarmFilterBox.Text.ToUpperInvariant().Equals("DEBUG LOG ON"))
                {
                    _VM.DebugAlarmLog = true;
                }
                else if (AlarmFilterBox.Text.ToUpperInvariant().Equals("DEBUG LOG OFF"))
                {
                    _VM.DebugAlarmLog = false;
                }
            }));
        }

        /// <summary>
        /// Handles key presses in the alarm log filter.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">The event arguments.</param>
        private void AlarmFilterBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return refreshes at once instead of waiting for the typing pause.
            if (e.Key == Key.Return)
            {
                AlarmLogView.Refresh();
            }
        }

        private void SaveFilteredAlarmsToFile(object sender, RoutedEventArgs e)
        {
            // Sends only the entries that pass the current filter, in the view's order, copied
            // into a new list.
            Mediator.NotifyColleagues("SaveFilteredAlarms", AlarmLogView.Cast<PumpInformationViewModel.LOG_ENTRY>().ToList());
        }
        #endregion

        #region Feature Requests
        /// <summary>
        /// Launch browser with link specified in FR HyperLink
        /// </summary>
        /// <param name="sender">Object raising event.</param>
        /// <param name="e">Event Arguments.</param>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Marking the event handled stops it routing further after the link has been opened.
            System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        #endregion

        #region Pump Connections
        /// <summary>
        /// Runs on the UI thread via the application dispatcher, so it can be called from the
        /// debounce's pool thread.
        /// </summary>
        private void RefreshConnectionsFilter()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                _VM.ConnectionsView.Refresh();
            }));
        }

        /// <summary>
        /// The empty check uses ConnectionsFilterBox.Text, but the search terms come from
        /// _VM.ConnectionSearchString. A connection passes when every term appears, ignoring case,
        /// in its name, its ID details or one of its tag values.
        /// </summary>
        private bool ConnectionsFilter(object item)
        {
            if (String.IsNullOrEmpty(ConnectionsFilterBox.Text))
            {
                return true;
            }

            var connectionInfo = (PumpConnection)item;
            var tagValues = new List<object> { connectionInfo.Name, connectionInfo.IDDetails };
            tagValues.AddRange(connectionInfo.Tags.Select(t => t.Value).ToArray());

            return _VM.ConnectionSearchString.Split(Utility.Separator[0])
                .All(s => tagValues
                    .Any(x => x.ToString().IndexOf(s.Trim(), StringComparison.OrdinalIgnoreCase) >= 0));
        }

        /// <summary>
        /// This box shares _delayMSE and TBDelay with the alarm filter box, so a keystroke in
        /// either one ends a wait started by the other, and only the newer box's refresh runs.
        /// </summary>
        private void ConnectionsFilterBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _delayMSE.Set();
            Thread.Sleep(20); //have to let the other thread get the change
            _delayMSE.Reset();
            TBDelay.BeginInvoke(res =>
            {
                if (TBDelay.EndInvoke(res))
                {
                    Dispatcher.CurrentDispatcher.Invoke(new ActionToRunWhenUserStopstyping(RefreshConnectionsFilter));
                }
            }, null);
        }

        /// <summary>
        /// Return refreshes immediately, and Escape runs the view model's command that clears the
        /// search string.
        /// </summary>
        private void ConnectionsFilterBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                _VM.ConnectionsView.Refresh();
            }
            else if (e.Key == Key.Escape)
            {
                _VM.ClearConnectionsSearchStringCommand.Execute(null);
            }
        }

        private void SaveFilteredConnectionsToFile(object sender, RoutedEventArgs e)
        {
            // Sends only the connections currently passing the filter, as a new list.
            Mediator.NotifyColleagues("SaveFilteredConnections", _VM.ConnectionsView.Cast<PumpConnection>().ToList());
        }
        #endregion

        #region Main window
        /// <summary>
        /// Performs actions when the main window loads, and initializes
        /// the charts and data bindings.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">The event arguments.</param>
        private void wndMainScreen_Loaded(object sender, RoutedEventArgs e)
        {
            Logging.Info("wndMainScreen_Loaded");
            // Reload rereads the settings from persistent storage and discards unsaved in-memory
            // changes, so the values used below are the stored ones.
            Properties.Settings.Default.Reload();

            SetMainWindowPosition();

            // All eight charts are initialised before the units are applied from settings on the
            // last line.
            InitializeChart();
            InitializeProfileChart();
            InitializeCurvesChart();
            InitializeTIRChart();
            InitializeConcentrationChart();
            InitializeTempCompChart();
            InitializeTempCompLineResidualsChart();
            InitializeTempCompPolyResidualsChart();

            _VM.ConcentrationUnits = Properties.Settings.Default.ConcentrationUnits;
        }

        /// <summary>
        /// Centres the window on the work area of the screen, shrunk to fit when the work area is
        /// smaller than the window.
        /// </summary>
        private void SetMainWindowPosition()
        {
            // Example: with a 1920×1040 work area at (0,0) and a 1280×800 window, Left becomes 320
            // and Top 120; a 2000-wide window shrinks to 1920 with Left 0.
            Rect workArea = SystemParameters.WorkArea;
            Width = Math.Min(Width, workArea.Width);
            Height = Math.Min(Height, workArea.Height);
            Left = workArea.Left + (workArea.Width - Width) / 2;
            Top = workArea.Top + (workArea.Height - Height) / 2;
        }

        /// <summary>
        /// Dragging the logo moves the window.
        /// </summary>
        private void logo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler guarantees because it
            // is attached to MouseLeftButtonDown.
            DragMove();
        }

        /// <summary>
        /// Puts the new concentration units (a string) into the concentration axis titles of the
        /// real-time, profile and concentration charts.
        /// </summary>
        private void UpdateConcentrationUnits(object arg)
        {
            // Null or non-string arguments are ignored. For units "g/L", the real-time right axis
            // shows "Concentration (g/L)"; the title lines are replaced on the first two charts
            // and the caption on the third.
            string units = arg as string;
            if (units == null)
            {
                return;
            }
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                teeChart.Axes.Right.Title.Lines = new string[] { string.Format("Concentration ({0})", units) };
                ProfilingTeeChart.Axes.Right.Title.Lines = new string[] { string.Format(" Concentration ({0}) / Sensor Fluid Temp (DegC)", units) };
                ConcentrationTeeChart.Axes.Left.Title.Caption = string.Format("Concentration ({0})", units);
            }));
        }
        #endregion
    }
}

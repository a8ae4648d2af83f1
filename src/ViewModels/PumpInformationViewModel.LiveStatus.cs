/*
 * Polls a connected unit on a background thread and turns its replies into bindable state.
 * PollUnit reads the system status once per connection, then the real-time status every sample
 * period. UpdateRealTimeStatus queues each new sample on the chart traces and refreshes the RI
 * average. ReadAlarmLog runs whenever the unit's newest alarm record number changes. The same view
 * model drives one shared modal prompt for messages and password entry, saves filtered alarms to
 * CSV, and arms CSV recording, which the chart then appends to. InitializeLiveCommands must run
 * before polling starts, because PollUnit executes ClearRealTimeTracesCommand and ShowMessage
 * wires in OnOkSaveAllSettingsProgressCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Input;
using GALRAVIO.Converters;
using GALRAVIO.Helpers;
using GALRAVIO.Log;
using GALRAVIO.Models;

namespace GALRAVIO.ViewModels
{
    /// <summary>
    /// Live status polling and chart, alarm log, prompts and CSV recording.
    /// </summary>
    public partial class PumpInformationViewModel
    {
        /// <summary>Alarm log records read from the unit at a time.</summary>
        private const ushort ALARM_LOG_ENTRIES = 200;

        /// <summary>
        /// Read once per connection; its RT_GraphSampleRate_ms sets the poll sleep, Maximum and
        /// RealtimeRecordPeriodIntervals.
        /// </summary>
        private SYSTEM_STATUS mSystemStatus;
        private RI_SENSOR_STATUS mRISensorStatus;
        /// <summary>
        /// SampleIndex of the last point queued on the chart; a reply that repeats it adds no
        /// point.
        /// </summary>
        private uint mLastSampleIndex;
        /// <summary>
        /// Newest alarm record already read. It is reset to 0 on each connection and advanced only
        /// after a successful log read, so a failed read is retried on the next poll.
        /// </summary>
        private uint mLastAlarmRecord;
        private bool mLowRealtimeRefreshRate;
        private bool mManualRealtimeRefreshRate;
        private bool mDisableRealtimeGraph;
        private bool mDebugAlarmLog;
        private string mProgressMessage = "";
        private bool mShowOperationProgress;
        private bool mOperationProgressBarIsOn;

        /// <summary>
        /// Bindable holder for the figures UpdateRISensorAverage computes on the UI thread; each
        /// setter raises its own change notification.
        /// </summary>
        public class RI_SENSOR_AVERAGE : NotificationObject
        {
            private double mRI_Average;
            private double mRI_StdDev;

            /// <summary>Number of the newest live RI samples averaged.</summary>
            public int Conc_StdDevSamples_value { get; set; } = 100;
            public double RI_Average { get { return mRI_Average; } set { mRI_Average = value; RaisePropertyChanged(() => RI_Average); } }
            public double RI_StdDev { get { return mRI_StdDev; } set { mRI_StdDev = value; RaisePropertyChanged(() => RI_StdDev); } }
        }

        #region live status and chart

        public PumpRealTimeStatus PumpRTStatus { get; private set; }

        /// <summary>
        /// Maximum is derived from the system status, so the setter raises a change for it as well.
        /// </summary>
        public SYSTEM_STATUS SystemStatus
        {
            get { return mSystemStatus; }
            set
            {
                mSystemStatus = value;
                RaisePropertyChanged(() => SystemStatus);
                RaisePropertyChanged(() => Maximum);
            }
        }

        public RI_SENSOR_STATUS RISensorStatus
        {
            get { return mRISensorStatus; }
            set
            {
                mRISensorStatus = value;
                RaisePropertyChanged(() => RISensorStatus);
            }
        }

        public RI_SENSOR_AVERAGE RISensorAverage { get; private set; }

        /// <summary>Points queued per series before the oldest are dropped.</summary>
        public int NUM_POINTS { get; } = 50;

        /// <summary>Points the chart leaves queued, so late samples still fall in order.</summary>
        public int NUM_POINTS_DELAY { get; } = 2;

        public PlotTraceQueues PlotTrace { get; private set; }

        public List<RealTimeTrace> RealTimeTraces { get; private set; }

        /// <summary>
        /// The chart's vertical range follows the axis limits held for the low refractive-index
        /// trace.
        /// </summary>
        public double Vertical_min
        {
            get { return TracesAxisMinDict[Traces.ST_TRACE_REFRACTIVE_INDEX_LOW]; }
        }

        public double Vertical_max
        {
            get { return TracesAxisMaxDict[Traces.ST_TRACE_REFRACTIVE_INDEX_LOW]; }
        }

        public string VertFormat { get; private set; }

        /// <summary>
        /// Samples across the live chart: the unit's graph length over its sample period.
        /// </summary>
        public double Maximum
        {
            // Example: a 60 s graph sampled every 500 ms gives 60 * 1000 / 500 = 120 samples. A
            // sample rate of 0 yields 0 rather than dividing by zero.
            get
            {
                return SystemStatus.RT_GraphSampleRate_ms > 0
                    ? SystemStatus.RT_GraphLength_sec * 1000.0 / SystemStatus.RT_GraphSampleRate_ms
                    : 0;
            }
        }

        public bool LowRealtimeRefreshRate
        {
            get { return mLowRealtimeRefreshRate; }
            set { mLowRealtimeRefreshRate = value; RaisePropertyChanged(() => LowRealtimeRefreshRate); }
        }

        public bool ManualRealtimeRefreshRate
        {
            get { return mManualRealtimeRefreshRate; }
            set { mManualRealtimeRefreshRate = value; RaisePropertyChanged(() => ManualRealtimeRefreshRate); }
        }

        public bool DisableRealtimeGraph
        {
            get { return mDisableRealtimeGraph; }
            set { mDisableRealtimeGraph = value; RaisePropertyChanged(() => DisableRealtimeGraph); }
        }

        public ICommand ClearRealTimeTracesCommand { get; private set; }
        public ICommand ResetZoomCommand { get; private set; }

        /// <summary>
        /// The polling thread: reads the unit's system status once per connection, then its
        /// real-time status every sample period, and the alarm log whenever a new record shows.
        /// </summary>
        private void PollUnit()
        {
            // Local, so each thread start, and each null real-time reply, forces a fresh
            // GET_SYSTEM_STATUS before real-time polling resumes.
            bool haveSystemStatus = false;

            // The loop ends only when mConnectRequested is cleared, and at most one sleep period
            // after that.
            while (mConnectRequested)
            {
                // a request of another part holds the line: wait until it closes
                while (mPriorityRequestQueue.TryPeek(out var head) && !head.Connected)
                    mPriorityRequestQueue.TryDequeue(out head);
                // If a live request is still queued, wait up to 100 ms for mSendPumpRequest to be
                // signalled and check again, so polling commands never interleave with that
                // request.
                if (!mPriorityRequestQueue.IsEmpty)
                {
                    mSendPumpRequest.WaitOne(100);
                    continue;
                }

                UInt16 returnCode;
                // On failure the unit is marked disconnected and the read is retried every second
                // for as long as the connection is requested.
                if (!haveSystemStatus)
                {
                    var sys = SendCommand(GalravioSerialCommandCode.GET_SYSTEM_STATUS, null, out returnCode);
                    if (sys == null || returnCode != (UInt16)ReturnCodes.SUCCESS)
                    {
                        CommsStatusDescription = "Unable to reach " + currentConnection.Name;
                        SetConnected(false);
                        Thread.Sleep(1000);
                        continue;
                    }
                    object packet = null;
                    // ByteArrayToStructure fills packet by reference, and the cast then unboxes
                    // it.
                    Utility.ByteArrayToStructure(sys, ref packet, typeof(SYSTEM_STATUS));
                    SystemStatus = (SYSTEM_STATUS)packet;
                    haveSystemStatus = true;
                    // With the marker back at 0, the first real-time reply whose NewestRecordNum
                    // is nonzero triggers a full alarm log read.
                    mLastAlarmRecord = 0;
                    SetConnected(true);
                    // Clearing the traces and notifying the chart touch UI-bound objects, so they
                    // are marshalled off the polling thread.
                    OnUiThread(() =>
                    {
                        // each new connection starts the live traces afresh, as Clear traces does
                        ClearRealTimeTracesCommand.Execute(null);
                        Mediator.NotifyColleagues("UpdateRTGraphFromSystemStatus", null);
                        // The concentration axis limits travel as a two-float array: the minimum,
                        // then the maximum.
                        Mediator.NotifyColleagues("TeeChart_SetConcentrationAxis", new[]
                        {
                            (float)TracesAxisMinDict[Traces.ST_TRACE_CONCN_READING_LOW],
                            (float)TracesAxisMaxDict[Traces.ST_TRACE_CONCN_READING_LOW]
                        });
                    });
                }

                var reply = SendCommand(GalravioSerialCommandCode.GET_REALTIME_STATUS, null, out returnCode);
                // A null reply is treated as a lost link. The next pass re-reads the system status
                // and, if that fails, marks the unit disconnected. A non-null reply with a failure
                // code is simply skipped until the next period.
                if (reply == null)
                {
                    haveSystemStatus = false;
                    continue;
                }
                if (returnCode == (UInt16)ReturnCodes.SUCCESS)
                {
                    UpdateRealTimeStatus(reply);
                    if (PumpRTStatus.NewestRecordNum != mLastAlarmRecord)
                        ReadAlarmLog();
                }

                // Sleeps one sample period, with a floor of 10 ms: a rate of 250 gives 250 ms, and
                // a rate of 0 gives 10 ms.
                Thread.Sleep((int)Math.Max(SystemStatus.RT_GraphSampleRate_ms, 10));
            }
        }

        /// <summary>
        /// Decodes a GET_REALTIME_STATUS reply into the live status and sensor readings, and
        /// queues a new sample on the chart traces.
        /// </summary>
        private void UpdateRealTimeStatus(byte[] reply)
        {
            object packet = null;
            // The reply holds RT_STATUS followed directly by RI_SENSOR_STATUS. The returned offset
            // is where the sensor structure starts.
            int offset = Utility.ByteArrayToStructure(reply, ref packet, typeof(RT_STATUS));
            var rt = (RT_STATUS)packet;
            Utility.ByteArrayToStructure(reply, ref packet, offset, typeof(RI_SENSOR_STATUS));
            var sensor = (RI_SENSOR_STATUS)packet;

            // Applies rt to the existing PumpRTStatus object, whose NewestRecordNum PollUnit
            // checks right after this returns.
            Replies.ApplyRealTimeStatus(rt, PumpRTStatus);
            RISensorStatus = sensor;

            // Only a new sample index adds a point, so polling faster than the unit samples never
            // duplicates points. The four values go to the queues in the order concentration,
            // refractive index, status, window temperature.
            if (rt.SampleIndex != mLastSampleIndex)
            {
                mLastSampleIndex = rt.SampleIndex;
                PlotTrace.Add(rt.SampleIndex, new double[]
                {
                    sensor.Concentration_Cal, sensor.RefractiveIndex_Cal, rt.Status, sensor.WindowTemp_Cal
                });
                // The average is recomputed on the UI thread once per new sample, after the point
                // has been queued.
                OnUiThread(UpdateRISensorAverage);
            }
        }

        /// <summary>
        /// Average and standard deviation of the newest Conc_StdDevSamples_value RI points of the
        /// live chart (left as they were while the chart holds fewer).
        /// </summary>
        private void UpdateRISensorAverage()
        {
            // The buffer length sets the sample count, and the GetRISeries colleague fills it.
            // Slots left unfilled stay 0, and zeros and NaN are dropped below. Example: {1.33,
            // 1.35, 0, NaN} leaves {1.33, 1.35}, with average 1.34 and deviation 0.01.
            var values = new double[RISensorAverage.Conc_StdDevSamples_value];
            Mediator.NotifyColleagues("GetRISeries", values);
            var valid = values.Where(v => !double.IsNaN(v) && v != 0).ToArray();
            // With no valid points, the previous average and deviation are kept.
            if (valid.Length == 0)
                return;
            var average = valid.Average();
            RISensorAverage.RI_Average = average;
            // Population standard deviation: the sum of squared differences is divided by the
            // count, not the count minus one.
            RISensorAverage.RI_StdDev = Math.Sqrt(valid.Sum(v => (v - average) * (v - average)) / valid.Length);
        }

        #endregion

        #region alarm log

        /// <summary>
        /// Replaced wholesale on the UI thread after each successful log read.
        /// </summary>
        public ObservableCollection<LOG_ENTRY> AlarmsCollection { get; } = new ObservableCollection<LOG_ENTRY>();

        /// <summary>
        /// Debug view of the alarm log: rows around a gap in the alarm numbers are marked.
        /// </summary>
        public bool DebugAlarmLog
        {
            get { return mDebugAlarmLog; }
            set { mDebugAlarmLog = value; RaisePropertyChanged(() => DebugAlarmLog); }
        }

        private void ReadAlarmLog()
        {
            UInt16 returnCode;
            // Always asks for the log from record 0, up to ALARM_LOG_ENTRIES (200) entries.
            var request = Utility.StructureToByteArray(new ALARM_LOG_REQUEST { StartRecord = 0, MaxEntries = ALARM_LOG_ENTRIES });
            var data = SendCommand(GalravioSerialCommandCode.GET_ALARM_LOG, request, out returnCode);
            if (data == null || returnCode != (UInt16)ReturnCodes.SUCCESS)
                return;

            // Advanced only after a successful reply, so a failed read leaves the marker unchanged
            // and PollUnit retries.
            mLastAlarmRecord = PumpRTStatus.NewestRecordNum;
            var entries = Replies.DecodeAlarmLog(data);
            // Decoding happens on the polling thread; only the clear-and-refill of the bound
            // collection runs on the UI thread.
            OnUiThread(() =>
            {
                AlarmsCollection.Clear();
                foreach (var entry in entries)
                    AlarmsCollection.Add(entry);
            });
        }

        private void SaveFilteredAlarms(object arg)
        {
            // The message argument must be a List<LOG_ENTRY>, or the cast throws. A null path
            // means the save dialog was cancelled.
            var entries = (List<LOG_ENTRY>)arg;
            var path = PickSaveFile("alarms.csv");
            if (path == null)
                return;

            // Severities 1 to 4 map to names and 0 to an empty field. Values of 5 or more are
            // written as numbers.
            var sevStr = new string[] { "", "Info", "Warning", "Error", "Critical" };
            var sep = Utility.Separator;
            try
            {
                // Writes a header row, then one row per entry joined with Utility.Separator. The
                // description is quoted so separators inside it stay in one field. Epoch
                // timestamps are converted to local time in the culture's full date/time pattern.
                File.WriteAllLines(path, new[] { string.Join(sep, "Cycle", "Record", "Time", "Alarm", "Severity", "Code", "Description", "Note") }
                    .Concat(entries.Select(e => string.Join(sep,
                        e.EntryHeader.CycleNumber,
                        e.EntryHeader.RecordNumber,
                        UtcTimeConverter.GetTimeFromEpoch(e.EntryHeader.TimeStamp).ToLocalTime().ToString("F", Utility.CurrentCultureInfo),
                        e.EntryData.AlarmNumber,
                        e.EntryData.AlarmSeverity < sevStr.Length ? sevStr[e.EntryData.AlarmSeverity] : e.EntryData.AlarmSeverity.ToString(),
                        e.EntryData.Code,
                        "\"" + AlarmDescriptionConverter.AlarmDescriptionFromData(e.EntryData.AlarmSeverity, e.EntryData.Code, e.EntryData.Data) + "\"",
                        e.Note))));
            }
            catch (Exception)
            {
                // Any write failure is reported through the shared prompt, with the path.
                ShowFileSaveError(path);
            }
        }

        #endregion

        #region prompts

        /// <summary>
        /// A single prompt object, reconfigured in full by ShowMessage and EnterPassword each time
        /// it is shown.
        /// </summary>
        public ModalPrompt CurrentModal { get; private set; }

        public string ProgressMessage
        {
            get { return mProgressMessage; }
            set { mProgressMessage = value; RaisePropertyChanged(() => ProgressMessage); }
        }

        /// <summary>Shows the modal prompt over the window.</summary>
        public bool ShowOperationProgress
        {
            get { return mShowOperationProgress; }
            set { mShowOperationProgress = value; RaisePropertyChanged(() => ShowOperationProgress); }
        }

        /// <summary>Shows the busy bar in the modal prompt.</summary>
        public bool OperationProgressBarIsOn
        {
            get { return mOperationProgressBarIsOn; }
            set { mOperationProgressBarIsOn = value; RaisePropertyChanged(() => OperationProgressBarIsOn); }
        }

        /// <summary>Closes the modal prompt.</summary>
        public ICommand OnOkSaveAllSettingsProgressCommand { get; private set; }

        public ICommand EnterPasswordCommand { get; private set; }

        /// <summary>
        /// Shows a message in the modal prompt with only an Ok button that closes it.
        /// </summary>
        private void ShowMessage(string message)
        {
            // Marshalled to the UI thread so the polling and chart code can call it. Every button
            // field is set, so nothing from an earlier password prompt lingers; the empty cancel
            // text and null command leave only Ok.
            OnUiThread(() =>
            {
                ProgressMessage = message;
                OperationProgressBarIsOn = false;
                CurrentModal.IsPasswordEntry = false;
                CurrentModal.OkButtonText = "Ok";
                CurrentModal.OkCommand = OnOkSaveAllSettingsProgressCommand;
                CurrentModal.OkButtonParameter = "";
                CurrentModal.OkButtonIsEnabled = true;
                CurrentModal.CancelButtonText = "";
                CurrentModal.CancelCommand = null;
                CurrentModal.CancelButtonIsDefault = false;
                CurrentModal.CancelButtonIsEnabled = false;
                CurrentModal.CancelButtonParameter = "";
                ShowOperationProgress = true;
            });
        }

        private void ShowFileImportError(object path)
        {
            // The path is placed on its own line below the message.
            ShowMessage(string.Format("Unable to import the file:{0}", Environment.NewLine + path));
        }

        private void ShowFileSaveError(object path)
        {
            ShowMessage(string.Format("Unable to save the file:{0}", Environment.NewLine + path));
        }

        /// <summary>
        /// Asks for the user password; the key it gives is sent with every command afterwards.
        /// </summary>
        private void EnterPassword()
        {
            // Unlike ShowMessage, this runs on the caller's thread; it is reached through
            // EnterPasswordCommand.
            ProgressMessage = "Enter the password:";
            OperationProgressBarIsOn = false;
            CurrentModal.PasswordText = "";
            CurrentModal.IsPasswordEntry = true;
            CurrentModal.OkButtonText = "Ok";
            CurrentModal.OkCommand = new DelegateCommand(p =>
            {
                // The password must parse as a UInt16. "1234" stores key 1234 and closes the
                // prompt, while "abc" or "70000" clears USER_KEY_VALID and shows an error.
                USER_KEY_VALID = UInt16.TryParse(CurrentModal.PasswordText, out USER_KEY);
                CurrentModal.IsPasswordEntry = false;
                if (USER_KEY_VALID)
                    OnOkSaveAllSettingsProgressCommand.Execute(null);
                else
                    ShowMessage("The password is not valid.");
            }, null);
            CurrentModal.OkButtonParameter = "";
            CurrentModal.OkButtonIsEnabled = true;
            CurrentModal.CancelButtonText = "Cancel";
            // Cancel only closes the prompt, leaving USER_KEY and USER_KEY_VALID as they were.
            CurrentModal.CancelCommand = OnOkSaveAllSettingsProgressCommand;
            CurrentModal.CancelButtonParameter = "";
            CurrentModal.CancelButtonIsEnabled = true;
            CurrentModal.CancelButtonIsDefault = false;
            ShowOperationProgress = true;
            // Tells colleagues registered for PasswordEnter that password entry is now showing.
            Mediator.NotifyColleagues("PasswordEnter", null);
        }

        #endregion

        #region recording

        private bool mRecordingToCSV;
        private bool mShowRealtimeRecordTime;
        private string mCSVRecordingFilename = "";
        /// <summary>
        /// Advanced by the chart, not here; StartRealtimeRecording only resets it to 0.
        /// </summary>
        private double mRecordingTime;

        public bool RecordingToCSV
        {
            get { return mRecordingToCSV; }
            set { mRecordingToCSV = value; RaisePropertyChanged(() => RecordingToCSV); }
        }

        public string CSVRecordingFilename
        {
            get { return mCSVRecordingFilename; }
            set { mCSVRecordingFilename = value; RaisePropertyChanged(() => CSVRecordingFilename); }
        }

        /// <summary>Seconds since the recording started (advanced by the chart per sample).</summary>
        public double RecordingTime
        {
            get { return mRecordingTime; }
            set { mRecordingTime = value; RaisePropertyChanged(() => RecordingTime); }
        }

        /// <summary>Clock time of the current sample, in DateTime ticks.</summary>
        public long RecordingTimeTicks { get; set; }

        /// <summary>Seconds between two written lines.</summary>
        public float RealtimeRecordPeriod { get; set; } = 1.0f;

        /// <summary>Seconds between two live samples: the chart writes every period / intervals samples.</summary>
        public float RealtimeRecordPeriodIntervals
        {
            // Example: a 200 ms sample rate gives 0.2 s. A rate of 0 falls back to
            // RealtimeRecordPeriod.
            get { return SystemStatus.RT_GraphSampleRate_ms > 0 ? SystemStatus.RT_GraphSampleRate_ms / 1000.0f : RealtimeRecordPeriod; }
        }

        /// <summary>Seconds to record for, unless RecordRealtimeIndefinitely.</summary>
        public double RealtimeRecordDuration { get; set; } = 60;

        public bool RecordRealtimeIndefinitely { get; set; }

        public bool ShowRealtimeRecordTime
        {
            get { return mShowRealtimeRecordTime; }
            set { mShowRealtimeRecordTime = value; RaisePropertyChanged(() => ShowRealtimeRecordTime); }
        }

        public ICommand StartRealtimeRecordingCommand { get; private set; }
        public ICommand StopRealtimeRecordingCommand { get; private set; }

        /// <summary>
        /// Picks the CSV file, writes its header and lets the chart append a line per period.
        /// </summary>
        private void StartRealtimeRecording()
        {
            var path = PickSaveFile("realtime.csv");
            if (path == null)
                return;
            var sep = Utility.Separator;
            try
            {
                // The header has time, date, then the names of traces 0, 2, 5 and 4, with " Low
                // Byte" removed and CONC_UNIT replaced by ConcentrationUnits, plus a trailing
                // separator and CRLF. It needs at least six traces, and it overwrites an existing
                // file.
                File.WriteAllText(path, string.Join(sep, "Time (s)", "Date",
                    RealTimeTraces[0].TraceName.Replace(" Low Byte", ""),
                    RealTimeTraces[2].TraceName.Replace(" Low Byte", ""),
                    RealTimeTraces[5].TraceName,
                    RealTimeTraces[4].TraceName).Replace("CONC_UNIT", ConcentrationUnits) + sep + "\r\n");
            }
            catch (Exception)
            {
                ShowFileSaveError(path);
                return;
            }
            // The recording state changes only after the header is written, and RecordingToCSV
            // turns on last, once the filename and start ticks are set.
            CSVRecordingFilename = path;
            RecordingTime = 0;
            RecordingTimeTicks = DateTime.Now.Ticks;
            ShowRealtimeRecordTime = true;
            RecordingToCSV = true;
        }

        /// <summary>
        /// Shows a failed CSV write to the user.
        /// </summary>
        public void WriteToCSVException(string message)
        {
            // Goes through ShowMessage, which marshals to the UI thread, so the chart's writing
            // code can call it from any thread.
            ShowMessage("Unable to write to the recording file " + CSVRecordingFilename + ":" + Environment.NewLine + message);
        }

        /// <summary>
        /// Updates everything bound to the recording state once the chart has changed it.
        /// </summary>
        public void RefreshUI()
        {
            // The chart changes these values itself, so their notifications are raised here.
            // InvalidateRequerySuggested re-evaluates the start and stop commands' can-execute
            // checks.
            RaisePropertyChanged(() => RecordingToCSV);
            RaisePropertyChanged(() => ShowRealtimeRecordTime);
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        private void InitializeLiveCommands()
        {
            // Empties the queued points, then has the chart clear its series and its stitch index
            // queue.
            ClearRealTimeTracesCommand = new DelegateCommand(p =>
            {
                PlotTrace.Clear();
                Mediator.NotifyColleagues("ClearRealTimeTraces", null);
                Mediator.NotifyColleagues("ClearStitchIndexQueue", null);
            }, null);
            ResetZoomCommand = new DelegateCommand(p => Mediator.NotifyColleagues("Graph_ResetZoom", p), null);
            OnOkSaveAllSettingsProgressCommand = new DelegateCommand(p =>
            {
                ShowOperationProgress = false;
                OperationProgressBarIsOn = false;
                ProgressMessage = "";
            }, null);
            EnterPasswordCommand = new DelegateCommand(p => EnterPassword(), null);
            // Recording can start only while connected and not already recording; stop is enabled
            // only while recording.
            StartRealtimeRecordingCommand = new DelegateCommand(p => StartRealtimeRecording(), p => PumpConnectInfo.Connected && !RecordingToCSV);
            StopRealtimeRecordingCommand = new DelegateCommand(p =>
            {
                // Stopping only clears the flags; the file keeps the lines already written.
                RecordingToCSV = false;
                ShowRealtimeRecordTime = false;
            }, p => RecordingToCSV);
        }

        private void RegisterLiveMessages()
        {
            // Other components send these messages with an argument: a list of alarm entries, or a
            // file path.
            Mediator.Register("SaveFilteredAlarms", SaveFilteredAlarms);
            Mediator.Register("ShowFileImportError", ShowFileImportError);
            Mediator.Register("ShowFileSaveError", ShowFileSaveError);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Input;
using GALRAVIO.Helpers;

namespace GALRAVIO.ViewModels
{
    public partial class PumpInformationViewModel
    {
        /// <summary>
        /// Reply to GET_REALTIME_STATUS: the unit's counters (sizes as in PumpRealTimeStatus), then
        /// the newest chart sample: its sequence number and the four live values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class RT_STATUS
        {
            public short Status;
            public uint Indicators;
            public uint LastDispenseCycle;
            public ushort LastRecipeNum;
            public ushort LastDispenseVol_uL;
            public ushort LastDispenseConfirmation_per;
            public ushort reserved1;
            public uint TotalCycleCounts;
            public uint ResettableCycleCounts;
            public uint LastClearedRecord;
            public ushort CriticalErrors;
            public ushort Errors;
            public ushort Warnings;
            public ushort Infos;
            public ushort TotalAlarms;
            public uint LastClearedAlarmNum;
            public uint NewestAlarmNum;
            public uint NewestRecordNum;
            public uint ProfileCycle;
            public uint SampleIndex;
        }

        /// <summary>
        /// The sensor readings that follow RT_STATUS in the same reply.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class RI_SENSOR_STATUS
        {
            public float RefractiveIndex_Cal { get; set; }
            public float RefractiveIndex_Uncal { get; set; }
            public float WindowTemp_Cal { get; set; }
            public float Concentration_Cal { get; set; }
        }

        /// <summary>
        /// Reply to GET_SYSTEM_STATUS: how fast the unit samples the live chart and how long a
        /// window it keeps.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class SYSTEM_STATUS
        {
            public uint RT_GraphSampleRate_ms { get; set; }
            public uint RT_GraphLength_sec { get; set; }
        }

        /// <summary>
        /// Request of GET_ALARM_LOG: up to MaxEntries records, newest first, starting at
        /// StartRecord (0 is the newest).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class ALARM_LOG_REQUEST
        {
            public uint StartRecord;
            public ushort MaxEntries;
        }

        /// <summary>
        /// One record of the GET_ALARM_LOG reply, which holds DataSize / size of these.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class LOG_RECORD
        {
            public const int NoteSize = 32;
            public uint RecordNumber;
            public uint CycleNumber;
            public uint TimeStamp;
            public byte RecordType;
            public byte AlarmSeverity;
            public ushort Code;
            public uint AlarmNumber;
            public uint Data;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NoteSize)]
            public byte[] Note = new byte[NoteSize];
        }

        public class LOG_ENTRY_HEADER
        {
            public uint RecordNumber { get; set; }
            public uint CycleNumber { get; set; }
            public uint TimeStamp { get; set; }
            public byte RecordType { get; set; }
        }

        public class LOG_ENTRY_DATA
        {
            public uint AlarmNumber { get; set; }
            public byte AlarmSeverity { get; set; }
            public ushort Code { get; set; }
            public uint Data { get; set; }
        }

        /// <summary>
        /// One row of the alarm log as the view shows it.
        /// </summary>
        public class LOG_ENTRY
        {
            public LOG_ENTRY_HEADER EntryHeader { get; set; }
            public LOG_ENTRY_DATA EntryData { get; set; }
            public string Note { get; set; }
        }

        /// <summary>
        /// Reply decoding of the live parts, apart from the view model so that it runs without WPF.
        /// </summary>
        internal static class Replies
        {
            /// <summary>
            /// Splits a reply frame: returnCode from the network header, and the data after both
            /// headers (empty when the unit returned an error without data).
            /// </summary>
            internal static byte[] DecodeReply(byte[] buf, out UInt16 returnCode)
            {
                object packet = null;
                int offset = Utility.ByteArrayToStructure(buf, ref packet, typeof(NetworkReplyHeader));
                returnCode = ((NetworkReplyHeader)packet).ReturnCode;

                if (buf.Length < offset + Marshal.SizeOf(typeof(SerialReplyMessageHeader)))
                    return new byte[0];

                offset += Utility.ByteArrayToStructure(buf, ref packet, offset, typeof(SerialReplyMessageHeader));
                var size = Math.Min(((SerialReplyMessageHeader)packet).DataSize, buf.Length - offset);
                var data = new byte[size];
                Array.Copy(buf, offset, data, 0, size);
                return data;
            }

            /// <summary>
            /// Decodes the data of a GET_ALARM_LOG reply into log entries, in the unit's order.
            /// </summary>
            internal static List<LOG_ENTRY> DecodeAlarmLog(byte[] data)
            {
                var entries = new List<LOG_ENTRY>();
                int size = Marshal.SizeOf(typeof(LOG_RECORD));
                object packet = null;

                for (int offset = 0; data != null && offset + size <= data.Length; offset += size)
                {
                    Utility.ByteArrayToStructure(data, ref packet, offset, typeof(LOG_RECORD));
                    var record = (LOG_RECORD)packet;
                    entries.Add(new LOG_ENTRY
                    {
                        EntryHeader = new LOG_ENTRY_HEADER
                        {
                            RecordNumber = record.RecordNumber,
                            CycleNumber = record.CycleNumber,
                            TimeStamp = record.TimeStamp,
                            RecordType = record.RecordType
                        },
                        EntryData = new LOG_ENTRY_DATA
                        {
                            AlarmNumber = record.AlarmNumber,
                            AlarmSeverity = record.AlarmSeverity,
                            Code = record.Code,
                            Data = record.Data
                        },
                        Note = Encoding.ASCII.GetString(record.Note).TrimEnd('\0')
                    });
                }
                return entries;
            }

            /// <summary>
            /// Copies the counters of a GET_REALTIME_STATUS reply into the live status, whose setters
            /// keep the error and warning flags.
            /// </summary>
            internal static void ApplyRealTimeStatus(RT_STATUS rt, Models.PumpRealTimeStatus status)
            {
                status.Status = rt.Status;
                status.Indicators = rt.Indicators;
                status.LastDispenseCycle = rt.LastDispenseCycle;
                status.LastRecipeNum = rt.LastRecipeNum;
                status.LastDispenseVol_uL = rt.LastDispenseVol_uL;
                status.LastDispenseConfirmation_per = rt.LastDispenseConfirmation_per;
                status.TotalCycleCounts = rt.TotalCycleCounts;
                status.ResettableCycleCounts = rt.ResettableCycleCounts;
                status.LastClearedRecord = rt.LastClearedRecord;
                status.CriticalErrors = rt.CriticalErrors;
                status.Errors = rt.Errors;
                status.Warnings = rt.Warnings;
                status.Infos = rt.Infos;
                status.TotalAlarms = rt.TotalAlarms;
                status.LastClearedAlarmNum = rt.LastClearedAlarmNum;
                status.NewestAlarmNum = rt.NewestAlarmNum;
                status.NewestRecordNum = rt.NewestRecordNum;
                status.ProfileCycle = rt.ProfileCycle;
            }
        }

        /// <summary>
        /// A live chart trace: one of the six trace slots, in profile-number order.
        /// </summary>
        public class RealTimeTrace
        {
            public string TraceName { get; set; }
        }

        /// <summary>
        /// The queues between the status polling and the live chart: one queue per chart series
        /// (concentration, refractive index, system status, fluid temperature), each point keyed
        /// by the unit's sample number.
        /// </summary>
        public class PlotTraceQueues
        {
            private readonly Queue<KeyValuePair<uint, double>>[] mQueues;
            private readonly int mCapacity;

            public PlotTraceQueues(int series, int capacity)
            {
                mCapacity = capacity;
                mQueues = Enumerable.Range(0, series).Select(i => new Queue<KeyValuePair<uint, double>>()).ToArray();
            }

            /// <summary>
            /// Queues one sample on every series; past the capacity the oldest point is dropped.
            /// </summary>
            public void Add(uint index, double[] values)
            {
                lock (mQueues)
                {
                    for (int i = 0; i < mQueues.Length; i++)
                    {
                        mQueues[i].Enqueue(new KeyValuePair<uint, double>(index, values[i]));
                        if (mQueues[i].Count > mCapacity)
                            mQueues[i].Dequeue();
                    }
                }
            }

            /// <summary>
            /// Takes the oldest point of every series; an empty queue gives NaN, which the chart
            /// draws as a gap.
            /// </summary>
            public KeyValuePair<uint, double>[] GetPlotPoints()
            {
                lock (mQueues)
                {
                    return mQueues.Select(q => q.Count > 0 ? q.Dequeue() : new KeyValuePair<uint, double>(0, double.NaN)).ToArray();
                }
            }

            public int GetQueueLength(int series)
            {
                lock (mQueues)
                {
                    return mQueues[series].Count;
                }
            }

            public void Clear()
            {
                lock (mQueues)
                {
                    foreach (var q in mQueues)
                        q.Clear();
                }
            }
        }

        /// <summary>
        /// One entry of the File menu.
        /// </summary>
        public class MenuOption : NotificationObject
        {
            private bool mIsChecked;

            public string Header { get; set; }
            public ICommand Command { get; set; }
            public object CommandParameter { get; set; }
            public bool IsCheckable { get; set; }

            public bool IsChecked
            {
                get { return mIsChecked; }
                set
                {
                    mIsChecked = value;
                    RaisePropertyChanged(() => IsChecked);
                }
            }
        }

        /// <summary>
        /// The buttons of the modal prompt shown over the window while ShowOperationProgress is
        /// set; ProgressMessage is its text.
        /// </summary>
        public class ModalPrompt : NotificationObject
        {
            private string mOkButtonText = "Ok";
            private ICommand mOkCommand;
            private object mOkButtonParameter;
            private bool mOkButtonIsEnabled;
            private bool mOkButtonIsDefault = true;
            private string mCancelButtonText = "";
            private ICommand mCancelCommand;
            private object mCancelButtonParameter;
            private bool mCancelButtonIsEnabled;
            private bool mCancelButtonIsDefault;
            private bool mIsPasswordEntry;
            private string mPasswordText = "";

            public string OkButtonText { get { return mOkButtonText; } set { mOkButtonText = value; RaisePropertyChanged(() => OkButtonText); } }
            public ICommand OkCommand { get { return mOkCommand; } set { mOkCommand = value; RaisePropertyChanged(() => OkCommand); } }
            public object OkButtonParameter { get { return mOkButtonParameter; } set { mOkButtonParameter = value; RaisePropertyChanged(() => OkButtonParameter); } }
            public bool OkButtonIsEnabled { get { return mOkButtonIsEnabled; } set { mOkButtonIsEnabled = value; RaisePropertyChanged(() => OkButtonIsEnabled); } }
            public bool OkButtonIsDefault { get { return mOkButtonIsDefault; } set { mOkButtonIsDefault = value; RaisePropertyChanged(() => OkButtonIsDefault); } }
            public string CancelButtonText { get { return mCancelButtonText; } set { mCancelButtonText = value; RaisePropertyChanged(() => CancelButtonText); } }
            public ICommand CancelCommand { get { return mCancelCommand; } set { mCancelCommand = value; RaisePropertyChanged(() => CancelCommand); } }
            public object CancelButtonParameter { get { return mCancelButtonParameter; } set { mCancelButtonParameter = value; RaisePropertyChanged(() => CancelButtonParameter); } }
            public bool CancelButtonIsEnabled { get { return mCancelButtonIsEnabled; } set { mCancelButtonIsEnabled = value; RaisePropertyChanged(() => CancelButtonIsEnabled); } }
            public bool CancelButtonIsDefault { get { return mCancelButtonIsDefault; } set { mCancelButtonIsDefault = value; RaisePropertyChanged(() => CancelButtonIsDefault); } }

            /// <summary>
            /// True while the prompt asks for the user password (a box named "PasswordEnter"
            /// bound to PasswordText).
            /// </summary>
            public bool IsPasswordEntry { get { return mIsPasswordEntry; } set { mIsPasswordEntry = value; RaisePropertyChanged(() => IsPasswordEntry); } }
            public string PasswordText { get { return mPasswordText; } set { mPasswordText = value; RaisePropertyChanged(() => PasswordText); } }
        }
    }
}

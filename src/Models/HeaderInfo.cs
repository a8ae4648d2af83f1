using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using GALRAVIO.Helpers;

namespace GALRAVIO.Models
{
    /// <summary>
    /// The header of one profile (A or B): the unit and cycle it came from, when it was taken, its
    /// sample interval, the sample numbers of its four cycle markers and the names of its traces
    /// in series order.
    /// </summary>
    public class HeaderInfo : NotificationObject
    {
        private string mCycleNum = "";
        private DateTime mTimeStamp;
        private string mSystemName = "";
        private string mConnectionDetails = "";
        private ushort mModule_Type;
        private int mCode;
        private bool mIsReference;
        private uint mSampleInterval_ms;
        private ulong mStartOfCycle, mStartControl, mEndControl, mEndOfCycle;

        public HeaderInfo()
        {
            ViewCommand = new DelegateCommand(p => BindingHeaderInfo(), null);
        }

        /// <summary>Trace names, "Name (units)", in the order of the profile's chart series.</summary>
        public List<string> Tracenames { get; } = new List<string>();

        /// <summary>Lines of a profile file before its first data row.</summary>
        public int NumHeaderLines { get; set; }

        public string CycleNum { get { return mCycleNum; } set { mCycleNum = value; RaisePropertyChanged(() => CycleNum); } }
        public DateTime TimeStamp { get { return mTimeStamp; } }
        public string SystemName { get { return mSystemName; } set { mSystemName = value; RaisePropertyChanged(() => SystemName); } }
        public string ConnectionDetails { get { return mConnectionDetails; } set { mConnectionDetails = value; RaisePropertyChanged(() => ConnectionDetails); } }
        public ushort Module_Type { get { return mModule_Type; } set { mModule_Type = value; RaisePropertyChanged(() => Module_Type); } }
        public int Code { get { return mCode; } set { mCode = value; RaisePropertyChanged(() => Code); } }
        /// <summary>True when the profile is a reference cycle rather than the latest one.</summary>
        public bool IsReference { get { return mIsReference; } set { mIsReference = value; RaisePropertyChanged(() => IsReference); } }
        public uint SampleInterval_ms { get { return mSampleInterval_ms; } set { mSampleInterval_ms = value; RaisePropertyChanged(() => SampleInterval_ms); } }

        // The four cycle markers, as sample numbers from the start of the profile. MainWindow finds
        // them by these property names.
        public ulong StartOfCycle { get { return mStartOfCycle; } set { mStartOfCycle = value; RaisePropertyChanged(() => StartOfCycle); } }
        public ulong StartControl { get { return mStartControl; } set { mStartControl = value; RaisePropertyChanged(() => StartControl); } }
        public ulong EndControl { get { return mEndControl; } set { mEndControl = value; RaisePropertyChanged(() => EndControl); } }
        public ulong EndOfCycle { get { return mEndOfCycle; } set { mEndOfCycle = value; RaisePropertyChanged(() => EndOfCycle); } }

        /// <summary>The chart series built from the profile's tables, by table name.</summary>
        public IDictionary DeserializedChartData { get; set; }

        /// <summary>Shows this header: refreshes every field bound to it.</summary>
        public ICommand ViewCommand { get; private set; }

        public void SetTimeStamp(DateTime time)
        {
            mTimeStamp = time;
            RaisePropertyChanged(() => TimeStamp);
        }

        /// <summary>Tells the bindings that every header field may have changed.</summary>
        public void BindingHeaderInfo()
        {
            RaisePropertyChanged(() => CycleNum);
            RaisePropertyChanged(() => TimeStamp);
            RaisePropertyChanged(() => SystemName);
            RaisePropertyChanged(() => ConnectionDetails);
            RaisePropertyChanged(() => Module_Type);
            RaisePropertyChanged(() => Code);
            RaisePropertyChanged(() => IsReference);
            RaisePropertyChanged(() => SampleInterval_ms);
            RaisePropertyChanged(() => StartOfCycle);
            RaisePropertyChanged(() => StartControl);
            RaisePropertyChanged(() => EndControl);
            RaisePropertyChanged(() => EndOfCycle);
        }

        /// <summary>Back to an empty header, as before any profile was loaded.</summary>
        public void Clear()
        {
            mCycleNum = "";
            mTimeStamp = default(DateTime);
            mSystemName = "";
            mConnectionDetails = "";
            mModule_Type = 0;
            mCode = 0;
            mIsReference = false;
            mSampleInterval_ms = 0;
            mStartOfCycle = mStartControl = mEndControl = mEndOfCycle = 0;
            NumHeaderLines = 0;
            Tracenames.Clear();
            DeserializedChartData = null;
            BindingHeaderInfo();
        }
    }
}

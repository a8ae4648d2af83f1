// Stand-in unit: GET_SYSTEM_STATUS, GET_REALTIME_STATUS and GET_ALARM_LOG. The live status moves
// with the clock: one chart sample per sample period, a cycle every SamplesPerCycle samples, and an
// alarm record logged per cycle (the log keeps its newest LogSize records).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VM = GALRAVIO.ViewModels.PumpInformationViewModel;

namespace UnitSimulator
{
    public partial class Unit
    {
        public const int LogSize = 8;

        public VM.SYSTEM_STATUS LiveSystem = new VM.SYSTEM_STATUS { RT_GraphSampleRate_ms = 100, RT_GraphLength_sec = 60 };
        public uint SamplesPerCycle = 100;
        /// <summary>When the live status started; moving it back lets time pass.</summary>
        public DateTime LiveStarted = DateTime.UtcNow;

        /// <summary>The alarm log, newest record first.</summary>
        public readonly List<VM.LOG_RECORD> AlarmLog = new List<VM.LOG_RECORD>();
        private readonly ushort[] mSeverityCounts = new ushort[5];
        private uint mRecords, mAlarms;

        /// <summary>
        /// The records logged in turn: severity, alarm code, data word of its $TAG; code 0 is a system
        /// info record (type 3, shown by its note), which takes no alarm number.
        /// </summary>
        private static readonly Tuple<byte, VM.Alarms, uint>[] LiveAlarms =
        {
            Tuple.Create((byte)1, VM.Alarms.ST_ALARM_SOFTWARE_RESET, 0u),
            Tuple.Create((byte)1, VM.Alarms.ST_ALARM_NEW_MODULE, (uint)VM.Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_1),
            Tuple.Create((byte)2, VM.Alarms.ST_ALARM_UPPER_TEMPERATURE_SPECIFICATION_RESUMED, 4520u),
            Tuple.Create((byte)3, VM.Alarms.ST_ALARM_MODULE_SYNCS, 3u),
            Tuple.Create((byte)0, (VM.Alarms)0, 0u),
        };

        private uint Sample
        {
            get { return 1 + (uint)((DateTime.UtcNow - LiveStarted).TotalMilliseconds / LiveSystem.RT_GraphSampleRate_ms); }
        }

        /// <summary>Logs a record for every cycle ended (three at power-up).</summary>
        private uint AdvanceLog()
        {
            var cycle = Sample / SamplesPerCycle;
            while (mRecords < cycle + 3)
            {
                var alarm = LiveAlarms[mRecords % LiveAlarms.Length];
                mRecords++;
                var info = alarm.Item2 == 0;
                if (!info)
                    mAlarms++;
                mSeverityCounts[alarm.Item1]++;
                var note = Encoding.ASCII.GetBytes("cycle " + cycle);
                Array.Resize(ref note, VM.LOG_RECORD.NoteSize);
                AlarmLog.Insert(0, new VM.LOG_RECORD
                {
                    RecordNumber = mRecords, AlarmNumber = mAlarms, CycleNumber = cycle, RecordType = (byte)(info ? 3 : 1),
                    TimeStamp = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds,
                    AlarmSeverity = alarm.Item1, Code = (ushort)alarm.Item2, Data = alarm.Item3, Note = note
                });
                if (AlarmLog.Count > LogSize)
                    AlarmLog.RemoveAt(LogSize);
            }
            return cycle;
        }

        [Handles(VM.GalravioSerialCommandCode.GET_SYSTEM_STATUS)]
        private ushort SystemStatus(byte[] data, out byte[] reply)
        {
            reply = ToBytes(LiveSystem);
            return 0;
        }

        /// <summary>
        /// RT_STATUS then RI_SENSOR_STATUS: over each cycle the RI rises and falls from what the sensor
        /// reads and the fluid temperature swings around its reading; the concentration follows the
        /// table's first two rows; the status is profiling at a cycle's start.
        /// </summary>
        [Handles(VM.GalravioSerialCommandCode.GET_REALTIME_STATUS)]
        private ushort RealTimeStatus(byte[] data, out byte[] reply)
        {
            var sample = Sample;
            var cycle = AdvanceLog();
            var phase = Math.Sin(2 * Math.PI * sample / SamplesPerCycle);
            var ri = SensorRI + (float)(0.005 * (1 + phase));
            var rt = new VM.RT_STATUS
            {
                Status = (short)(sample % SamplesPerCycle < SamplesPerCycle / 10
                    ? VM.StatusCodes.ST_STATUS_START_PROFILING : VM.StatusCodes.ST_STATUS_READY),
                TotalCycleCounts = cycle, ResettableCycleCounts = cycle,
                CriticalErrors = mSeverityCounts[4], Errors = mSeverityCounts[3], Warnings = mSeverityCounts[2],
                Infos = mSeverityCounts[1], TotalAlarms = (ushort)mAlarms,
                NewestAlarmNum = mAlarms, NewestRecordNum = mRecords,
                ProfileCycle = ProfileCycle, SampleIndex = sample
            };
            var sensor = new VM.RI_SENSOR_STATUS
            {
                RefractiveIndex_Cal = ri, RefractiveIndex_Uncal = SensorRI,
                WindowTemp_Cal = FluidTemp + (float)(0.2 * phase),
                Concentration_Cal = ConcnTable[1] + (ri - ConcnTable[0]) * (ConcnTable[3] - ConcnTable[1]) / (ConcnTable[2] - ConcnTable[0])
            };
            reply = ToBytes(rt).Concat(ToBytes(sensor)).ToArray();
            return 0;
        }

        /// <summary>Data: ALARM_LOG_REQUEST; answers up to MaxEntries records from StartRecord on.</summary>
        [Handles(VM.GalravioSerialCommandCode.GET_ALARM_LOG)]
        private ushort AlarmLogRecords(byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            if (data.Length != System.Runtime.InteropServices.Marshal.SizeOf(typeof(VM.ALARM_LOG_REQUEST)))
                return (ushort)VM.ReturnCodes.ST_RET_BAD_SIZE;
            var request = FromBytes<VM.ALARM_LOG_REQUEST>(data);
            AdvanceLog();
            if (request.StartRecord >= AlarmLog.Count)
                return (ushort)VM.ReturnCodes.ST_RET_NO_RECORDS;
            reply = AlarmLog.Skip((int)request.StartRecord).Take(request.MaxEntries).SelectMany(r => ToBytes(r)).ToArray();
            return 0;
        }
    }
}

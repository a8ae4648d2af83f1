using System;
using System.Linq;
using System.Net;
using GALRAVIO.Helpers;
using GALRAVIO.Models;
using UnitSimulator;
using Xunit;
using VM = GALRAVIO.ViewModels.PumpInformationViewModel;

namespace GALRAVIO.Tests
{
    /// <summary>
    /// The live status and the alarm log read from the unit stand-in and decoded as the view model's
    /// polling does (SendCommand: SendBytes, ReceiveBytes, DecodeReply).
    /// </summary>
    public class LiveTests : IDisposable
    {
        private readonly Unit mUnit = new Unit();
        private readonly Gateway mGateway;
        private readonly ClientDirectConnection mCdc;

        public LiveTests()
        {
            mGateway = new Gateway(mUnit, IPAddress.Loopback, 0);
            mGateway.Start();
            mCdc = new COMMSIntf("127.0.0.1", mGateway.Port, 1, 0, false).Connect(null);
            CommunicationsInterface.ReceiveTimeout(mCdc, 2000);
        }

        public void Dispose()
        {
            CommunicationsInterface.ClientDirectClose(mCdc);
            mGateway.Dispose();
        }

        /// <summary>
        /// DecodeReply gives the reply data and puts the unit's return code in returnCode; commands
        /// that take no data are sent with null.
        /// </summary>
        private byte[] Send(VM.GalravioSerialCommandCode cmd, byte[] data, out ushort returnCode)
        {
            Assert.True(CommunicationsInterface.SendBytes(mCdc, cmd, data, 0, false));
            return VM.Replies.DecodeReply(CommunicationsInterface.ReceiveBytes(mCdc), out returnCode);
        }

        private byte[] AlarmLog(out ushort returnCode)
        {
            // Asks from record 0 for up to 200 entries, room enough for the whole log in one
            // reply.
            var request = new VM.ALARM_LOG_REQUEST { StartRecord = 0, MaxEntries = 200 };
            return Send(VM.GalravioSerialCommandCode.GET_ALARM_LOG, Utility.StructureToByteArray(request), out returnCode);
        }

        [Fact]
        public void LiveStatusDecodesIntoTheStatusModel()
        {
            object packet = null;
            Utility.ByteArrayToStructure(Send(VM.GalravioSerialCommandCode.GET_SYSTEM_STATUS, null, out var rc), ref packet, typeof(VM.SYSTEM_STATUS));
            Assert.Equal(0, rc);
            Assert.Equal(100u, ((VM.SYSTEM_STATUS)packet).RT_GraphSampleRate_ms);

            var reply = Send(VM.GalravioSerialCommandCode.GET_REALTIME_STATUS, null, out rc);
            // The realtime reply is an RT_STATUS followed directly by an RI_SENSOR_STATUS; the
            // offset returned by the first parse is where the second begins.
            var offset = Utility.ByteArrayToStructure(reply, ref packet, typeof(VM.RT_STATUS));
            var rt = (VM.RT_STATUS)packet;
            Utility.ByteArrayToStructure(reply, ref packet, offset, typeof(VM.RI_SENSOR_STATUS));
            var sensor = (VM.RI_SENSOR_STATUS)packet;
            var status = new PumpRealTimeStatus();
            // ApplyRealTimeStatus fills the model from the raw structure, and the asserts then
            // read the model instead of rt.
            VM.Replies.ApplyRealTimeStatus(rt, status);

            Assert.Equal(3u, status.NewestRecordNum);
            Assert.Equal(1, status.Warnings);
            Assert.InRange(sensor.RefractiveIndex_Cal, 1.3329f, 1.3431f);
            Assert.InRange(sensor.Concentration_Cal, -0.1f, 6f);
        }

        [Fact]
        public void AlarmLogRecordsDecodeWithTheirNotes()
        {
            var entries = VM.Replies.DecodeAlarmLog(AlarmLog(out var rc));
            Assert.Equal(0, rc);
            // Records come back newest first, and the newest, 3, is the one the realtime status
            // reported as NewestRecordNum.
            Assert.Equal(new uint[] { 3, 2, 1 }, entries.Select(e => e.EntryHeader.RecordNumber));
            Assert.Equal((ushort)VM.Alarms.ST_ALARM_UPPER_TEMPERATURE_SPECIFICATION_RESUMED, entries[0].EntryData.Code);
            Assert.Equal(4520u, entries[0].EntryData.Data);
            Assert.Equal("cycle 0", entries[0].Note);
        }
    }
}

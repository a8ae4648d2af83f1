/*
 * Runs concentration-table, temperature, version and firmware commands against a simulated Unit
 * served by a Gateway on loopback. The tests talk to it through COMMSIntf over a direct
 * connection, opened in the constructor and closed in Dispose. Send issues one command, reads the
 * reply code from the buffer's first two bytes and returns the payload that follows the two
 * headers. Read adds a success check and unpacks the payload with RegisterPacking. The firmware
 * tests build S-record lines with S3, parse them into a FirmwareImage and download that into the
 * unit's flash segments.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using GALRAVIO.Helpers;
using GALRAVIO.ViewModels;
using UnitSimulator;
using Xunit;
using Cmd = GALRAVIO.ViewModels.PumpInformationViewModel.GalravioSerialCommandCode;
using Rc = GALRAVIO.ViewModels.PumpInformationViewModel.ReturnCodes;

namespace GALRAVIO.Tests
{
    /// <summary>
    /// Concentration table, self tests and firmware download against the unit stand-in, through
    /// the comms layer and the view model's register packing and firmware image.
    /// </summary>
    public class TablesTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own Unit, gateway and
        /// connection.
        /// </summary>
        private readonly Unit mUnit = new Unit();
        private readonly Gateway mGateway;
        private readonly COMMSIntf mIntf;
        private readonly ClientDirectConnection mCdc;

        /// <summary>
        /// The concentration table is twenty floats, read and written as one block.
        /// </summary>
        private static readonly Type[] ConcnTypes = Enumerable.Repeat(typeof(float), 20).ToArray();

        public TablesTests()
        {
            // Port 0 lets the gateway take any free port, so the client reads the actual one back
            // from mGateway.Port after Start.
            mGateway = new Gateway(mUnit, IPAddress.Loopback, 0);
            mGateway.Start();
            mIntf = new COMMSIntf("127.0.0.1", mGateway.Port, 1, 0, false);
            mCdc = mIntf.Connect(null);
            // The timeout makes a missing reply fail the test instead of blocking it.
            mIntf.ReceiveTimeout(mCdc, 5000);
        }

        public void Dispose()
        {
            CommunicationsInterface.ClientDirectClose(mCdc);
            mGateway.Dispose();
        }

        private Rc Send(Cmd cmd, byte[] data, out byte[] reply)
        {
            Assert.True(CommunicationsInterface.SendBytes(mCdc, cmd, data, 0, false));
            var buf = CommunicationsInterface.ReceiveBytes(mCdc);
            // The payload starts after the 18-byte network header and the 4-byte serial header,
            // e.g. at offset 22.
            reply = buf.Skip(18 + 4).ToArray();
            return (Rc)BitConverter.ToUInt16(buf, 0);
        }

        private string[] Read(Cmd cmd, Type[] types)
        {
            byte[] reply;
            Assert.Equal(Rc.SUCCESS, Send(cmd, null, out reply));
            return RegisterPacking.Unpack(reply, types);
        }

        [Fact]
        public void ConcentrationTableIsWrittenAndReadBack()
        {
            var table = Read(Cmd.CONCN_TABLE, ConcnTypes);
            Assert.Equal(new[] { "1.333", "0", "1.35", "10", "65535" }, table.Take(5));

            // Index 4 (65535) and index 5 are overwritten, and the read-back expects the pair
            // followed by 65535 at index 6.
            table[4] = "1.36";
            table[5] = "20.5";
            byte[] reply;
            Assert.Equal(Rc.SUCCESS, Send(Cmd.WRITE_CONCN_TABLE, RegisterPacking.Pack(ConcnTypes, table), out reply));
            Assert.Equal(new[] { "1.36", "20.5", "65535" }, Read(Cmd.CONCN_TABLE, ConcnTypes).Skip(4).Take(3));
        }

        [Fact]
        public void TempCompCoefficientsAreWrittenWithTheRezeroChoice()
        {
            var types = new[] { typeof(float), typeof(float), typeof(float), typeof(UInt16) };
            // The trailing "1" is the UInt16 rezero choice, and the exact texts, such as
            // "1.5E-06", must survive the pack and unpack round trip.
            var coeffs = new[] { "-0.00021", "-0.0002", "1.5E-06", "1" };
            byte[] reply;
            Assert.Equal(Rc.SUCCESS, Send(Cmd.WRITE_RITEMPCOMP, RegisterPacking.Pack(types, coeffs), out reply));
            Assert.Equal(coeffs, Read(Cmd.RITEMPCOMP, types));
        }

        [Fact]
        public void TemperatureRezeroPacksMixedRegisterSizes()
        {
            // A UInt32 sits among six floats, so the packing has to handle mixed register sizes in
            // one block.
            var types = new[] { typeof(float), typeof(UInt32), typeof(float), typeof(float), typeof(float), typeof(float), typeof(float) };
            byte[] reply;
            // Only the first two fields carry input; the other five are sent as "--".
            Assert.Equal(Rc.SUCCESS, Send(Cmd.WRITE_TEST_TEMPERATURE_REZERO, RegisterPacking.Pack(types, new[] { "25", "20000", "--", "--", "--", "--", "--" }), out reply));
            var results = Read(Cmd.TEST_TEMPERATURE_REZERO, types);
            Assert.Equal(new[] { "25", "20000" }, results.Take(2));
            Assert.Equal("25.2", results[3]);
            Assert.Equal("25", results[5]);
        }

        [Fact]
        public void VersionReplyGivesVersionAndModuleType()
        {
            byte[] reply;
            Assert.Equal(Rc.SUCCESS, Send(Cmd.VERSION, null, out reply));
            object packet = null;
            Utility.ByteArrayToStructure(reply, ref packet, typeof(VERSION_INFO));
            var version = (VERSION_INFO)packet;
            Assert.Equal(mUnit.FirmwareVersion.Build, version.Build);
            Assert.Equal((ushort)PumpInformationViewModel.Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_1, version.ModuleType);
        }

        /// <summary>An S3 record: count, 4 address bytes, data, ones' complement checksum.</summary>
        private static string S3(uint address, byte[] data, int checksumError = 0)
        {
            // The count covers 4 address bytes, the data and 1 checksum byte, e.g. 16 data bytes
            // give 21. The address bytes are reversed so that, on a little-endian host, they go
            // out most significant first.
            var bytes = new[] { (byte)(data.Length + 5) }.Concat(BitConverter.GetBytes(address).Reverse()).Concat(data).ToList();
            // The low byte of the inverted sum is the checksum, and a non-zero checksumError
            // shifts it to make a corrupt record.
            bytes.Add((byte)(~bytes.Sum(b => b) + checksumError));
            return "S3" + string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        [Fact]
        public void FirmwareFileIsFlashedSegmentBySegment()
        {
            // The first segment (60 records, 960 bytes) goes out in more than one 800-byte chunk.
            var block = Enumerable.Range(0, 16).Select(i => (byte)i).ToArray();
            // Sixty contiguous 16-byte records from 0x10000 form one 960-byte segment, and 8 bytes
            // at 0x20000 form a second one, 968 bytes in all.
            var lines = new[] { "S00600004844521B" }
                .Concat(Enumerable.Range(0, 60).Select(r => S3(0x00010000 + (uint)r * 16, block.Select(b => (byte)(b + r)).ToArray())))
                .Concat(new[] { S3(0x00020000, block.Take(8).ToArray()), "S70500010000F9" }).ToArray();

            var image = FirmwareImage.Parse(lines);
            // Segments are keyed by start address, and adjacent records merge into one segment.
            Assert.Equal(new ulong[] { 0x10000, 0x20000 }, image.Segments.Select(s => s.Key));
            Assert.Equal(968, image.Size);

            // The second segment finds the unit still burning the first: sent again once it is done.
            Assert.Equal(0, image.Download(mIntf, mCdc, new BackgroundWorker { WorkerReportsProgress = true }, null));
            // Each flashed segment must hold exactly the bytes parsed for it.
            Assert.Equal(image.Segments[0].Value, mUnit.FlashSegments[0x10000]);
            Assert.Equal(image.Segments[1].Value, mUnit.FlashSegments[0x20000]);
        }

        [Fact]
        public void FirmwareErrorsStopTheDownload()
        {
            var block = new byte[16];
            // The second record's checksum is off by one, so Parse throws FormatException instead
            // of building an image.
            Assert.Throws<FormatException>(() => FirmwareImage.Parse(new[] { S3(0x00010000, block), S3(0x00010010, block, 1) }));

            var image = FirmwareImage.Parse(new[] { S3(0x00010000, block), S3(0x00000100, block) });
            // The record at 0x100 forms its own segment, which the unit rejects, and Download
            // passes that return code back.
            Assert.Equal((ushort)Rc.ST_RET_FIRMWARE_ILLEGAL_ADDRESS, image.Download(mIntf, mCdc, new BackgroundWorker { WorkerReportsProgress = true }, null));
            Assert.False(mUnit.FlashSegments.ContainsKey(0x100));
        }
    }
}

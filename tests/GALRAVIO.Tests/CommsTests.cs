using System;
using System.Net;
using System.Net.Sockets;
using GALRAVIO.Helpers;
using GALRAVIO.Models;
using GALRAVIO.Properties;
using UnitSimulator;
using Xunit;
using Cmd = GALRAVIO.ViewModels.PumpInformationViewModel.GalravioSerialCommandCode;

namespace GALRAVIO.Tests
{
    public class CommsTests : IDisposable
    {
        private readonly Unit mUnit = new Unit();
        private readonly Gateway mGateway;
        private readonly COMMSIntf mIntf;

        public CommsTests()
        {
            // Port 0 lets the system pick a free port; mGateway.Port gives the one chosen, which
            // the connections below use.
            mGateway = new Gateway(mUnit, IPAddress.Loopback, 0);
            mGateway.Start();
            mIntf = new COMMSIntf("127.0.0.1", mGateway.Port, 1, 0, false);
        }

        public void Dispose()
        {
            mGateway.Dispose();
        }

        [Fact]
        public void ProfileTraceIsReadInChunksAndDecoded()
        {
            Settings.Default.UnitHost = "127.0.0.1";
            Settings.Default.UnitPort = mGateway.Port;
            var connection = CommunicationsInterface.NewConnection(null, null, null);
            CommunicationsInterface.ReceiveTimeout(connection, 1500);

            var info = (GET_PROFILE_TRACE_INFO)Request(connection, Cmd.GET_PROFILE_TRACE_INFO,
                new GET_PROFILE_TRACE_INFO { Cycle = mUnit.ProfileCycle }, out var buf, out var id, out _);
            Assert.Equal(1, info.Encoding);

            const int trace = 5;
            var request = new GET_PROFILE_TRACE { Cycle = info.Cycle, Trace = trace, Size = 450 };
            var words = new ushort[info.EncodedSize[trace]];
            Assert.True(words.Length > 2 * request.Size);
            // With 2000 words and chunks of 450, the loop asks at 0, 450, 900, 1350 and 1800, and
            // the last reply holds only 200 words.
            for (; request.Start < words.Length; request.Start += request.Size)
            {
                Request(connection, Cmd.GET_PROFILE_TRACE, request, out buf, out id, out var dataSize);
                // Each reply's data ends with the 4-byte encoded size and the 2-byte trace number,
                // so only dataSize - 6 bytes are words; id is where the data starts in buf.
                for (var i = 0; i < dataSize - 6; i += 2)
                    words[request.Start + i / 2] = BitConverter.ToUInt16(buf, id + i);
            }
            CommunicationsInterface.ClientDirectClose(connection);

            Assert.Equal(info.UnencodedSize, Utility.DecodeProfileData(words, out var decoded, info.UnencodedSize));
            Assert.Equal(mUnit.ProfileSamples[trace], decoded);
        }

        /// <summary>Sends the command and returns the structure read after the reply headers.</summary>
        private static object Request(ClientDirectConnection connection, Cmd command, object structure, out byte[] buf, out int id, out int dataSize)
        {
            Assert.True(CommunicationsInterface.SendBytes(connection, command, Utility.StructureToByteArray(structure), 0, false));
            buf = CommunicationsInterface.ReceiveBytes(connection);
            object packet = null;
            // id becomes the offset just past the network header, then past the serial header, so
            // it ends on the reply data; the reply is read as the same structure type that was
            // sent.
            id = Utility.ByteArrayToStructure(buf, ref packet, typeof(NetworkReplyHeader));
            Assert.Equal(0, ((NetworkReplyHeader)packet).ReturnCode);
            id += Utility.ByteArrayToStructure(buf, ref packet, id, typeof(SerialReplyMessageHeader));
            dataSize = ((SerialReplyMessageHeader)packet).DataSize;
            Utility.ByteArrayToStructure(buf, ref packet, id, structure.GetType());
            return packet;
        }

        [Fact]
        public void DecodedProfileCountTellsShortAndOverrunningData()
        {
            Assert.Equal(5u, Utility.DecodeProfileData(new ushort[] { 2, 7, 3, 9 }, out var decoded, 5));
            Assert.Equal(new ushort[] { 7, 7, 9, 9, 9 }, decoded);
            // Too few pairs give a count below the expected size, and too many give a count above
            // it, while decoded is still cut to the expected 5 samples.
            Assert.Equal(2u, Utility.DecodeProfileData(new ushort[] { 2, 7 }, out _, 5));
            Assert.Equal(6u, Utility.DecodeProfileData(new ushort[] { 6, 1 }, out decoded, 5));
            Assert.Equal(new ushort[] { 1, 1, 1, 1, 1 }, decoded);
        }

        [Fact]
        public void FrameBytesFollowTheNetworkMessageLayout()
        {
            var frame = new NetworkMessage(Cmd.VERSION, 0x05, 2, new byte[] { 0xAA, 0xBB }, 0x1234).GetPayload();

            Assert.Equal(new byte[]
            {
                0x01, 0x00, 28, 0x00, 0xD0, 0x07, 6, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, // header
                0x05, 0x01, 0x34, 0x12, 2, 0, 0xAA, 0xBB, 0x78, 0xA1                    // serial packet, CRC
            }, frame);
        }

        [Fact]
        public void SilentGatewayTimesOutAndLostOnesFail()
        {
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            // The listener accepts no connection until later, yet the connect goes through, and
            // the single byte sent gets no reply within 200 ms.
            var intf = new COMMSIntf("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port, 1, 0, false);
            var cdc = intf.Connect(null);
            intf.ReceiveTimeout(cdc, 200);
            intf.Send(cdc, new byte[] { 1 }, 1);
            Assert.Throws<TimeoutException>(() => intf.ReceiveData(cdc));
            // its callers (profile load, status poll, registers) read a lost reply by its return code
            Assert.Equal((ushort)GALRAVIO.ViewModels.PumpInformationViewModel.ReturnCodes.ST_RET_COMM_ERROR,
                BitConverter.ToUInt16(CommunicationsInterface.ReceiveBytes(cdc), 0));

            silent.AcceptTcpClient().Close();
            Assert.False(Flasher.RetryAfterFlashBurn(intf, cdc, null));

            silent.Stop();
            cdc = intf.Connect(null);
            // After the listener stops, Connect reports the failure through Connected rather than
            // by throwing.
            Assert.False(cdc.Connected);
        }
    }
}

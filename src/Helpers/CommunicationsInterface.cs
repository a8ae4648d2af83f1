using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using GALRAVIO.Models;
using GALRAVIO.Properties;
using GALRAVIO.ViewModels;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// Requests to the unit over a direct connection: one serial command per NetworkMessage frame,
    /// one reply frame back.
    /// </summary>
    public static class CommunicationsInterface
    {
        /// <summary>
        /// The unit new connections go to: the gateway at the Settings' UnitHost and UnitPort, the
        /// unit at serial address 1 on gateway port 0, an SDLC line.
        /// </summary>
        public static COMMSIntf Unit
        {
            get { return new COMMSIntf(Settings.Default.UnitHost, Settings.Default.UnitPort, 1, 0, false); }
        }

        /// <summary>
        /// Opens a direct connection to Unit; never null: Connected is false when the gateway can't
        /// be reached. While the connection is open the view model's status poller keeps off the
        /// line. The three arguments are the view model's, and any of them may be null:
        /// </summary>
        /// <param name="priorityRequestQueue">the poller's queue of what goes before its polls: the
        /// open connection is queued; the closed ones at its head are dropped, here and by the poller,
        /// which skips its polls while the queue then still holds one.</param>
        /// <param name="sendPumpRequest">what the poller waits on between polls: set here, so that
        /// it sees the queue at once, and again by ClientDirectClose, so that polling goes on at
        /// once.</param>
        /// <param name="dataReceived">called with the byte count of every reply received on the
        /// connection (the total of bytes received in the status bar).</param>
        public static ClientDirectConnection NewConnection(ConcurrentQueue<ClientDirectConnection> priorityRequestQueue,
            AutoResetEvent sendPumpRequest, Action<int> dataReceived)
        {
            var connection = Unit.Connect(dataReceived);
            if (connection.Connected)
            {
                connection.SendPumpRequest = sendPumpRequest;
                while (priorityRequestQueue != null && priorityRequestQueue.TryPeek(out var head) && !head.Connected)
                    priorityRequestQueue.TryDequeue(out head);
                priorityRequestQueue?.Enqueue(connection);
                sendPumpRequest?.Set();
            }
            return connection;
        }

        public static void ReceiveTimeout(ClientDirectConnection connection, int milliseconds)
        {
            connection.Intf.ReceiveTimeout(connection, milliseconds);
        }

        /// <summary>
        /// Sends one serial command with its data (may be null), with the key when keyValid; false
        /// when the connection is closed or the frame could not be sent whole.
        /// </summary>
        public static bool SendBytes(ClientDirectConnection connection, PumpInformationViewModel.GalravioSerialCommandCode command,
            byte[] data, ushort key, bool keyValid)
        {
            if (!connection.Connected)
                return false;

            var intf = connection.Intf;
            var frame = keyValid
                ? new NetworkMessage(command, intf.Address, intf.ComPort, data, key).GetPayload()
                : new NetworkMessage(command, intf.Address, intf.ComPort, data).GetPayload();
            try
            {
                return intf.Send(connection, frame, frame.Length) == frame.Length;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// The whole reply to the last command: NetworkReplyHeader, SerialReplyMessageHeader and the
        /// reply data. A reply lost or late comes back as a NetworkReplyHeader alone, carrying
        /// ST_RET_COMM_ERROR.
        /// </summary>
        public static byte[] ReceiveBytes(ClientDirectConnection connection)
        {
            try
            {
                return connection.Intf.ReceiveData(connection);
            }
            catch (Exception ex) when (ex is TimeoutException || ex is SocketException || ex is System.IO.IOException || ex is ObjectDisposedException)
            {
                return Utility.StructureToByteArray(new NetworkReplyHeader { ReturnCode = (ushort)PumpInformationViewModel.ReturnCodes.ST_RET_COMM_ERROR });
            }
        }

        public static void ClientDirectClose(ClientDirectConnection connection)
        {
            if (connection == null)
                return;
            connection.Close();
            connection.SendPumpRequest?.Set();
        }
    }
}

using System;
using System.Net.Sockets;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// The way to one unit: the network gateway's host and TCP port, the gateway serial port the
    /// unit is on (ComPort), the unit's serial address there (Address), and whether that line is a
    /// plain serial line (IsSerial) rather than an SDLC line, which retries a lot and so answers
    /// slower. Sends request frames and receives reply frames on a ClientDirectConnection.
    /// </summary>
    public class COMMSIntf
    {
        public COMMSIntf(string host, int port, byte address, ushort comPort, bool isSerial)
        {
            Host = host;
            Port = port;
            Address = address;
            ComPort = comPort;
            IsSerial = isSerial;
        }

        public string Host { get; }
        public int Port { get; }
        public byte Address { get; }
        public ushort ComPort { get; }
        public bool IsSerial { get; }

        /// <summary>
        /// Opens a TCP connection to the gateway; Connected is false on the result when the gateway
        /// can't be reached.
        /// </summary>
        public ClientDirectConnection Connect(Action<int> dataReceived)
        {
            var cdc = new ClientDirectConnection(this, dataReceived);
            try
            {
                cdc.Client = new TcpClient(Host, Port);
            }
            catch (SocketException)
            {
            }
            return cdc;
        }

        public void ReceiveTimeout(ClientDirectConnection cdc, int milliseconds)
        {
            if (cdc.Client != null)
                cdc.Client.Client.ReceiveTimeout = milliseconds;
        }

        /// <summary>Sends the first length bytes; returns how many were sent.</summary>
        public int Send(ClientDirectConnection cdc, byte[] bytes, int length)
        {
            return cdc.Client.Client.Send(bytes, 0, length, SocketFlags.None);
        }

        /// <summary>
        /// Receives one whole reply: the 18-byte NetworkReplyHeader, whose DataSize counts the bytes
        /// that follow it (the SerialReplyMessageHeader and the reply data), then those bytes.
        /// Throws TimeoutException when the reply doesn't come within the receive timeout, and
        /// SocketException when the connection fails or the gateway closes it.
        /// </summary>
        public byte[] ReceiveData(ClientDirectConnection cdc)
        {
            var header = new byte[18];
            Receive(cdc, header, 0, header.Length);

            var reply = new byte[header.Length + (header[2] | (header[3] << 8))];
            header.CopyTo(reply, 0);
            Receive(cdc, reply, header.Length, reply.Length - header.Length);

            cdc.DataReceived?.Invoke(reply.Length);
            return reply;
        }

        private static void Receive(ClientDirectConnection cdc, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int received;
                try
                {
                    received = cdc.Client.Client.Receive(buffer, offset, count, SocketFlags.None);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut ||
                                                e.SocketErrorCode == SocketError.WouldBlock)
                {
                    throw new TimeoutException("No reply from the unit in time", e);
                }

                if (received == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);

                offset += received;
                count -= received;
            }
        }
    }
}

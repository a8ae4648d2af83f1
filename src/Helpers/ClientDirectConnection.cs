using System;
using System.Net.Sockets;
using System.Threading;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// One TCP connection to the unit's gateway, made by COMMSIntf.Connect or
    /// CommunicationsInterface.NewConnection.
    /// </summary>
    public class ClientDirectConnection
    {
        internal ClientDirectConnection(COMMSIntf intf, Action<int> dataReceived)
        {
            Intf = intf;
            DataReceived = dataReceived;
        }

        internal COMMSIntf Intf { get; }
        internal Action<int> DataReceived { get; }
        internal TcpClient Client { get; set; }
        /// <summary>Set on closing, to wake the status poller (see CommunicationsInterface.NewConnection).</summary>
        internal AutoResetEvent SendPumpRequest { get; set; }

        public bool Connected
        {
            get { return Client != null && Client.Connected; }
        }

        internal void Close()
        {
            Client?.Close();
            Client = null;
        }
    }
}

using System;

namespace GALRAVIO.Models
{
    /// <summary>
    /// Commands for the network gateway itself, written in bytes 0 and 1 of a NetworkMessage
    /// header. SEND_PACKET passes the serial packet that follows the header to the unit at the
    /// packet's address on the header's serial port.
    /// </summary>
    [Serializable]
    public enum GalravioNetworkCommandCode : ushort
    {
        SEND_PACKET = 1
    }
}

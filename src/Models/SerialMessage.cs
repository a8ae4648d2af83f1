using System;

namespace GALRAVIO.Models
{
    /// <summary>
    /// One serial packet for the unit, carried after the header of a NetworkMessage. Serializable
    /// because NetworkMessage.GetEncodedMessage serializes it as one of its fields.
    /// </summary>
    [Serializable]
    public class SerialMessage
    {
        private readonly byte mCommand;
        private readonly byte mAddress;
        private readonly byte[] mData;
        private readonly ushort mKey;

        public SerialMessage(byte command, byte address) : this(command, address, null, 0)
        {
        }

        public SerialMessage(byte command, byte address, ushort key) : this(command, address, null, key)
        {
        }

        public SerialMessage(byte command, byte address, byte[] data) : this(command, address, data, 0)
        {
        }

        public SerialMessage(byte command, byte address, byte[] data, ushort key)
        {
            mCommand = command;
            mAddress = address;
            mData = data;
            mKey = key;
        }

        /// <summary>
        /// The packet bytes: address, command, key (2 bytes, 0 when none), data length (2 bytes),
        /// the data, then a CRC-16/CCITT (polynomial 0x1021, initial value 0xFFFF) of all the
        /// bytes before it. Every 16-bit field is low byte first; a packet without data is 8 bytes.
        /// </summary>
        public byte[] GetMessage()
        {
            var dataLength = mData == null ? 0 : mData.Length;
            var packet = new byte[8 + dataLength];

            packet[0] = mAddress;
            packet[1] = mCommand;
            packet[2] = (byte)(mKey & 0x00FF);
            packet[3] = (byte)((mKey & 0xFF00) >> 8);
            packet[4] = (byte)(dataLength & 0x00FF);
            packet[5] = (byte)((dataLength & 0xFF00) >> 8);
            if (mData != null)
                mData.CopyTo(packet, 6);

            ushort crc = 0xFFFF;
            for (var i = 0; i < 6 + dataLength; i++)
            {
                crc ^= (ushort)(packet[i] << 8);
                for (var bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }

            packet[6 + dataLength] = (byte)(crc & 0x00FF);
            packet[7 + dataLength] = (byte)((crc & 0xFF00) >> 8);
            return packet;
        }
    }
}

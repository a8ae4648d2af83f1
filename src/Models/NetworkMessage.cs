using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Newtonsoft.Json;
using GALRAVIO.ViewModels;

namespace GALRAVIO.Models
{
    /// <summary>
    /// Needed for the BinaryFormatter call in GetEncodedMessage, which fails on types without this
    /// attribute.
    /// </summary>
    [Serializable()]
    public class NetworkMessage
    {
        /// <summary>
        /// Defines the payload command type only for network messages
        /// </summary>
        private GalravioNetworkCommandCode mBaseCommand;

        /// <summary>
        /// defines the byte count of the network message header
        /// </summary>
        public const ushort HeaderSize = 18;

        /// <summary>
        /// defines the time out of the serial port communication
        /// </summary>
        private ushort mTimeOuts;

        /// <summary>
        /// special commands
        /// </summary>
        private ushort mControlBits;

        /// <summary>
        /// defines the port properties of the GALRAVIO controller
        /// </summary>
        private ushort mSerialPort;

        /// <summary>
        /// defines a password to lock the serial line to a single client
        /// </summary>
        private uint mLockCode;

        /// <summary>
        /// defines the read and write factor on comm line
        /// </summary>
        private uint mReserved;

        private const ushort MaxPacketSize = 1024;

        /// <summary>
        /// defines the communication data transfered between client and the GALRAVIO Gateway
        /// </summary>
        private SerialMessage mPacketData;

        /// <summary>
        /// Used for gateway-level commands; port 0, a 1000 ms timeout, control bits 6, no lock
        /// code.
        /// </summary>
        public NetworkMessage(GalravioNetworkCommandCode cmdCode)
        {
            // A placeholder packet with command 0 and address 0x01 is still created, so GetPayload
            // appends its bytes after the header.
            mPacketData = new SerialMessage(0, 0x01);
            mBaseCommand = cmdCode;
            //create default port settings, always for now
            mSerialPort = 0; //Com1
            mTimeOuts = 1000; //timeout of 1 second
            mControlBits = 6; //6 bits
            mLockCode = 0; //no lock on line
            mReserved = 0; //reserved of no use
        }

        /// <summary>
        /// Wraps one serial command for a pump address on the given port; the network command is
        /// always SEND_PACKET, with a 2000 ms timeout.
        /// </summary>
        public NetworkMessage(PumpInformationViewModel.GalravioSerialCommandCode cmdCode, Byte address, UInt16 comPort)
        {
            mPacketData = new SerialMessage((byte)cmdCode, address);
            mBaseCommand = GalravioNetworkCommandCode.SEND_PACKET;
            //create default port settings, always for now
            mSerialPort = comPort;
            mTimeOuts = 2000; //timeout of 2 seconds
            mControlBits = 6; //6 bits
            mLockCode = 0; //no lock on line
            mReserved = 0; //reserved of no use
        }

        /// <summary>
        /// As above, with a key passed through to the serial packet.
        /// </summary>
        public NetworkMessage(PumpInformationViewModel.GalravioSerialCommandCode cmdCode, Byte address, UInt16 comPort, UInt16 key)
        {
            mPacketData = new SerialMessage((byte)cmdCode, address, key);
            mBaseCommand = GalravioNetworkCommandCode.SEND_PACKET;
            //create default port settings, always for now
            mSerialPort = comPort;
            mTimeOuts = 2000; //timeout of 2 seconds
            mControlBits = 6; //6 bits
            mLockCode = 0; //no lock on line
            mReserved = 0; //reserved of no use
        }

        /// <summary>
        /// As above, with data bytes carried in the serial packet.
        /// </summary>
        public NetworkMessage(PumpInformationViewModel.GalravioSerialCommandCode cmdCode, Byte address, UInt16 comPort, Byte[] data)
        {
            mPacketData = new SerialMessage((byte)cmdCode, address, data);
            mBaseCommand = GalravioNetworkCommandCode.SEND_PACKET;
            //create default port settings, always for now
            mSerialPort = comPort;
            mTimeOuts = 2000; //timeout of 2 seconds
            mControlBits = 6; //6 bits
            mLockCode = 0; //no lock on line
            mReserved = 0; //reserved of no use
        }

        /// <summary>
        /// As above, with both data bytes and a key.
        /// </summary>
        public NetworkMessage(PumpInformationViewModel.GalravioSerialCommandCode cmdCode, Byte address, UInt16 comPort, Byte[] data, UInt16 key)
        {
            mPacketData = new SerialMessage((byte)cmdCode, address, data, key);
            mBaseCommand = GalravioNetworkCommandCode.SEND_PACKET;
            //create default port settings, always for now
            mSerialPort = comPort;
            mTimeOuts = 2000; //timeout of 2 seconds
            mControlBits = 6; //6 bits
            mLockCode = 0; //no lock on line
            mReserved = 0; //reserved of no use
        }

        /// <summary>
        /// Serializes the whole object, fields included, rather than the wire frame that GetPayload
        /// builds; the type must therefore stay marked Serializable.
        /// </summary>
        public byte[] GetEncodedMessage()
        {
            var payload = new MemoryStream();
            var formatter = new BinaryFormatter();
            formatter.Serialize(payload, this);

            return payload.ToArray();
        }

        /// <summary>
        /// Builds the wire frame, an 18-byte header followed by the serial packet bytes starting at
        /// offset 18.
        /// </summary>
        public byte[] GetPayload()
        {
            //serialize the data first
            var data = mPacketData.GetMessage();

            byte[] retVal;
            if (data != null)
            {
                // The length field is set together with the buffer size so the two always agree.
                retVal = new byte[HeaderSize + data.Length];
                // The length field counts the whole frame, header included, little-endian in bytes
                // 2 and 3; a 6-byte packet gives 24, written as 0x18 then 0x00.
                retVal[2] = (byte)(((HeaderSize + data.Length) & 0x00FF));
                retVal[3] = (byte)(((HeaderSize + data.Length) & 0xFF00) >> 8);
            }
            else
            { 
                retVal = new byte[HeaderSize];
                // With no packet the frame is the bare header, so its length is always 18 and the
                // high byte is zero.
                retVal[2] = (byte)(HeaderSize);
                retVal[3] = (byte)(0);
            } 

            // Every header field is written low byte first, so the command code fills bytes 0 and
            // 1.
            retVal[0] = (byte)(((UInt16)mBaseCommand) & 0x00FF);
            retVal[1] = (byte)((((UInt16)mBaseCommand) & 0xFF00) >> 8);
            // The default 2000 ms timeout is written as 0xD0 then 0x07.
            retVal[4] = (byte)(mTimeOuts & 0x00FF);
            retVal[5] = (byte)((mTimeOuts & 0xFF00) >> 8);
            retVal[6] = (byte)(mControlBits & 0x00FF);
            retVal[7] = (byte)((mControlBits & 0xFF00) >> 8);
            retVal[8] = (byte)(mSerialPort & 0x00FF);
            retVal[9] = (byte)((mSerialPort & 0xFF00) >> 8);
            // The lock code and reserved fields are 32-bit, so each takes four bytes, least
            // significant first, in bytes 10 to 13 and 14 to 17.
            retVal[10] = (byte)(mLockCode & 0x000000FF);
            retVal[11] = (byte)((mLockCode & 0x0000FF00) >> 8);
            retVal[12] = (byte)((mLockCode & 0x00FF0000) >> 16);
            retVal[13] = (byte)((mLockCode & 0xFF000000) >> 24);
            retVal[14] = (byte)(mReserved & 0x000000FF);
            retVal[15] = (byte)((mReserved & 0x0000FF00) >> 8);
            retVal[16] = (byte)((mReserved & 0x00FF0000) >> 16);
            retVal[17] = (byte)((mReserved & 0xFF000000) >> 24);

            //append the payload there
            //u will never be null anyway, but
            if (data != null)
            {
                //copy the payload next
                data.CopyTo(retVal, HeaderSize);
            }

            return retVal;
        }
    }
}

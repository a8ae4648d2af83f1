/*
 * Turns S3 SREC text lines into a load address and a byte array, and streams firmware segments to
 * a device over a COMMSIntf connection. SrecordToByteArray decodes hex pairs through GetByte and
 * GetNybble and checks the record's length and checksum. SendSegment announces a segment with
 * FLASH_SEGMENT and then sends its bytes as numbered FLASH_DATA_SERIALIZED chunks. Callers pass
 * the sequence counter, the sent-byte total and the segment buffer by ref, so these carry over
 * between segment calls. RetryAfterFlashBurn polls the device with VERSION until it reports
 * SUCCESS or gives up. FocusExtension is a separate WPF attached property that moves keyboard
 * focus to an element.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using GALRAVIO.Log;
using GALRAVIO.Models;
using GALRAVIO.ViewModels;

#endregion

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// Holds no instance state; every method is static, and anything that must survive between
    /// calls is passed in by the caller through ref parameters.
    /// </summary>
    class Flasher
    {
#region Constants

        private const Boolean DEBUGGING = false;

#endregion
        
#region Methods

        /// <summary>
        ///  Get the byte in a char array
        /// </summary>
        /// <param name="c"></param>
        /// <param name="b"></param>
        /// <returns>bool: result</returns>
        public static bool GetByte(char[] c, out byte b)
        {
            // Exactly two hex characters are required; 99 is the failure value because a valid
            // nybble never exceeds 0xF.
            if (c.Length != 2)
            {
                b = 99;     //bad items should error
                return false;
            }

            // The first character is the high nybble, so "3A" gives 0x3 << 4 = 0x30, then adds
            // 0xA, giving 0x3A (58).
            byte nyb = GetNybble(c[0]);
            if (nyb > 0xF)
            {
                b = 99;
                return false;
            }

            b = (byte)(nyb << 4);

            nyb = GetNybble(c[1]);
            if (nyb > 0xF)
            {
                b = 99;
                return false;
            }

            b = (byte)(b + nyb);

            return true;

        } //GetByte

        /// <summary>
        /// Lower-case letters are accepted because of the ToUpper call. Any character that is not a
        /// hex digit yields 99, which callers detect with a &gt; 0xF test.
        /// </summary>
        public static byte GetNybble(char c)
        {
            c = Char.ToUpper(c);

            if (c < '0' || c > 'F')
            {
                return 99;
            }

            // The characters ':' through '@' sit between '9' and 'A', so the first range test
            // alone would let them through.
            if (c > '9' && c < 'A')
            {
                return 99;
            }

            if (c > '9')
            {
                // Letters map to 10 and up, so 'b' becomes 'B' and then 10 + 1 = 11.
                return ((byte)(10 + c - 'A'));
            }

            return (byte)(c - '0');

        } //GetNybble

        /// <summary>
        ///  convert a SREC to an array of bytes
        /// </summary>
        /// <param name="line"></param>
        /// <param name="size"></param>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <returns>size=byte count, address=memory address data is being programmed to, data=byte array</returns>
        public static bool SrecordToByteArray(String line, out ulong size, out ulong address, out byte[] data)
        {
            //break the SREC apart
            if (line.Length > 4 && line.Substring(0, 2) == "S3")
            {
                // checksum is a byte, so every += below wraps modulo 256, which is what the SREC
                // sum needs.
                byte count;
                byte cdat;
                byte checksum;

                //S3 is a (10)word per line SREC format: http://en.wikipedia.org/wiki/SREC_%28file_format%29
                if (!GetByte(line.Substring(2, 2).ToCharArray(), out count))
                {
                    size = 0;
                    address = 0;
                    data = null;
                    if (Logging.IfLogging())
                        Logging.Error("SrecordToByteArray() Bad SREC size");
                    return false;
                }
                else
                {
                    // The count byte is part of the checksummed bytes, so the running sum starts
                    // with it.
                    checksum = count;
                }

                // Count covers the four address bytes, the data and the checksum byte, and each
                // byte takes two characters after "S3" and the count. For example, count 0x09
                // needs 4 + 18 = 22 characters.
                if ((line.Length - 4) != (count * 2))
                {
                    size = 0;
                    address = 0;
                    data = null;
                    if (Logging.IfLogging())
                        Logging.Error("SrecordToByteArray() Line length does not match expected from SREC count");
                    return false;
                }

                // Subtracting 4 address bytes and 1 checksum byte from count gives the number of
                // data bytes. Count 0x09 gives 4, and a count below 5 would wrap this ulong.
                size = (ulong)(count - 5);  // size of of record (words of data to be programmed)

                if (!GetByte(line.Substring(4, 2).ToCharArray(), out cdat))
                {
                    size = 0;
                    address = 0;
                    data = null;
                    if (Logging.IfLogging())
                        Logging.Error("SrecordToByteArray() Bad address 3");
                    return false;
                }

                // The four address bytes are big-endian, so "00010200" builds 0x00010200. From
                // here on, a failure returns with size and any partly built address still set, and
                // with data null.
                address = (ulong)cdat << 24;
                checksum += cdat;

                if (!GetByte(line.Substring(6, 2).ToCharArray(), out cdat))
                {
                    data = null;
                    if (Logging.IfLogging())
                        Logging.Error("SrecordToByteArray() Bad address 2");
                    return false;
                }
                address += (ulong)(cdat << 16);
                checksum += cdat;

                if (!GetByte(line.Substring(8, 2).ToCharArray(), out cdat))
                {
                    data = null;
                    if (Logging.IfLogging())
                        Logging.Error("SrecordToByteArray() Bad address 1");
                    return false;
                }
                address += (ulong)(cdat << 8);
                checksum += cdat;

                if (!GetByte(line.Substring(10, 2).ToCharArray(), out cdat))
                {
                    data = null;
                    if (Logging.IfLogging())
                        Logging.Error("SrecordToByteArray() Bad address 0");
                    return false;
                }

                address += cdat;
                checksum += cdat;

                // Fourteen characters are not data: 2 for the type, 2 for the count, 8 for the
                // address and 2 for the checksum. For the 22-character example this gives (22 -
                // 14) / 2 = 4, which equals size.
                data = new byte[(line.Length - 14) / 2];

                for (int i = 0; i < data.Length; i++)
                {
                    if (!GetByte(line.Substring(12 + i * 2, 2).ToCharArray(), out cdat))
                    {
                        data = null;
                        if (Logging.IfLogging())
                            Logging.Error("SrecordToByteArray() Bad data");
                        return false;
                    }
                    // The sum is taken before the pair swap below, and addition does not depend on
                    // order, so the swap does not affect the checksum.
                    checksum += cdat;
                    data[i] = cdat;
                }
                
// ReSharper disable once ForCanBeConvertedToForeach
                for (var i = 0; i < data.Length; i += 2)
                {
                    // Passes each even index with the index after it to ByteSwapper, so the
                    // returned data is not in the order the record lists it.
                    ByteSwapper.SwapArrayElements(data, i, i + 1);
                }

                // The checksum byte follows the data, at character 12 + size * 2. That is 20 in
                // the 4-byte example.
                if (!GetByte(line.Substring(12 + ((int)size * 2), 2).ToCharArray(), out cdat))
                {
                    if (Logging.IfLogging())
                        Logging.Error("Bad checksum in SREC");
                    return false;
                }
                checksum += cdat;

                // SREC stores the ones' complement of the sum, so count, address, data and
                // checksum together must add up to 0xFF modulo 256.
                if (checksum != 0xFF)
                {
                    if (Logging.IfLogging())
                        Logging.Error("checksum after invert 0x" + ((~checksum).ToString("X")));
                    if (Logging.IfLogging())
                        Logging.Error("checksum calc failed");
                    return false;
                }

                if (Logging.IfLogging())
                    Logging.Info(String.Format("SrecordToByteArray()  size={0} address={1}", size, address));

                return true;
            }
            else
            {
                // Any record type other than S3, such as a header or termination record, is
                // rejected here without logging.
                size = 0;
                address = 0;
                data = null;
                return false;
            }

        }

        /// <summary>
        ///  retry the flash burn to see if we are ready yet
        /// </summary>
        /// <param name="cIntf"></param>
        /// <param name="cdc"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static Boolean RetryAfterFlashBurn(COMMSIntf cIntf, ClientDirectConnection cdc, ushort? key)
        {

            // 1015 is both the starting code and the loop condition. The loop keeps polling while
            // this value is unchanged, and SendSegment returns the same value on a
            // SocketException.
            UInt16 returnCode = (UInt16)1015;

            var startTime = System.DateTime.Now;

            if (Logging.IfLogging())
                Logging.Info("RetryAfterFlashBurn()");

            do
            {
                try
                {

                    // Serial links get a 2 second receive timeout; other links get 30 seconds.
                    if (cIntf.IsSerial)
                        cIntf.ReceiveTimeout(cdc, 2000);                // timeout receive in 2 seconds
                    else
                        cIntf.ReceiveTimeout(cdc, 30000);                // timeout receive in 30 seconds as SDLC has to retry a lot

                    object rep = null;

                    byte[] sendBytes = null;

                    // The optional key selects which NetworkMessage constructor builds the VERSION
                    // request.
                    if (key != null)
                        sendBytes = new NetworkMessage(PumpInformationViewModel.GalravioSerialCommandCode.VERSION, cIntf.Address, cIntf.ComPort, key.Value).GetPayload();
                    else
                        sendBytes = new NetworkMessage(PumpInformationViewModel.GalravioSerialCommandCode.VERSION, cIntf.Address, cIntf.ComPort).GetPayload();

                    if (Logging.IfLogging())
                        Logging.Info("RetryAfterFlashBurn() VERSION sendBytes=" + (sendBytes.Length));

                    // A short send ends polling at once with false, rather than retrying.
                    if (cIntf.Send(cdc, sendBytes, sendBytes.Length) == sendBytes.Length)
                    {

                        // The reply is read as a NetworkReplyHeader, and only its ReturnCode is
                        // used.
                        Utility.ByteArrayToStructure(cIntf.ReceiveData(cdc), ref rep, typeof(NetworkReplyHeader));
                        NetworkReplyHeader networkHeader = (NetworkReplyHeader)rep;

                        returnCode = networkHeader.ReturnCode;

                        if (Logging.IfLogging())
                            Logging.Info("RetryAfterFlashBurn() returnCode=" + returnCode);

                        // Any code other than SUCCESS or 1015 ends the loop on the next condition
                        // test, reaching the final return false.
                        if (networkHeader.ReturnCode == (UInt16)PumpInformationViewModel.ReturnCodes.SUCCESS)
                            return true;

                    }
                    else
                    {
                        if (Logging.IfLogging())
                            Logging.Info("RetryAfterFlashBurn() return false");

                        return false;
                    }

                }
                catch (SocketException)
                {
                    if (Logging.IfLogging())
                        Logging.Info("RetryAfterFlashBurn() SocketException");
                    return false;
                }
                catch (TimeoutException)
                {
                    if (Logging.IfLogging())
                        Logging.Info("RetryAfterFlashBurn() TimeoutException");
                    Thread.Sleep(100);
                    //timeout errors can be ignored/retried as the device is busy writing flash, send data though should always
                    //only take less than milliseconds, so if so many are failing we error.
                }

                var endTime = System.DateTime.Now;
                TimeSpan elapsedTime = endTime.Subtract(startTime);

                // check elapsed time
                if (elapsedTime.TotalSeconds >= 240)
                    return false;


            } while (returnCode == (UInt16)1015);
        
            return false;
        }

        /// <summary>
        /// send a segment of an s record file
        /// </summary>
        /// <param name="cIntf"></param>
        /// <param name="cdc"></param>
        /// <param name="StartAddress"></param>
        /// <param name="Sent"></param>
        /// <param name="Size"></param>
        /// <param name="DataSequence"></param>
        /// <param name="SegmentBuffer"></param>
        /// <param name="ImageSize"></param>
        /// <param name="bw"></param>
        /// <param name="key"></param>
        /// <returns>UInt16 = returnCode</returns>
        public static ushort SendSegment(COMMSIntf cIntf, ClientDirectConnection cdc, ref ulong StartAddress, ref int Sent, ref ulong Size, 
            ref ulong DataSequence, ref Byte[] SegmentBuffer, ref int ImageSize, ref System.ComponentModel.BackgroundWorker bw, ushort? key)
        {

            // currentAddress is only used in the per-chunk log line.
            ulong currentAddress = StartAddress;

            if (Logging.IfLogging())
                Logging.Info(string.Format("SendSegment() StartAddress={0} Size={1}", StartAddress, Size));

            try
            {
                
                // The start address is cut to 32 bits and converted with BitConverter, which uses
                // the host's byte order.
                byte[] galravioAddress = BitConverter.GetBytes((UInt32)StartAddress);

                byte[] sendBytes = null;

                if (key != null)
                    sendBytes = new NetworkMessage(PumpInformationViewModel.GalravioSerialCommandCode.FLASH_SEGMENT, cIntf.Address, cIntf.ComPort, galravioAddress, key.Value).GetPayload();
                else
                    sendBytes = new NetworkMessage(PumpInformationViewModel.GalravioSerialCommandCode.FLASH_SEGMENT, cIntf.Address, cIntf.ComPort, galravioAddress).GetPayload();

                object networkHeader = null;

                if (Logging.IfLogging())
                    Logging.Info(string.Format("FLASH_SEGMENT len={0} address={1}", sendBytes.Length, StartAddress));

                // The segment header must succeed before any data is sent. A non-SUCCESS reply is
                // returned to the caller unchanged, and the request bytes are logged.
                if (cIntf.Send(cdc, sendBytes, sendBytes.Length) == sendBytes.Length)
                {
                    var receiveData = cIntf.ReceiveData(cdc);
                    Utility.ByteArrayToStructure(receiveData, ref networkHeader, typeof(NetworkReplyHeader));
                    NetworkReplyHeader repHeader = (NetworkReplyHeader)networkHeader;

                    if (Logging.IfLogging())
                        Logging.Info(String.Format("SendSegment() networkHeader.ReturnCode={0} ", repHeader.ReturnCode));

                    if (repHeader.ReturnCode != (UInt16)PumpInformationViewModel.ReturnCodes.SUCCESS)
                    {
                        if (Logging.IfLogging())
                            Logging.Error(String.Format(
                                "--------------------NON-ZERO RETURN FROM FLASH_SEGMENT COMMAND: {0}-------------------",
                                repHeader.ReturnCode));

                        if (Logging.IfLogging())
                            Logging.WriteBuf(sendBytes, sendBytes.Length);
                        return repHeader.ReturnCode;

                    }

                    // Size is split into chunks of at most 800 bytes, so 2000 bytes go as 800, 800
                    // and 400. A Size of zero sends no data messages.
                    int bytesLeft = (int)Size;
                    int chunkSize;
                    int chunkIndex = 0; //offset from which to start copying data from segemntBuffer
                    while (bytesLeft > 0)
                    {

                        chunkSize = 800;
                        if (chunkSize > bytesLeft)
                            chunkSize = bytesLeft;

                        sendBytes = new byte[chunkSize + 4];
                        // DataSequence is incremented before use, so a caller starting at 0
                        // numbers the first chunk 1. The count continues across segments because
                        // it is passed by ref.
                        DataSequence++;

                        // Each data payload is a 4-byte sequence number followed by the chunk
                        // bytes. The chunk is copied from SegmentBuffer at chunkIndex.
                        BitConverter.GetBytes((UInt32)DataSequence).CopyTo(sendBytes, 0);

                        Array.Copy(SegmentBuffer, chunkIndex, sendBytes, 4, chunkSize);

                        sendBytes = new NetworkMessage(PumpInformationViewModel.GalravioSerialCommandCode.FLASH_DATA_SERIALIZED, cIntf.Address, cIntf.ComPort, sendBytes).GetPayload();

                        if (Logging.IfLogging())
                            Logging.Info(String.Format("SendSegment() FLASH_DATA_SERIALIZED {0} sendBytes={1} segBufChunkIdx=0x{2} currentAddress=0x{3}",
                                DataSequence, sendBytes.Length.ToString(), chunkIndex.ToString("X"), currentAddress.ToString("X")));

                        if (cIntf.Send(cdc, sendBytes, sendBytes.Length) == sendBytes.Length)
                        {

                            try
                            {
                                // If this receive throws, receiveData still holds the previous
                                // reply, which already passed the SUCCESS check, so the header
                                // test below passes and the next chunk is sent.
                                receiveData = cIntf.ReceiveData(cdc);
                            }
                            catch (SocketException)
                            {
                                //ignore the exception at this point is it allows the next segment to be sent in one exchange
                            }
                            catch (Exception)
                            {
                                //ignore the exception at this point is it allows the next segment to be sent in one exchange    
                            }

                            Utility.ByteArrayToStructure(receiveData, ref networkHeader, typeof(NetworkReplyHeader));
                            repHeader = (NetworkReplyHeader)networkHeader;

                            // A failed chunk returns its code at once. Sent and SegmentBuffer then
                            // reflect only the chunks acknowledged so far.
                            if (repHeader.ReturnCode != (UInt16)PumpInformationViewModel.ReturnCodes.SUCCESS)
                            {
                                if (Logging.IfLogging())
                                    Logging.Info(String.Format(
                                    "--------------------NON-ZERO RETURN FROM FLASH_DATA_SERIALIZED COMMAND: {0}-------------------",
                                    repHeader.ReturnCode));

                                return repHeader.ReturnCode;
                            }

                        }
                        else
                            return (UInt16)PumpInformationViewModel.ReturnCodes.ST_RET_COMM_ERROR;

                        // Sent is a running total over the whole image, so progress is image-wide.
                        // For example, Sent 4000 with ImageSize 16000 reports 25.
                        Sent += chunkSize;
                        chunkIndex += chunkSize;
                        bytesLeft -= chunkSize;
                        currentAddress += (UInt16)chunkSize;

                        bw.ReportProgress((int)(((double)Sent / (double)ImageSize) * 100.0));
                    }

                    // The caller's buffer is replaced with a new one of
                    // FirmwareImage.MaxSegmentSize, ready for the next segment. This happens only
                    // after every chunk succeeds.
                    SegmentBuffer = new byte[FirmwareImage.MaxSegmentSize];

                }
                else
                    return (UInt16)PumpInformationViewModel.ReturnCodes.ST_RET_COMM_ERROR;
            
            }
            catch (SocketException)
            {
                // A socket error during the exchange returns 1015 instead of a comm error. Other
                // exception types are not caught here and reach the caller.
                return (UInt16)1015;
            }

            return (UInt16)PumpInformationViewModel.ReturnCodes.SUCCESS;

        }

#endregion

    }

    /// <summary>
    /// Binding IsFocused to true in XAML moves keyboard focus to the element.
    /// </summary>
    public static class FocusExtension
    {
        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// The default is false. The callback runs only when the value changes, so setting true
        /// again while it is already true does not refocus.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension),
                new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The hard cast throws if the property is attached to anything that is not a
            // UIElement.
            var uie = (UIElement)d;
            if ((bool)e.NewValue)
            {
                uie.Focus(); // Don't care about false values.
            }
        }
    }
}

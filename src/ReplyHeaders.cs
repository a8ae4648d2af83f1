/*
 * Byte-packed, sequentially laid out reply headers, so fields marshal in order with no padding: 4
 * bytes for the serial header and 18 for the network header.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SerialReplyMessageHeader
{
    public byte Address;
    public byte CmdRespCode;
    public ushort DataSize;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class NetworkReplyHeader
{
    public ushort ReturnCode;
    public ushort DataSize;
    public ushort Reserved1;
    public ushort Reserved2;
    public ushort Reserved3;
    public uint Reserved4;
    public uint Reserved5;
}

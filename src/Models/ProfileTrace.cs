using System.Runtime.InteropServices;

namespace GALRAVIO.Models
{
    /// <summary>
    /// GET_PROFILE_TRACE_INFO request and reply data. The request gives the Cycle; the unit's reply
    /// fills in the rest for that cycle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class GET_PROFILE_TRACE_INFO
    {
        public uint Cycle;
        /// <summary>Unix seconds of the cycle.</summary>
        public uint Time;
        public uint StartCycle;
        public uint EndCycle;
        public ushort SampleInterval;
        /// <summary>0: plain UInt16 samples; 1: run-length coded (see Utility.DecodeProfileData).</summary>
        public ushort Encoding;
        /// <summary>Samples per trace once decoded.</summary>
        public uint UnencodedSize;
        /// <summary>UInt16 words each of the 6 traces takes as sent, indexed by trace number.</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public uint[] EncodedSize = new uint[6];
    }

    /// <summary>
    /// GET_PROFILE_TRACE request: up to Size words of trace number Trace of the cycle, from word
    /// Start of the trace as sent. The reply data is the words read, then the trace's encoded size
    /// (4 bytes) and the trace number (2 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class GET_PROFILE_TRACE
    {
        public uint Cycle;
        public ushort Trace;
        public uint Start;
        public ushort Size;
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GALRAVIO.Helpers;

namespace GALRAVIO.ViewModels
{
    /// <summary>
    /// The unit's reply to VERSION: firmware version and the module type it reports
    /// (a PumpInformationViewModel.Modules value).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VERSION_INFO
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort ModuleType;
    }

    /// <summary>
    /// The unit lays out a command's registers one after the other, in list order, each sized by
    /// its type (little-endian). Values travel as text in pump units, as GalravioRegister keeps
    /// them.
    /// </summary>
    public static class RegisterPacking
    {
        public static byte[] Pack(IList<Type> types, IList<string> values)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < types.Count; i++)
            {
                double d;
                // A result not yet known ("--") goes out as 0.
                if (!double.TryParse(values[i], System.Globalization.NumberStyles.Any, Utility.CurrentCultureInfo, out d))
                    d = 0;
                if (types[i] == typeof(float)) bytes.AddRange(BitConverter.GetBytes((float)d));
                else if (types[i] == typeof(UInt32)) bytes.AddRange(BitConverter.GetBytes((UInt32)d));
                else if (types[i] == typeof(Int32)) bytes.AddRange(BitConverter.GetBytes((Int32)d));
                else if (types[i] == typeof(UInt16)) bytes.AddRange(BitConverter.GetBytes((UInt16)d));
                else if (types[i] == typeof(Int16)) bytes.AddRange(BitConverter.GetBytes((Int16)d));
                else throw new ArgumentException("Unsupported register type " + types[i]);
            }
            return bytes.ToArray();
        }

        public static string[] Unpack(byte[] data, IList<Type> types)
        {
            var values = new string[types.Count];
            int at = 0;
            for (int i = 0; i < types.Count; i++)
            {
                var c = Utility.CurrentCultureInfo;
                if (types[i] == typeof(float)) { values[i] = BitConverter.ToSingle(data, at).ToString("R", c); at += 4; }
                else if (types[i] == typeof(UInt32)) { values[i] = BitConverter.ToUInt32(data, at).ToString(c); at += 4; }
                else if (types[i] == typeof(Int32)) { values[i] = BitConverter.ToInt32(data, at).ToString(c); at += 4; }
                else if (types[i] == typeof(UInt16)) { values[i] = BitConverter.ToUInt16(data, at).ToString(c); at += 2; }
                else if (types[i] == typeof(Int16)) { values[i] = BitConverter.ToInt16(data, at).ToString(c); at += 2; }
                else throw new ArgumentException("Unsupported register type " + types[i]);
            }
            return values;
        }
    }
}

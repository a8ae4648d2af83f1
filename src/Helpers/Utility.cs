using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// Shared helpers: the culture's number and list separators, and byte images of the
    /// protocol's structures.
    /// </summary>
    public static partial class Utility
    {
        public static CultureInfo CurrentCultureInfo
        {
            get { return CultureInfo.CurrentCulture; }
        }

        public static bool IsUSCulture
        {
            get { return CurrentCultureInfo.Name == "en-US"; }
        }

        public static string NumberDecimalSeparator
        {
            get { return CurrentCultureInfo.NumberFormat.NumberDecimalSeparator; }
        }

        public static string USNumberDecimalSeparator
        {
            get { return CultureInfo.GetCultureInfo("en-US").NumberFormat.NumberDecimalSeparator; }
        }

        /// <summary>
        /// The culture's list separator, used between the columns of CSV files.
        /// </summary>
        public static string Separator
        {
            get { return CurrentCultureInfo.TextInfo.ListSeparator; }
        }

        /// <summary>
        /// The bytes of a structure (or a class with sequential layout), as it lies in memory.
        /// </summary>
        public static byte[] StructureToByteArray(object obj)
        {
            int len = Marshal.SizeOf(obj);
            byte[] bytes = new byte[len];
            IntPtr ptr = Marshal.AllocHGlobal(len);
            try
            {
                Marshal.StructureToPtr(obj, ptr, false);
                Marshal.Copy(ptr, bytes, 0, len);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return bytes;
        }

        /// <summary>
        /// Reads a structure of type t from the start of bytearray into obj; returns the bytes used.
        /// </summary>
        public static int ByteArrayToStructure(byte[] bytearray, ref object obj, Type t)
        {
            return ByteArrayToStructure(bytearray, ref obj, 0, t);
        }

        /// <summary>
        /// Reads a structure of type t from bytearray at offset into obj; returns the bytes used.
        /// </summary>
        public static int ByteArrayToStructure(byte[] bytearray, ref object obj, int offset, Type t)
        {
            int len = Marshal.SizeOf(t);
            IntPtr ptr = Marshal.AllocHGlobal(len);
            try
            {
                Marshal.Copy(bytearray, offset, ptr, len);
                obj = Marshal.PtrToStructure(ptr, t);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return len;
        }
    }
}

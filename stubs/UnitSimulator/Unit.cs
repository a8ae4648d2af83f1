// Stands in for the sensor unit: answers the serial commands from a small state of its own. Its
// handlers are spread over one file per command area (Unit.*.cs); a method marked [Handles(...)]
// answers the commands it names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using GALRAVIO.ViewModels;

namespace UnitSimulator
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class HandlesAttribute : Attribute
    {
        public HandlesAttribute(PumpInformationViewModel.GalravioSerialCommandCode command)
        {
            Command = command;
        }

        public PumpInformationViewModel.GalravioSerialCommandCode Command { get; }
    }

    public partial class Unit
    {
        /// <summary>The gateway's "Unknown command" return code.</summary>
        public const ushort UnknownCommand = 1002;

        /// <summary>Answers one command: returns the return code, reply is the reply data.</summary>
        public delegate ushort Handler(byte[] data, out byte[] reply);

        private readonly Dictionary<PumpInformationViewModel.GalravioSerialCommandCode, Handler> mHandlers;

        public Unit()
        {
            mHandlers = new Dictionary<PumpInformationViewModel.GalravioSerialCommandCode, Handler>();
            foreach (var method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (var handles in method.GetCustomAttributes<HandlesAttribute>())
                    mHandlers.Add(handles.Command, (Handler)Delegate.CreateDelegate(typeof(Handler), this, method));
        }

        /// <summary>One command at a time, whichever connection it comes on.</summary>
        public ushort Handle(byte command, byte[] data, out byte[] reply)
        {
            lock (mHandlers)
            {
                if (mHandlers.TryGetValue((PumpInformationViewModel.GalravioSerialCommandCode)command, out var handler))
                    return handler(data, out reply);
            }
            reply = new byte[0];
            return UnknownCommand;
        }

        public static byte[] ToBytes(object structure)
        {
            var bytes = new byte[Marshal.SizeOf(structure)];
            var buffer = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.StructureToPtr(structure, buffer, false);
                Marshal.Copy(buffer, bytes, 0, bytes.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return bytes;
        }

        public static T FromBytes<T>(byte[] bytes) where T : class
        {
            var buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
            try
            {
                Marshal.Copy(bytes, 0, buffer, Math.Min(bytes.Length, Marshal.SizeOf(typeof(T))));
                return (T)Marshal.PtrToStructure(buffer, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        private static byte[] Words(IEnumerable<ushort> words)
        {
            return words.SelectMany(BitConverter.GetBytes).ToArray();
        }
    }
}

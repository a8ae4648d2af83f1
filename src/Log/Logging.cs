using System;
using System.Diagnostics;
using System.IO;

namespace GALRAVIO.Log
{
    /// <summary>
    /// The program's trace log, written through System.Diagnostics trace listeners.
    /// </summary>
    public static class Logging
    {
        private static bool mLogging;

        /// <summary>
        /// Sets up the trace log: toFile writes it to GALRAVIO.log in the user's local application
        /// data folder, toConsole to the console. Logging is on when either is set.
        /// </summary>
        public static void SetupTracers(bool toFile, bool toConsole)
        {
            if (toFile)
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GALRAVIO");
                Directory.CreateDirectory(folder);
                Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(folder, "GALRAVIO.log")));
            }
            if (toConsole)
            {
                Trace.Listeners.Add(new ConsoleTraceListener());
            }
            Trace.AutoFlush = true;
            mLogging = toFile || toConsole;
        }

        /// <summary>
        /// True once SetupTracers has turned logging on.
        /// </summary>
        public static bool IfLogging()
        {
            return mLogging;
        }

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        /// <summary>
        /// Logs the first len bytes of buf in hex.
        /// </summary>
        public static void WriteBuf(byte[] buf, int len)
        {
            Write("BUF", BitConverter.ToString(buf, 0, len));
        }

        private static void Write(string level, string message)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, level, message));
        }
    }
}

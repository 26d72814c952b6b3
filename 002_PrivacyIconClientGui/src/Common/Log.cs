using System;
using System.Diagnostics;
using System.IO;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// The program's log: each line goes to the trace listeners and to a log file in the user's
    /// temporary folder (PICON_LOG names another file).
    /// </summary>
    public static class Log
    {
        static readonly object Sync = new object();

        public static string FilePath =
            Environment.GetEnvironmentVariable("PICON_LOG") ?? Path.Combine(Path.GetTempPath(), "PrivacyIconClientGui.log");

        public static void Verbose(string msg) { Write("VERBOSE", msg); }

        public static void Info(string msg) { Write("INFO", msg); }

        public static void Warning(string msg) { Write("WARNING", msg); }

        public static void Error(string msg) { Write("ERROR", msg); }

        public static void Exception(string where, System.Exception ex)
        {
            Write("EXCEPTION", where + ": " + ex);
        }

        public static void Exception(string where, System.Exception ex, string extra)
        {
            Write("EXCEPTION", where + ": " + ex + extra);
        }

        static void Write(string level, string msg)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{System.Threading.Thread.CurrentThread.ManagedThreadId}] {level}: {msg}";
            Trace.WriteLine(line);
            lock (Sync)
            {
                try
                {
                    File.AppendAllText(FilePath, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    // A log line that cannot be written is dropped; logging never stops the program.
                }
            }
        }
    }
}

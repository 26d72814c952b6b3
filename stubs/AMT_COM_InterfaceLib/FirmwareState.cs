// Stand-in for the local management service: the firmware state that the coclasses answer from.
// The state is a plain text file of "key=value" lines ('#' starts a comment; "\n" and "\\" in a
// value stand for a line break and a backslash). FirmwareState.txt beside this assembly is the
// default; the environment variable AMT_FIRMWARE_STATE points at another file. Every call reads
// the file again and every command writes it back, so another process sees the change.
//
// Keys that steer the service itself:
//   service.installed=false   creating a coclass throws, as when the service is not installed
//   uns.alive=false           UNSAlertClass.StopUNSEvent throws, as when the event service died
//   retry.<Method>=N          the next N calls of <Method> fail with the transient error
//                             COMException 0x8007139F (the count goes down by one each time)
//   fail.<Method>=0x80004005  every call of <Method> fails with a COMException of that HRESULT
//   alert=cat|id|msg|arg|msgId|time   an alert queued for UNSAlertClass to raise (any number)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace AMT_COM_InterfaceLib
{
    public static class FirmwareState
    {
        public const string PathVariable = "AMT_FIRMWARE_STATE";
        public const int TransientError = unchecked((int)0x8007139F);
        const string AlertKey = "alert";
        static readonly object Sync = new object();

        public static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(PathVariable);
                if (!string.IsNullOrEmpty(path)) return path;
                return Path.Combine(Path.GetDirectoryName(typeof(FirmwareState).Assembly.Location), "FirmwareState.txt");
            }
        }

        /// <summary>Throws as the service would when it is not installed.</summary>
        public static void CheckInstalled()
        {
            if (!GetBool("service.installed", true))
                throw new COMException("Class not registered", unchecked((int)0x80040154));
        }

        /// <summary>Applies the failures the state file sets for this method, if any.</summary>
        public static void Enter(string method)
        {
            lock (Sync)
            {
                var lines = ReadLines();
                var hard = Find(lines, "fail." + method);
                if (!string.IsNullOrEmpty(hard))
                {
                    var code = hard.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                        ? unchecked((int)uint.Parse(hard.Substring(2), NumberStyles.HexNumber))
                        : int.Parse(hard, CultureInfo.InvariantCulture);
                    throw new COMException(method + " failed", code);
                }
                int.TryParse(Find(lines, "retry." + method), out int transient);
                if (transient > 0)
                {
                    Put(lines, "retry." + method, (transient - 1).ToString(CultureInfo.InvariantCulture));
                    WriteLines(lines);
                    throw new COMException(method + " is busy", TransientError);
                }
            }
        }

        public static string Get(string key, string defaultValue = "")
        {
            lock (Sync)
            {
                return Find(ReadLines(), key) ?? defaultValue;
            }
        }

        public static short GetShort(string key, short defaultValue = 0)
        {
            return short.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out short v) ? v : defaultValue;
        }

        public static uint GetUInt(string key, uint defaultValue = 0)
        {
            return uint.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out uint v) ? v : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return bool.TryParse(Get(key), out bool v) ? v : defaultValue;
        }

        public static byte[] GetBytes(string key)
        {
            var text = Get(key);
            return text.Length == 0 ? new byte[0] : Convert.FromBase64String(text);
        }

        /// <summary>Sets keys and values given in pairs, and writes the file back.</summary>
        public static void Set(params object[] keysAndValues)
        {
            lock (Sync)
            {
                var lines = ReadLines();
                for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
                {
                    var value = keysAndValues[i + 1];
                    var text = value is bool b ? (b ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
                    Put(lines, (string)keysAndValues[i], text);
                }
                WriteLines(lines);
            }
        }

        /// <summary>Queues an alert that the service raises for a change it made.</summary>
        public static void QueueAlert(uint id, string message)
        {
            lock (Sync)
            {
                var lines = ReadLines();
                lines.Add(AlertKey + "=0|" + id + "|" + message + "|||" + DateTime.Now.ToString(CultureInfo.InvariantCulture));
                WriteLines(lines);
            }
        }

        /// <summary>Removes the queued alerts from the file and returns their fields.</summary>
        public static List<string[]> TakeAlerts()
        {
            var alerts = new List<string[]>();
            lock (Sync)
            {
                var lines = ReadLines();
                for (int i = lines.Count - 1; i >= 0; i--)
                {
                    if (KeyOf(lines[i]) != AlertKey) continue;
                    alerts.Insert(0, Unescape(lines[i].Substring(lines[i].IndexOf('=') + 1)).Split('|'));
                    lines.RemoveAt(i);
                }
                if (alerts.Count > 0) WriteLines(lines);
            }
            return alerts;
        }

        static string KeyOf(string line)
        {
            var t = line.TrimStart();
            var eq = t.IndexOf('=');
            return t.StartsWith("#") || eq < 0 ? null : t.Substring(0, eq).Trim();
        }

        static string Find(List<string> lines, string key)
        {
            foreach (var line in lines)
                if (KeyOf(line) == key) return Unescape(line.Substring(line.IndexOf('=') + 1).Trim());
            return null;
        }

        static void Put(List<string> lines, string key, string value)
        {
            var line = key + "=" + value.Replace("\\", "\\\\").Replace("\r", "").Replace("\n", "\\n");
            for (int i = 0; i < lines.Count; i++)
            {
                if (KeyOf(lines[i]) == key) { lines[i] = line; return; }
            }
            lines.Add(line);
        }

        static string Unescape(string value)
        {
            var sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                    sb.Append(value[i] == 'n' ? '\n' : value[i]);
                }
                else sb.Append(value[i]);
            }
            return sb.ToString();
        }

        // Another process of the program may be writing: wait for it briefly.
        static List<string> ReadLines()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    if (!File.Exists(FilePath)) return new List<string>();
                    using (var stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (var reader = new StreamReader(stream))
                    {
                        var lines = new List<string>();
                        string line;
                        while ((line = reader.ReadLine()) != null) lines.Add(line);
                        return lines;
                    }
                }
                catch (IOException) when (attempt < 50)
                {
                    Thread.Sleep(20);
                }
            }
        }

        static void WriteLines(List<string> lines)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (var stream = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                    using (var writer = new StreamWriter(stream))
                    {
                        foreach (var line in lines) writer.WriteLine(line);
                    }
                    return;
                }
                catch (IOException) when (attempt < 50)
                {
                    Thread.Sleep(20);
                }
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AMT_COM_InterfaceLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrivacyIconClientGui.Tests
{
    /// <summary>
    /// Writes a firmware state file for the stand-in and points the stand-in at it. The program's
    /// provider keeps answers for 3 s, so a new state waits until the previous answers are stale.
    /// </summary>
    static class Firmware
    {
        static readonly Stopwatch SinceLastState = new Stopwatch();

        public static string Write(params string[] lines)
        {
            if (SinceLastState.IsRunning && SinceLastState.ElapsedMilliseconds < 3200)
                Thread.Sleep(3200 - (int)SinceLastState.ElapsedMilliseconds);
            var path = Path.Combine(Path.GetTempPath(), "picon-test-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable(FirmwareState.PathVariable, path);
            SinceLastState.Restart();
            return path;
        }

        /// <summary>A value of the state file that the tests' firmware runs on now.</summary>
        public static string Value(string key)
        {
            foreach (var line in File.ReadAllLines(Environment.GetEnvironmentVariable(FirmwareState.PathVariable)))
                if (line.StartsWith(key + "=")) return line.Substring(key.Length + 1);
            return null;
        }
    }
}

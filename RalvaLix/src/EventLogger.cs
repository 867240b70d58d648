using System;
using System.Diagnostics;
using System.IO;

namespace RalvaLix
{
    /// <summary>Appends the library's messages to a log file under the user's application data.</summary>
    public static class EventLogger
    {
        private static string LogFile => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalvaLix", "EventLog.txt");

        public static void LogMessage(string message, TraceLevel level)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
            File.AppendAllText(LogFile, DateTime.Now.ToString("s") + " " + level + ": " + message + Environment.NewLine);
        }

        public static void LogMessage(Exception ex)
        {
            LogMessage(ex.ToString(), TraceLevel.Error);
        }
    }
}

using System;
using System.IO;

namespace GumNotesOLConnector
{
    /// <summary>
    /// Appends to GumNotesOLConnector.log in the temp folder. It never throws: callers log from catch blocks.
    /// </summary>
    public static class Logger
    {
        public static void LogToFile(string message)
        {
            LogToFile(message, null);
        }

        public static void LogToFile(string message, Exception ex)
        {
            try {
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "GumNotesOLConnector.log"),
                    DateTime.Now.ToString("s") + " " + message + (ex == null ? "" : ex.Message) +
                    Environment.NewLine);
            } catch (Exception) {
            }
        }
    }
}

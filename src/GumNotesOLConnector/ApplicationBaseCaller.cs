/*
 * Builds a command line of key:value words and starts GumNotes.exe from StartupPath with it. Each
 * value goes through Uri.EscapeDataString, so a title like Q3 plan.docx is passed as
 * Q3%20plan.docx and stays one argument.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace GumNotesOLConnector
{
    /// <summary>
    /// Starts GumNotes.exe in the add-in's folder; values are escaped so that they reach it unchanged.
    /// </summary>
    public static class ApplicationBaseCaller
    {
        public static string StartupPath { get; set; }

        public static void CallExe(string arguments)
        {
            try {
                // A null StartupPath makes Path.Combine throw, and that exception, like a failed
                // start, is only logged.
                Process.Start(Path.Combine(StartupPath, "GumNotes.exe"), arguments);
            } catch (Exception ex) {
                Logger.LogToFile("CallExe: ", ex);
            }
        }

        public static void CallExeWord(string type, string title, string path, string name)
        {
            CallExe("app:word" + DocumentArguments(type, title, path, name));
        }

        public static void CallExeExcel(string type, string title, string path, string name)
        {
            CallExe("app:excel" + DocumentArguments(type, title, path, name));
        }

        // Read late-bound: every Outlook item type has these.
        public static void CallingApp(object item)
        {
            dynamic outlookItem = item;
            CallExe("app:outlook type:" + Uri.EscapeDataString(outlookItem.MessageClass) + " title:" +
                Uri.EscapeDataString(outlookItem.Subject) + " id:" + Uri.EscapeDataString(outlookItem.EntryID));
        }

        private static string DocumentArguments(string type, string title, string path, string name)
        {
            // EscapeDataString throws on a null value, and because this runs before CallExe is
            // entered, CallExe's try does not catch it.
            return " type:" + Uri.EscapeDataString(type) + " title:" + Uri.EscapeDataString(title) +
                " path:" + Uri.EscapeDataString(path) + " name:" + Uri.EscapeDataString(name);
        }
    }
}

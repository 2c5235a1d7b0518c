/*
 * Connects a fresh AddinModule as Outlook would before each test, then raises events on its
 * components. It checks the line the stub GumNotes.exe appended to GumNotes.log beside the tests,
 * the add-in's log in the temp folder, and registry keys. The constructor deletes both logs so
 * that each test reads only its own output, and Dispose removes the GumNotesTest share values.
 * Parallel runs are disabled because the tests share these files, the registry and the static
 * StartupPath.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AddinExpress.MSO;
using Melridor;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GumNotesOLConnector.Tests
{
    // Each test connects AddinModule as Office does; GumNotes.exe beside it logs what it received.
    public class AddinModuleTests : IDisposable
    {
        private static readonly string GumNotesLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GumNotes.log");
        private static readonly string AddinLog = Path.Combine(Path.GetTempPath(), "GumNotesOLConnector.log");
        /// <summary>
        /// CreateSubKey opens the Shares key writable and creates it if needed, so the tests need
        /// rights to write under HKLM.
        /// </summary>
        private readonly RegistryKey shares =
            Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\LanmanServer\Shares");
        private readonly string machine = @"\\" + Environment.MachineName;
        private readonly AddinModule module = new AddinModule();

        public AddinModuleTests()
        {
            File.Delete(GumNotesLog);
            File.Delete(AddinLog);
            module.Connect(new Outlook._Application());
        }

        public void Dispose()
        {
            // Only values whose names start with GumNotesTest are deleted; other shares in the key
            // are left alone.
            foreach (string name in shares.GetValueNames().Where(name => name.StartsWith("GumNotesTest")))
                shares.DeleteValue(name);
            shares.Dispose();
        }

        private T Component<T>()
        {
            return module.GetContainer().Components.OfType<T>().First();
        }

        // What GumNotes.exe received, or null when it was not started within five seconds.
        private static string GumNotesReceived()
        {
            // Polls every 100 ms for up to five seconds until the log ends in a newline, which the
            // stub writes together with its line. Each expected null therefore costs the full five
            // seconds.
            for (Stopwatch watch = Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < 5; Thread.Sleep(100)) {
                string text = File.Exists(GumNotesLog) ? File.ReadAllText(GumNotesLog) : "";
                if (text.EndsWith("\n"))
                    return text.TrimEnd();
            }
            return null;
        }

        [Fact]
        public void ConnectingSetsStartupPathToTheAddinFolderAndLogsIt()
        {
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, ApplicationBaseCaller.StartupPath);
            Assert.Contains("startup at:" + ApplicationBaseCaller.StartupPath, File.ReadAllText(AddinLog));
        }

        [Fact]
        public void RegisterWritesTheKeyOfEverySupportedAppAndUnregisterRemovesIt()
        {
            // The eight names match the stub's host apps with the oha prefix cut off, which is how
            // the keys are named.
            string[] keys = "Excel Word Outlook PowerPoint Access Project FrontPage Visio".Split(' ')
                .Select(app => @"Software\Microsoft\Office\" + app + @"\Addins\GumNotesOLConnector.AddinModule").ToArray();
            AddinModule.AddinUnregister(typeof(AddinModule));
            Assert.All(keys, key => Assert.Null(Registry.CurrentUser.OpenSubKey(key)));
            AddinModule.AddinRegister(typeof(AddinModule));
            Assert.All(keys, key => Assert.Equal(3, Registry.CurrentUser.OpenSubKey(key).GetValue("LoadBehavior")));
        }

        [Fact]
        public void OnlyASelectionOfOneItemIsSent()
        {
            var mail = new Outlook.MailItem { Subject = "Two words" };
            ADXOutlookAppEvents outlook = Component<ADXOutlookAppEvents>();
            outlook.RaiseExplorerSelectionChange(new Outlook.Explorer { Selection = new Outlook.Selection { mail, mail } });
            // Two selected items must start nothing.
            Assert.Null(GumNotesReceived());
            outlook.RaiseExplorerSelectionChange(new Outlook.Explorer { Selection = new Outlook.Selection { mail } });
            // The stub GumNotes unescapes each argument, so Two words arrives decoded as one
            // value.
            Assert.Equal("app:outlook type:IPM.Note title:Two words id:" + mail.EntryID, GumNotesReceived());
        }

        [Fact]
        public void InspectorSendsTheItemItShows()
        {
            var item = new Outlook.MailItem { MessageClass = "IPM.Appointment", Subject = "Say \"hi\"" };
            Component<ADXOutlookAppEvents>().RaiseInspectorActivate(new Outlook.Inspector { CurrentItem = item }, "");
            // Quotes in a subject survive the escaping and decoding.
            Assert.Equal("app:outlook type:IPM.Appointment title:Say \"hi\" id:" + item.EntryID, GumNotesReceived());
        }

        [Fact]
        public void ButtonStartsGumNotesForOutlook()
        {
            Component<ADXCommandBarButton>().RaiseClick();
            Assert.Equal("app:outlook", GumNotesReceived());
        }

        [Fact]
        public void WordDocumentOnAShareIsSentWithItsUncPathAndANonDocumentLogged()
        {
            // A host object that is not a document is expected to be logged, not to throw.
            Component<ADXWordAppEvents>().RaiseWindowActivate("no document", null);
            Assert.Contains("Word activate: ", File.ReadAllText(AddinLog));
            shares.SetValue("GumNotesTest", new[] { @"Path=D:\GumNotes Test", "Type=0" });
            // The lowercase d:\gumnotes test matches the share's D:\GumNotes Test when case is
            // ignored, and the expected UNC path keeps the document's own casing for the rest of
            // the path.
            Component<ADXWordAppEvents>().RaiseDocumentOpen(new _Document {
                Name = "Q3 plan.docx", FullName = @"d:\gumnotes test\Plans\Q3 plan.docx" });
            Assert.Equal(@"app:word type:Document title:Q3 plan.docx path:" + machine +
                @"\GumNotesTest\Plans\Q3 plan.docx name:Q3 plan.docx", GumNotesReceived());
        }

        [Fact]
        public void ExcelWindowSendsItsWorkbookAndAWindowWithoutOneNothing()
        {
            ADXExcelAppEvents excel = Component<ADXExcelAppEvents>();
            // A window with no workbook must start nothing.
            excel.RaiseWindowActivate(null, null);
            Assert.Null(GumNotesReceived());
            excel.RaiseWindowActivate(new _Workbook { Name = "a.xlsx", FullName = @"E:\a.xlsx" }, null);
            Assert.Equal(@"app:excel type:Document title:a.xlsx path:E:\a.xlsx name:a.xlsx", GumNotesReceived());
        }

        [Fact]
        public void PathToUncTakesTheLongestDiskShareAtAFolderBoundary()
        {
            shares.SetValue("GumNotesTestD", new[] { @"Path=D:\GumNotesTest", "Type=0" });
            // The Sub path ends in a backslash, and its type has only the high bit set, which the
            // expected results treat as a disk share. The printer share (type 1) is skipped, so
            // its folder maps through GumNotesTestD.
            shares.SetValue("GumNotesTestSub", new[] { @"Path=D:\GumNotesTest\Sub\", "Type=-2147483648" });
            shares.SetValue("GumNotesTestPrinter", new[] { @"Path=D:\GumNotesTest\Printer", "Type=1" });
            Assert.Equal(machine + @"\GumNotesTestSub\a", ShareCollection.PathToUnc(@"d:\gumnotestest\SUB\a"));
            Assert.Equal(machine + @"\GumNotesTestD\Printer\a", ShareCollection.PathToUnc(@"D:\GumNotesTest\Printer\a"));
            Assert.Equal(@"D:\GumNotesTestX\a", ShareCollection.PathToUnc(@"D:\GumNotesTestX\a"));
            Assert.Equal(@"\\server\share\a", ShareCollection.PathToUnc(@"\\server\share\a"));
            // A null path is expected to give an empty string.
            Assert.Equal("", AddinModule.GetUNCPath(null));
        }
    }
}

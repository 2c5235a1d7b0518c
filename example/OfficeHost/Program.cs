// The start: does Office's part. Like Office, it loads the add-in for an application only when its key under
// the application's Addins key has LoadBehavior 3; then it raises one event on a component the add-in made.
using System;
using System.Linq;
using AddinExpress.MSO;
using GumNotesOLConnector;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OfficeHost
{
    public static class Program
    {
        /// <summary>
        /// Exit codes: 0 after register, unregister or a raised event, 1 when the add-in's key is
        /// missing or its LoadBehavior is not 3, and 2 for an unknown command.
        /// </summary>
        public static int Main(string[] args)
        {
            string command = args.FirstOrDefault(), path = args.Skip(1).FirstOrDefault();
            if (command == "register" || command == "unregister") {
                if (command == "register")
                    AddinModule.AddinRegister(typeof(AddinModule));
                else
                    AddinModule.AddinUnregister(typeof(AddinModule));
                Console.WriteLine(command + "ed " + typeof(AddinModule).FullName);
                return 0;
            }
            // Every command except word and excel selects Outlook, so an unknown command such as
            // "foo" is first checked against Outlook's key. It returns 1 there when that key is
            // unregistered and reaches the unknown-command branch only when it is registered.
            string app = command == "word" ? "Word" : command == "excel" ? "Excel" : "Outlook";
            using (RegistryKey addin = Registry.CurrentUser.OpenSubKey(
                @"Software\Microsoft\Office\" + app + @"\Addins\GumNotesOLConnector.AddinModule")) {
                // A DWORD value comes back as a boxed int, so only a numeric 3 passes; a string
                // "3" or a missing value fails.
                if (addin == null || !3.Equals(addin.GetValue("LoadBehavior"))) {
                    Console.WriteLine("The add-in is not registered for " + app + ": run register first.");
                    return 1;
                }
            }
            AddinModule module = new AddinModule();
            module.Connect(app == "Outlook" ? new Outlook._Application() : (object)app);
            // The Outlook and Word components are both looked up for every command, so First
            // throws if either is absent, whichever app was chosen.
            var components = module.GetContainer().Components.Cast<object>().ToList();
            var outlook = components.OfType<ADXOutlookAppEvents>().First();
            var word = components.OfType<ADXWordAppEvents>().First();
            var mails = new Outlook.Selection();
            // For select and open, every argument after the command becomes a mail subject, so the
            // second argument serves as both path and first subject; open with no subject fails at
            // mails[0].
            mails.AddRange(args.Skip(1).Select(subject => new Outlook.MailItem { Subject = subject }));
            // Keeps the text after the last backslash: C:\docs\a.docx gives a.docx, and a path
            // without one is kept whole.
            string name = path == null ? null : path.Substring(path.LastIndexOf('\\') + 1);
            var doc = new _Document { Name = name, FullName = path };
            if (command == "select") {
                outlook.RaiseExplorerSelectionChange(new Outlook.Explorer { Selection = mails });
            } else if (command == "open") {
                outlook.RaiseInspectorActivate(new Outlook.Inspector { CurrentItem = mails[0] }, "Inbox");
            } else if (command == "click") {
                components.OfType<ADXCommandBarButton>().First().RaiseClick();
            } else if (command == "word") {
                word.RaiseDocumentOpen(doc);
                word.RaiseWindowActivate(doc, null);
            } else if (command == "excel") {
                components.OfType<ADXExcelAppEvents>().First().RaiseWindowActivate(
                    path == null ? null : new _Workbook { Name = name, FullName = path }, null);
            } else {
                Console.WriteLine("Unknown command; see README.md.");
                return 2;
            }
            Console.WriteLine(app + ": raised " + string.Join(" ", args));
            return 0;
        }
    }
}

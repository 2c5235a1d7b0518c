/*
 * Connects this add-in to several Office hosts through Add-in Express and passes the user's
 * current item or document to the static ApplicationBaseCaller. InitializeComponent creates the
 * event components and wires their events to the handlers below. Outlook selection and inspector
 * changes pass an Outlook item, while Word and Excel activation passes the document name plus a
 * UNC form of its full path. The shared static ApplicationBaseCaller.StartupPath is set to the
 * add-in's base directory at initialize and again at startup complete.
 */
using System;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;
using Melridor;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

namespace GumNotesOLConnector
{
    /// <summary>
    /// The GUID and ProgId identify the add-in class to COM, so changing either makes it register
    /// as a different add-in.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("402E678A-9F70-49BA-A54C-71B9526103F6"),
    System.Runtime.InteropServices.ProgId("GumNotesOLConnector.AddinModule")]
    public class AddinModule : ADXAddinModule
    {
        private ADXOutlookAppEvents adxOutlookEvents;
        private ADXCommandBar adxCommandBar1;
        private ADXCommandBarButton adxCommandBarButton1;
        private ADXExcelAppEvents adxExcelEvents;
        private ADXFrontPageAppEvents adxFrontPageEvents;
        private ADXInfoPathAppEvents adxInfoPathEvents;
        private ADXPowerPointAppEvents adxPowerPointEvents;
        private ADXVisioAppEvents adxVisioEvents;
        private ADXWordAppEvents adxWordEvents;

        public AddinModule()
        {
            InitializeComponent();
        }

        #region Add-in Express automatic code

        // Required by Add-in Express - do not modify
        // the methods within this region

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The order matters: every component is constructed first, then configured and given
        /// handlers, and the module's own events are hooked last.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.adxOutlookEvents = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
            this.adxCommandBar1 = new AddinExpress.MSO.ADXCommandBar(this.components);
            this.adxCommandBarButton1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxExcelEvents = new AddinExpress.MSO.ADXExcelAppEvents(this.components);
            this.adxFrontPageEvents = new AddinExpress.MSO.ADXFrontPageAppEvents(this.components);
            this.adxInfoPathEvents = new AddinExpress.MSO.ADXInfoPathAppEvents(this.components);
            this.adxPowerPointEvents = new AddinExpress.MSO.ADXPowerPointAppEvents(this.components);
            this.adxVisioEvents = new AddinExpress.MSO.ADXVisioAppEvents(this.components);
            this.adxWordEvents = new AddinExpress.MSO.ADXWordAppEvents(this.components);

            // 
            // adxOutlookEvents
            // 
            this.adxOutlookEvents.InspectorActivate +=
                new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookEvents_InspectorActivate);
            this.adxOutlookEvents.ExplorerSelectionChange +=
                new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookEvents_ExplorerSelectionChange);
            // 
            // adxCommandBar1
            // 
            this.adxCommandBar1.CommandBarName = "GumNotes";
            this.adxCommandBar1.CommandBarTag = "7a4e5b50-739a-4371-9d4e-340c28e7b4ee";
            this.adxCommandBar1.Controls.Add(this.adxCommandBarButton1);
            this.adxCommandBar1.UpdateCounter = 10;
            this.adxCommandBar1.UseForRibbon = true;
            // 
            // adxCommandBarButton1
            // 
            this.adxCommandBarButton1.Caption = "GumNotes";
            this.adxCommandBarButton1.ControlTag = "7d0c2e0c-42cc-446c-b429-9d3f50f52e21";
            this.adxCommandBarButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton1.UpdateCounter = 3;
            this.adxCommandBarButton1.Click += new AddinExpress.MSO.ADXClick_EventHandler(
                this.adxCommandBarButton1_Click);
            // 
            // adxExcelEvents
            // 
            this.adxExcelEvents.SheetActivate +=
                new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_SheetActivate);
            this.adxExcelEvents.WindowActivate +=
                new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxExcelEvents_WindowActivate);
            // 
            // adxFrontPageEvents
            // 
            this.adxFrontPageEvents.WindowActivate +=
                new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxFrontPageEvents_WindowActivate);
            // 
            // adxInfoPathEvents
            // 
            this.adxInfoPathEvents.WindowActivate +=
                new AddinExpress.MSO.ADXInfoPathWindow_EventHandler(this.adxInfoPathEvents_WindowActivate);
            // 
            // adxPowerPointEvents
            // 
            this.adxPowerPointEvents.WindowActivate +=
                new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxPowerPointEvents_WindowActivate);
            // 
            // adxWordEvents
            // 
            this.adxWordEvents.DocumentOpen +=
                new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordEvents_DocumentOpen);
            this.adxWordEvents.WindowActivate +=
                new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordEvents_WindowActivate);
            // 
            // AddinModule
            // 
            this.AddinName = "GumNotesOLConnector";
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel |
                                 AddinExpress.MSO.ADXOfficeHostApp.ohaWord |
                                 AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook |
                                 AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint |
                                 AddinExpress.MSO.ADXOfficeHostApp.ohaAccess |
                                 AddinExpress.MSO.ADXOfficeHostApp.ohaProject |
                                 AddinExpress.MSO.ADXOfficeHostApp.ohaFrontPage |
                                 AddinExpress.MSO.ADXOfficeHostApp.ohaVisio;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete +=
                new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
        }

        /// <summary>
        /// Creates the container lazily, so a caller gets a usable container even if
        /// InitializeComponent has not run yet.
        /// </summary>
        public override System.ComponentModel.IContainer GetContainer()
        {
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }

        /// <summary>
        /// COM registration calls this when the assembly is registered, and the work is handed to
        /// the Add-in Express base class.
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunctionAttribute()]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        [System.Runtime.InteropServices.ComUnregisterFunctionAttribute()]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        #endregion

        public Outlook._Application OutlookApp
        {
            // The as-cast gives null when the host is not Outlook, so callers must check the
            // result.
            get { return HostApplication as Outlook._Application; }
        }

        private void adxOutlookEvents_ExplorerSelectionChange(object sender, object explorer)
        {
            try {
                Outlook.Explorer ex = explorer as Outlook.Explorer;

                Outlook.Selection sel = ex.Selection;
                // Only a single selected item is reported, so selecting none or several items
                // passes nothing on.
                if (sel.Count == 1) {
                    ApplicationBaseCaller.CallingApp(sel.Item(1));
                }
            } catch (Exception e) {
                // A non-Explorer argument makes ex null, and the resulting exception ends up here
                // with the "Select " prefix.
                Logger.LogToFile("Select " + e.Message);
            }
        }

        private void adxCommandBarButton1_Click(object sender)
        {
            // The same fixed argument is sent whichever host application the button is clicked in.
            ApplicationBaseCaller.CallExe("app:outlook");
        }

        private void adxOutlookEvents_InspectorActivate(object sender, object inspector, string folderName)
        {
            // Unlike the other handlers this has no try/catch, so a failed cast or call is not
            // logged here.
            Outlook.Inspector ins = inspector as Outlook.Inspector;
            ApplicationBaseCaller.CallingApp(ins.CurrentItem);
        }

        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            Logger.LogToFile("Initialize");
            // StartupPath is assigned here and again at startup complete, so it holds the base
            // directory from the earliest point the add-in runs.
            ApplicationBaseCaller.StartupPath = ADXAppDomain.BaseDirectory;
            Logger.LogToFile("Initialize at:" + ApplicationBaseCaller.StartupPath);
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            Logger.LogToFile("startup");
            ApplicationBaseCaller.StartupPath = ADXAppDomain.BaseDirectory;
            Logger.LogToFile("startup at:" + ApplicationBaseCaller.StartupPath);
        }

        private void AddinModule_OnError(ADXErrorEventArgs e)
        {
        }

        private void adxWordEvents_WindowActivate(object sender, object hostObj, object window)
        {
            OpenWord(hostObj);
        }

        /// <summary>
        /// Both DocumentOpen and WindowActivate route here, so the same document can be reported
        /// once for each event.
        /// </summary>
        private void OpenWord(object hostObj)
        {
            try {
                // A null or non-Word hostObj leaves doc null, and the resulting exception is
                // caught and logged rather than thrown.
                Microsoft.Office.Interop.Word._Document doc = hostObj as Microsoft.Office.Interop.Word._Document;

                ApplicationBaseCaller.CallExeWord("Document", doc.Name, GetUNCPath(doc.FullName), doc.Name);
            } catch (Exception ex) {
                Logger.LogToFile("Word activate: ", ex);
            }
        }


        private void OpenExcel(object hostObj)
        {
            try {
                // A null workbook returns without logging anything.
                if (hostObj == null)
                    return;
                Microsoft.Office.Interop.Excel._Workbook doc = hostObj as Microsoft.Office.Interop.Excel._Workbook;

                ApplicationBaseCaller.CallExeExcel("Document", doc.Name, GetUNCPath(doc.FullName), doc.Name);
            } catch (Exception ex) {
                Logger.LogToFile("Excel activate: ", ex);
            }
        }

        private void adxWordEvents_DocumentOpen(object sender, object hostObj)
        {
            OpenWord(hostObj);
        }

        public static string GetUNCPath(string path)
        {
            string uncPath;

            try {
                // Any exception from the conversion is swallowed, so an unconvertible path, for
                // example a local file, is passed on as an empty string.
                uncPath = ShareCollection.PathToUnc(path);
            } catch (Exception) {
                uncPath = "";
            }

            return uncPath;
        }


        private void adxPowerPointEvents_WindowActivate(object sender, object hostObj, object window)
        {
        }

        private void adxExcelEvents_WindowActivate(object sender, object hostObj, object window)
        {
            OpenExcel(hostObj);
        }

        private void adxFrontPageEvents_WindowActivate(object sender, object hostObj)
        {
        }

        private void adxInfoPathEvents_WindowActivate(object sender, object document, object window)
        {
        }

        private void adxExcelEvents_SheetActivate(object sender, object hostObj)
        {
        }
    }
}

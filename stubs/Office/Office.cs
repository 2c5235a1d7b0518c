// Stand-in for Add-in Express and the Office interop assemblies, plus what Office does to an add-in:
// register and connect it, raise its events. Only the members that AddinModule and the start use.
#pragma warning disable 67
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXOfficeHostApp
    {
        ohaExcel = 1, ohaWord = 2, ohaOutlook = 4, ohaPowerPoint = 8,
        ohaAccess = 16, ohaProject = 32, ohaFrontPage = 64, ohaVisio = 128
    }

    public class ADXErrorEventArgs : EventArgs { }

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);
    public delegate void ADXClick_EventHandler(object sender);
    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);
    public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);
    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);
    public delegate void ADXHostWindow_EventHandler(object sender, object hostObj, object window);
    public delegate void ADXInfoPathWindow_EventHandler(object sender, object document, object window);

    public static class ADXAppDomain
    {
        public static string BaseDirectory { get { return AppDomain.CurrentDomain.BaseDirectory; } }
    }

    public class ADXAddinModule
    {
        public object HostApplication { get; private set; }
        public string AddinName { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXError_EventHandler OnError;

        public virtual IContainer GetContainer()
        {
            return null;
        }

        public virtual void UninstallControls()
        {
        }

        // What Office does when it loads the add-in.
        public void Connect(object hostApplication)
        {
            HostApplication = hostApplication;
            AddinInitialize?.Invoke(this, EventArgs.Empty);
            AddinStartupComplete?.Invoke(this, EventArgs.Empty);
        }

        public static void ADXRegister(Type t)
        {
            ADXAddinModule module = (ADXAddinModule)Activator.CreateInstance(t);
            foreach (string key in module.AddinKeys()) {
                using (RegistryKey addin = Registry.CurrentUser.CreateSubKey(key)) {
                    addin.SetValue("FriendlyName", module.AddinName);
                    addin.SetValue("LoadBehavior", 3);
                }
            }
        }

        public static void ADXUnregister(Type t)
        {
            foreach (string key in ((ADXAddinModule)Activator.CreateInstance(t)).AddinKeys()) {
                Registry.CurrentUser.DeleteSubKey(key, false);
            }
        }

        // The add-in's key under each supported application's Addins key.
        private IEnumerable<string> AddinKeys()
        {
            string progId = System.Runtime.InteropServices.Marshal.GenerateProgIdForType(GetType());
            foreach (ADXOfficeHostApp app in Enum.GetValues(typeof(ADXOfficeHostApp))) {
                if ((SupportedApps & app) != 0)
                    yield return @"Software\Microsoft\Office\" + app.ToString().Substring(3) + @"\Addins\" + progId;
            }
        }
    }

    public class ADXComponent : Component
    {
        public ADXComponent(IContainer container)
        {
            container.Add(this);
        }
    }

    public class ADXOutlookAppEvents : ADXComponent
    {
        public ADXOutlookAppEvents(IContainer container) : base(container) { }
        public event ADXOlInspector_EventHandler InspectorActivate;
        public event ADXOlExplorer_EventHandler ExplorerSelectionChange;
        public void RaiseInspectorActivate(object inspector, string folder) { InspectorActivate(this, inspector, folder); }
        public void RaiseExplorerSelectionChange(object explorer) { ExplorerSelectionChange(this, explorer); }
    }

    public class ADXWordAppEvents : ADXComponent
    {
        public ADXWordAppEvents(IContainer container) : base(container) { }
        public event ADXHostActiveObject_EventHandler DocumentOpen;
        public event ADXHostWindow_EventHandler WindowActivate;
        public void RaiseDocumentOpen(object hostObj) { DocumentOpen(this, hostObj); }
        public void RaiseWindowActivate(object hostObj, object window) { WindowActivate(this, hostObj, window); }
    }

    public class ADXExcelAppEvents : ADXComponent
    {
        public ADXExcelAppEvents(IContainer container) : base(container) { }
        public event ADXHostActiveObject_EventHandler SheetActivate;
        public event ADXHostWindow_EventHandler WindowActivate;
        public void RaiseWindowActivate(object hostObj, object window) { WindowActivate(this, hostObj, window); }
    }

    public class ADXPowerPointAppEvents : ADXComponent
    {
        public ADXPowerPointAppEvents(IContainer container) : base(container) { }
        public event ADXHostWindow_EventHandler WindowActivate;
    }

    public class ADXFrontPageAppEvents : ADXComponent
    {
        public ADXFrontPageAppEvents(IContainer container) : base(container) { }
        public event ADXHostActiveObject_EventHandler WindowActivate;
    }

    public class ADXInfoPathAppEvents : ADXComponent
    {
        public ADXInfoPathAppEvents(IContainer container) : base(container) { }
        public event ADXInfoPathWindow_EventHandler WindowActivate;
    }

    public class ADXVisioAppEvents : ADXComponent
    {
        public ADXVisioAppEvents(IContainer container) : base(container) { }
    }

    public class ADXCommandBar : ADXComponent
    {
        public ADXCommandBar(IContainer container) : base(container) { }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public List<ADXCommandBarButton> Controls { get; } = new List<ADXCommandBarButton>();
        public int UpdateCounter { get; set; }
        public bool UseForRibbon { get; set; }
    }

    public class ADXCommandBarButton : ADXComponent
    {
        public ADXCommandBarButton(IContainer container) : base(container) { }
        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public System.Drawing.Color ImageTransparentColor { get; set; }
        public int UpdateCounter { get; set; }
        public event ADXClick_EventHandler Click;
        public void RaiseClick() { Click(this); }
    }
}

namespace Microsoft.Office.Core
{
    // Only so that AddinModule's using directive resolves.
    public enum MsoTriState { }
}

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Unlike Outlook's interop _Application, which is an interface, this is a class that can be
    /// created with new, and creating it starts nothing.
    /// </summary>
    public class _Application
    {
    }

    public class MailItem
    {
        public string MessageClass { get; set; } = "IPM.Note";
        public string Subject { get; set; }
        public string EntryID { get; set; } = Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// Indexing with [] is zero-based here, as in List; Outlook's Selection counts from 1, as Item
    /// here does.
    /// </summary>
    public class Selection : List<object>
    {
        public object Item(int index)
        {
            return this[index - 1];
        }
    }

    public class Explorer
    {
        public Selection Selection { get; set; }
    }

    public class Inspector
    {
        public object CurrentItem { get; set; }
    }
}

namespace Microsoft.Office.Interop.Word
{
    public class _Document
    {
        /// <summary>
        /// Name and FullName are settable here; in Word they are read-only and come from the open
        /// file.
        /// </summary>
        public string Name { get; set; }
        public string FullName { get; set; }
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public class _Workbook
    {
        /// <summary>
        /// Name and FullName are settable here; in Excel they are read-only.
        /// </summary>
        public string Name { get; set; }
        public string FullName { get; set; }
    }
}

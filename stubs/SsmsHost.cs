// Stand-in for a running SSMS 2014, with no UI: the DTE and its window events, the services that the
// add-in asks for, and query tabs that are opened and closed as a user would.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using EnvDTE;
using EnvDTE80;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
using Microsoft.SqlServer.Management.UI.VSIntegration;
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace StandIns
{
    public sealed class SsmsHost
    {
        private _dispWindowEvents_WindowCreatedEventHandler _windowCreated;
        private _dispWindowEvents_WindowClosingEventHandler _windowClosing;

        /// <summary>
        /// The install directory holds the blank script template, SqlFile.sql.
        /// </summary>
        public SsmsHost(string installDirectory)
        {
            var windowEvents = InterfaceStandIn.Create<WindowEvents>(
                ("add_WindowCreated", a => { _windowCreated += (_dispWindowEvents_WindowCreatedEventHandler) a[0]; return null; }),
                ("add_WindowClosing", a => { _windowClosing += (_dispWindowEvents_WindowClosingEventHandler) a[0]; return null; }));
            var events = InterfaceStandIn.Create<Events>(("get_WindowEvents", a => windowEvents));
            Application = InterfaceStandIn.Create<DTE2>(("get_Events", a => events));

            var project = InterfaceStandIn.Create(new[] {typeof(IVsProject), typeof(IVsUIHierarchy)}, ("AddItem", AddItem));
            // Unlike the Visual Studio shell, GetDocumentCookie gives 0 for every path, and
            // IsDocumentOpen always reports the document open, throwing when no tab has the path.
            var documents = InterfaceStandIn.Create(new[] {typeof(IVsUIShellOpenDocument), typeof(IVsRunningDocumentTable4)},
                ("IsMonikerValid", a => Tabs.Any(tab => tab.Path == (string) a[0])),
                ("GetDocumentCookie", a => 0u),
                ("GetDocumentHierarchyItem", a => { a[2] = 0u; return null; }),
                ("IsDocumentOpen", a =>
                {
                    (a[5], a[7], a[8]) = (project, Tabs.First(tab => tab.Path == (string) a[2]).Frame, 1);
                    return VSConstants.S_OK;
                }));
            // Unlike SSMS, the shell here answers every property id with the install directory,
            // and the provider gives null for any other service.
            var services = new Dictionary<Type, object>
            {
                [typeof(SVsShell)] = InterfaceStandIn.Create<IVsShell>(("GetProperty", a => { a[1] = installDirectory; return VSConstants.S_OK; })),
                [typeof(SVsExternalFilesManager)] = InterfaceStandIn.Create<IVsExternalFilesManager>(
                    ("GetExternalFilesProject", a => { a[0] = project; return VSConstants.S_OK; })),
                [typeof(IVsUIShellOpenDocument)] = documents,
                [typeof(IVsRunningDocumentTable)] = documents
            };
            ServiceCache.ServiceProvider = InterfaceStandIn.Create<IServiceProvider>(
                ("GetService", a => services.TryGetValue((Type) a[0], out var service) ? service : null));
            ScriptFactory.Instance = new ScriptFactory();
        }

        public DTE2 Application { get; }

        public List<SsmsTab> Tabs { get; } = new List<SsmsTab>();

        public SsmsTab OpenTab(string path, UIConnectionGroupInfo connections)
        {
            var tab = new SsmsTab(path);
            Tabs.Add(tab);
            if (connections != null)
            {
                tab.Editor.SetConnection(connections, new SqlConnection());
                tab.Editor.Connect();
            }
            _windowCreated?.Invoke(tab.Window);
            return tab;
        }

        public void CloseWindow(Window window)
        {
            _windowClosing?.Invoke(window);
            Tabs.RemoveAll(tab => tab.Window == window);
        }

        /// <summary>
        /// Opens the file in place, or clones it under the given name, as a new disconnected tab.
        /// </summary>
        private object AddItem(object[] a)
        {
            var file = ((string[]) a[4])[0];
            if (!File.Exists(file))
            {
                return VSConstants.E_FAIL;
            }

            OpenTab((VSADDITEMOPERATION) a[1] == VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE ? (string) a[2] : file, null);
            ((VSADDRESULT[]) a[6])[0] = VSADDRESULT.ADDRESULT_Success;
            return VSConstants.S_OK;
        }
    }
}

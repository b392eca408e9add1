// Stand-in for one query tab of SSMS 2014: its editor control, window frame, text view and DTE window.
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace StandIns
{
    public sealed class SsmsTab
    {
        public SsmsTab(string path)
        {
            Path = path;
            var site = InterfaceStandIn.Create<IServiceProvider>(
                ("QueryService", a => { a[2] = Marshal.GetIUnknownForObject(Frame); return 0; }));
            TextView = (IVsTextView) InterfaceStandIn.Create(new[] {typeof(IVsTextView), typeof(IVsWindowPane), typeof(IObjectWithSite)},
                ("GetSite", a => { a[1] = Marshal.GetIUnknownForObject(site); return null; }));
            Editor = new SqlScriptEditorControl(TextView);
            Editor.CreateControl();
            DocView = Editor;
            // The doc view and the editor control property (VSFPROPID_ViewHelper) both give the doc view.
            Frame = InterfaceStandIn.Create<IVsWindowFrame>(("GetProperty", a => { a[1] = DocView; return 0; }));
            var document = InterfaceStandIn.Create<Document>(("get_FullName", a => path));
            Window = InterfaceStandIn.Create<Window>(("get_Document", a => document));
        }

        public string Path { get; }
        public SqlScriptEditorControl Editor { get; }
        public object DocView { get; set; }
        public IVsWindowFrame Frame { get; }
        public IVsTextView TextView { get; }
        public Window Window { get; }
    }
}

// Stand-in for the SSMS 2014 API: the query editor control of a tab, which holds its connection.
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Microsoft.SqlServer.Management.UI.VSIntegration.Editors
{
    public class SqlScriptEditorControl : Control, IVsCodeWindow
    {
        private readonly IVsTextView _textView;
        private IDbConnection _connection;

        public SqlScriptEditorControl(IVsTextView textView)
        {
            _textView = textView;
        }

        public UIConnectionGroupInfo ConnectionInfoList { get; private set; }

        public bool IsConnected { get; private set; }

        public void SetConnection(UIConnectionGroupInfo connectionInfoList, IDbConnection connection)
        {
            ConnectionInfoList = connectionInfoList;
            _connection = connection;
        }

        /// <summary>
        /// Here connecting only checks that a connection object was set and opens nothing, so
        /// IsConnected is true even for an empty SqlConnection, unlike SSMS, which opens the
        /// connection to the server.
        /// </summary>
        internal bool Connect()
        {
            IsConnected = _connection != null;
            return IsConnected;
        }

        public int GetPrimaryView(out IVsTextView ppView)
        {
            ppView = _textView;
            return 0;
        }

        int IVsCodeWindow.SetBuffer(IVsTextLines pBuffer) => throw new NotImplementedException();
        int IVsCodeWindow.GetBuffer(out IVsTextLines ppBuffer) => throw new NotImplementedException();
        int IVsCodeWindow.GetSecondaryView(out IVsTextView ppView) => throw new NotImplementedException();
        int IVsCodeWindow.SetViewClassID(ref Guid clsidView) => throw new NotImplementedException();
        int IVsCodeWindow.GetViewClassID(out Guid pclsidView) => throw new NotImplementedException();
        int IVsCodeWindow.SetBaseEditorCaption(string[] pszBaseEditorCaption) => throw new NotImplementedException();
        int IVsCodeWindow.GetEditorCaption(READONLYSTATUS dwReadOnly, out string pbstrEditorCaption) => throw new NotImplementedException();
        int IVsCodeWindow.Close() => throw new NotImplementedException();
        int IVsCodeWindow.GetLastActiveView(out IVsTextView ppView) => throw new NotImplementedException();
    }
}

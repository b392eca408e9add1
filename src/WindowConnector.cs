using System.Data;
using System.Linq;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using ZalriLio.SQLPrompt.CommonUI;

namespace ZalriLio.SQLQueryKeeper
{
    public sealed class WindowConnector : IWindowConnector
    {
        private const int EditorControlPropertyId = (int)__VSFPROPID.VSFPROPID_ViewHelper;

        /// <summary>
        /// Connects an editor window to a database, returning success and, on failure, a reason;
        /// success carries an empty string.
        /// </summary>
        public (bool, string) Connect(Window window, ZalrilioUIConnectionGroupInfo connectionInfo, IDbConnection connection)
        {
            if (connectionInfo == null)
            {
                return (false, "ConnectionInfo is null");
            }

            // For example, a connection using any authentication other than Windows with an empty
            // or null password stops here with "Password not provided".
            if (connectionInfo.Any(x => x.AuthenticationType != ZalrilioAuthenticationType.Windows
                                        && string.IsNullOrEmpty(x.Password)))
            {
                return (false, "Password not provided");
            }

            // The frame's ViewHelper property holds the editor control; the direct cast below
            // throws if it is not a Control.
            window.GetFrameForWindow().GetProperty(EditorControlPropertyId, out var view);

            var editor = (Control) view;

            var wrapper = new SqlScriptEditorControlWrapper(editor);

            if (!wrapper.CompatibleEditor)
            {
                return (false, "Control is not of type SqlScriptEditorControl");
            }

            // Control.Invoke runs the reflection calls on the thread that owns the editor control
            // and hands back its boolean result.
            var result = (bool) editor.Invoke(new System.Func<bool>(() => wrapper.Connect(connectionInfo, connection)));

            var error = result ? "" : "Attempting to connect using the SqlScriptEditorControl failed";

            return (result, error);
        }
    }
}

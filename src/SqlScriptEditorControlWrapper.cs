/*
 * Drives a SqlScriptEditorControl held as a plain WinForms Control through reflection, setting its
 * connection and then calling its non-public Connect method.
 */
using System;
using System.Data;
using System.Reflection;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;

namespace ZalriLio.SQLQueryKeeper
{
    internal class SqlScriptEditorControlWrapper
    {
        private readonly System.Windows.Forms.Control _editor;

        public SqlScriptEditorControlWrapper(System.Windows.Forms.Control editor)
        {
            _editor = editor;
        }

        /// <summary>
        /// The match is on the simple type name only, so no namespace or assembly is checked.
        /// </summary>
        public bool CompatibleEditor => _editor != null && _editor.GetType().Name == "SqlScriptEditorControl";

        public bool Connect(ZalrilioUIConnectionGroupInfo connectionInfo, IDbConnection connection)
        {
            try
            {
                // An editor that already reports IsConnected is left alone and counts as success.
                if (!IsConnected())
                {
                    // SetConnection must run first so the private Connect uses the supplied
                    // connection.
                    SetConnection(connectionInfo, connection);
                    return (bool) _editor.GetType().GetMethod("Connect", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_editor, null);
                }
            }
            catch {}
            return true;
        }

        private void SetConnection(ZalrilioUIConnectionGroupInfo connectionInfo, IDbConnection connection)
        {
            var uiConnectionGroupInfo = UIConnectionInfoConverterNew.Convert(connectionInfo);
            _editor.GetType().GetMethod("SetConnection", new[] {typeof(UIConnectionGroupInfo), typeof(IDbConnection)})
                .Invoke(_editor, new object[] {uiConnectionGroupInfo, connection});
        }

        private bool IsConnected()
        {
            return (bool) _editor.GetType().GetProperty("IsConnected", BindingFlags.Instance | BindingFlags.Public).GetValue(_editor, null);
        }
    }
}

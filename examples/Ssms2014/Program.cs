/*
 * The path and server arguments are required; login and password are optional, and without a login
 * the connection gets authentication type 0 instead of 1. One Loader serves as initializer,
 * password populator and Tab History handler, so a password saved here can fill in the reopened
 * connection. The add-in is hooked to the host's window events before the tab opens, so closing
 * the tab puts it in History.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
using StandIns;
using ZalriLio.SqlPrompt.Metadata.Engine;
using ZalriLio.SqlPrompt.Metadata.Options;
using ZalriLio.SQLQueryKeeper;

namespace Ssms2014
{
    /// <summary>
    /// Loads the add-in into the SSMS 2014 stand-in, opens a connected tab, closes it, reopens it
    /// from the history and prints what the reopened tab shows.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var (path, server, login, password) = (args[0], args[1], args.ElementAtOrDefault(2), args.ElementAtOrDefault(3));
            var installDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Ssms2014")).FullName;
            // The host keeps its blank script template, SqlFile.sql, in this directory, so an
            // empty one is written first.
            File.WriteAllText(Path.Combine(installDirectory, "SqlFile.sql"), "");
            var ssms = new SsmsHost(installDirectory);
            var loader = new Loader();
            if (password != null)
            {
                loader.SavePassword(server, login, password);
            }
            new TabMagicConnect2014(new TabMagicOptions(), loader, loader, new ConnectionCreator(), loader).OnConnection(ssms.Application);

            var connection = new UIConnectionInfo {ServerName = server, AuthenticationType = login == null ? 0 : 1, UserName = login, Password = password};
            var tab = ssms.OpenTab(File.Exists(path) ? Path.GetFullPath(path) : path, new UIConnectionGroupInfo(connection));
            ssms.CloseWindow(tab.Window);
            // Reopens History's last entry; if the close recorded nothing, the index Count - 1 is
            // -1 and this throws.
            loader.ReopenLastTab();

            var editor = ssms.Tabs.Last().Editor;
            var shown = editor.ConnectionInfoList?.FirstOrDefault();
            Console.WriteLine($"path: {ssms.Tabs.Last().Path}");
            Console.WriteLine($"server: {shown?.ServerName}, login: {(shown == null ? "" : string.IsNullOrEmpty(shown.UserName) ? "(Windows)" : shown.UserName)}");
            Console.WriteLine(editor.IsConnected ? "connected" : "not connected");
        }
    }
}

using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
using Microsoft.VisualStudio.TextManager.Interop;
using StandIns;
using Xunit;
using ZalriLio.SqlPrompt.Metadata.Engine;

namespace ZalriLio.SQLQueryKeeper.Tests
{
    public class SsmsBindingTests
    {
        /// <summary>
        /// "." roots the host at the working directory, and SqlLogin connects the tab to db1.
        /// </summary>
        private readonly SsmsTab _tab = new SsmsHost(".").OpenTab("Query1.sql", LoadedAddIn.SqlLogin());

        [Fact]
        public void Convert_KeepsEveryFieldBothWays()
        {
            var group = LoadedAddIn.SqlLogin();
            group[0].ServerType = Guid.NewGuid();
            group[0].PersistPassword = true;
            var ours = UIConnectionInfoConverterNew.Convert(group);
            // Advanced options are a list of pairs, so adding a second DATABASE appends to the
            // list rather than replacing "Sales". Converting back, the lookup by key gives the
            // later value, "Archive".
            ours[0].AddAdvancedOption("DATABASE", "Archive");
            var back = UIConnectionInfoConverterNew.Convert(ours);

            Assert.Equal(new[] {("DATABASE", "Sales"), ("DATABASE", "Archive")}, ours[0].AdvancedOptions);
            Assert.Equal(("group", group[0].ServerType, "db1", 1, "sa", "pw", true, "Archive"), (back.Name, back[0].ServerType,
                back[0].ServerName, back[0].AuthenticationType, back[0].UserName, back[0].Password, back[0].PersistPassword, back[0].AdvancedOptions["DATABASE"]));
            // The cast picks the group overload so that null input is shown to give null.
            Assert.Null(UIConnectionInfoConverterNew.Convert((UIConnectionGroupInfo) null));
        }

        [Fact]
        public void GetConnectionFrom_BuildsTheLoginsConnection()
        {
            var info = UIConnectionInfoConverterNew.Convert(LoadedAddIn.SqlLogin())[0];
            // The builder parses the produced connection string back into its parts, and the
            // application name "SSMS" is set by the creator and not taken from the login.
            var settings = new SqlConnectionStringBuilder(new DatabaseConnectionCreator(new ConnectionCreator()).GetConnectionFrom(info).ConnectionString);

            Assert.Equal(("db1", "Sales", "sa", "pw", "SSMS"), (settings.DataSource, settings.InitialCatalog, settings.UserID, settings.Password, settings.ApplicationName));
        }

        [Fact]
        public void Retriever_GivesASqlTabsConnections_ElseNull()
        {
            var retriever = new ConnectionInfoRetriever();
            var connections = retriever.GetConnectionInfo(_tab.TextView);
            Assert.Equal(("group", "db1"), (connections.Name, Assert.Single(connections).ServerName));

            // A connection list comes back only from a view whose document view is a SQL script
            // editor. A foreign view, a null view and a plain Control each give null.
            Assert.Null(retriever.GetConnectionInfo(InterfaceStandIn.Create<IVsTextView>()));
            _tab.DocView = null;
            Assert.Null(retriever.GetConnectionInfo(_tab.TextView));
            _tab.DocView = new Control();
            Assert.Null(retriever.GetConnectionInfo(_tab.TextView));
        }

        [Fact]
        public void ShellWrapper_FindsOpenFilesOnly()
        {
            var shell = new ShellWrapper();

            // Lookups go by file path, so a name that no open tab has gives null for both the
            // frame and the hierarchy.
            Assert.Same(_tab.Frame, shell.GetWindowFrame("Query1.sql"));
            Assert.Same(_tab.TextView, shell.GetTextView(_tab.Frame));
            Assert.NotNull(shell.GetWindowHierarchy("Query1.sql"));
            Assert.Null(shell.GetWindowFrame("Other.sql"));
            Assert.Null(shell.GetWindowHierarchy("Other.sql"));
        }

        [Fact]
        public void WindowConnector_LeavesConnectedEditorsAndRefusesOthers()
        {
            var connector = new WindowConnector();
            var windowsLogin = new ZalrilioUIConnectionGroupInfo {new ZalrilioUIConnectionInfo()};
            var connections = _tab.Editor.ConnectionInfoList;

            // The tab is already connected, so the connector reports success with an empty message
            // and leaves the editor's existing connection list in place (Same, not merely equal).
            Assert.Equal((true, ""), connector.Connect(_tab.Window, windowsLogin, null));
            Assert.Same(connections, _tab.Editor.ConnectionInfoList);
            Assert.Equal((false, "ConnectionInfo is null"), connector.Connect(_tab.Window, null, null));
            _tab.DocView = new Control();
            // Swapping in a plain Control makes the window fail the editor type check even with
            // valid connections.
            Assert.Equal((false, "Control is not of type SqlScriptEditorControl"), connector.Connect(_tab.Window, windowsLogin, null));
        }
    }
}

using System.Linq;
using System.Windows.Forms;
using EnvDTE;
using StandIns;
using Xunit;

namespace ZalriLio.SQLQueryKeeper.Tests
{
    public class AddInTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnConnection_WiresTheAddInWhenEnabled(bool enabled)
        {
            // When enabled is false, all three checks must come out false: the add-in sets up no
            // log, registers no command target and records nothing.
            var ssms = new LoadedAddIn(enabled);
            ssms.OpenAndClose("Query1.sql", LoadedAddIn.SqlLogin());

            // CommandTarget is set through LoadedAddIn.Initialize(Connect), so comparing it with
            // AddIn shows the add-in registered itself as the command handler.
            Assert.Equal((enabled, enabled, enabled), (ssms.Log != null, ssms.CommandTarget == ssms.AddIn, ssms.AddIn.History.Count == 1));
        }

        [Fact]
        public void ClosingTabs_RecordsConnectedSqlEditorsOnly()
        {
            // Five windows close, but only the two SQL tabs that have a connection are recorded.
            // The skipped ones are the unconnected Query2, the text tab whose view is a plain
            // Control, and a window with no document.
            var ssms = new LoadedAddIn();
            var path = ssms.SaveFile("Saved.sql");
            ssms.OpenAndClose(path, LoadedAddIn.SqlLogin());
            ssms.OpenAndClose("Query1.sql", LoadedAddIn.SqlLogin());
            ssms.OpenAndClose("Query2.sql", null);
            var textTab = ssms.Host.OpenTab(ssms.SaveFile("notes.txt"), null);
            textTab.DocView = new Control();
            ssms.Host.CloseWindow(textTab.Window);
            ssms.Host.CloseWindow(InterfaceStandIn.Create<Window>(("get_Document", a => null)));

            Assert.Equal(2, ssms.AddIn.History.Count);
            var saved = ssms.AddIn.History[0];
            // History keeps closing order. Only the file written to disk counts as a user-chosen
            // path, so the unsaved Query1 gives false.
            Assert.Equal(("Saved.sql", path, true, false), (saved.Name, saved.Path, saved.IsUserChosenPath, ssms.AddIn.History[1].IsUserChosenPath));
            Assert.Contains("Name=\"group\"><ConnectionInformation><ServerType>", saved.ConnectionsXml);
        }

        [Fact]
        public void Reopen_ConnectsTheTabWithThePopulatedPassword()
        {
            // The expected password is this populator's "secret", not the "pw" the tab was
            // connected with.
            var ssms = new LoadedAddIn {SavedPassword = "secret"};
            var path = ssms.SaveFile("Saved.sql");
            ssms.OpenAndClose(path, LoadedAddIn.SqlLogin());
            ssms.AddIn.Reopen(ssms.AddIn.History[0]);

            var editor = Assert.Single(ssms.Host.Tabs).Editor;
            var connection = Assert.Single(editor.ConnectionInfoList);
            Assert.Equal((path, true, "group", "db1", "sa", "secret"),
                (ssms.Host.Tabs[0].Path, editor.IsConnected, editor.ConnectionInfoList.Name, connection.ServerName, connection.UserName, connection.Password));
        }

        [Fact]
        public void Reopen_SqlLoginWithoutPassword_StaysDisconnected()
        {
            // SavedPassword is left null, so the populator clears the password and the reopened
            // tab must stay disconnected and log why.
            var ssms = new LoadedAddIn();
            ssms.OpenAndClose("Query1.sql", LoadedAddIn.SqlLogin());
            ssms.AddIn.Reopen(ssms.AddIn.History[0]);

            Assert.False(Assert.Single(ssms.Host.Tabs).Editor.IsConnected);
            Assert.Contains("Password not provided", ssms.Log.GetEvents().Select(e => e.RenderedMessage));
        }
    }
}

using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
using StandIns;
using ZalriLio.SqlPrompt.Metadata.Engine;
using ZalriLio.SqlPrompt.Metadata.Options;
using ZalriLio.SQLQueryKeeper.Commands;

namespace ZalriLio.SQLQueryKeeper.Tests
{
    internal sealed class LoadedAddIn : IInitializer, IPasswordPopulator, ITabHistoryCommandHandler
    {
        public LoadedAddIn(bool enabled = true)
        {
            // A new GUID folder per instance keeps tests from seeing each other's files. Nothing
            // here deletes it.
            Directory = System.IO.Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // DocumentOpenerTests deletes this empty SqlFile.sql to make opening unsaved documents
            // fail.
            File.WriteAllText(Path.Combine(Directory, "SqlFile.sql"), "");
            Host = new SsmsHost(Directory);
            // The harness itself fills the three callback parameters, and OnConnection below is
            // what triggers them.
            AddIn = new TabMagicConnect2014(new TabMagicOptions {Enabled = enabled}, this, this, new ConnectionCreator(), this);
            AddIn.OnConnection(Host.Application);
        }

        public string Directory { get; }
        public SsmsHost Host { get; }
        public TabMagicConnect2014 AddIn { get; }
        public Connect CommandTarget { get; private set; }
        public MemoryAppender Log { get; private set; }
        public string SavedPassword { get; set; }

        public static UIConnectionGroupInfo SqlLogin()
        {
            var connection = new UIConnectionInfo {ServerName = "db1", AuthenticationType = 1, UserName = "sa", Password = "pw"};
            // GetConnectionFrom turns this option into the initial catalog "Sales".
            connection.AdvancedOptions["DATABASE"] = "Sales";
            return new UIConnectionGroupInfo(connection) {Name = "group"};
        }

        public string SaveFile(string name)
        {
            File.WriteAllText(Path.Combine(Directory, name), "");
            return Path.Combine(Directory, name);
        }

        public void OpenAndClose(string path, UIConnectionGroupInfo connections)
        {
            // Passing null connections leaves the tab disconnected.
            Host.CloseWindow(Host.OpenTab(path, connections).Window);
        }

        public void Initialize()
        {
            // The MemoryAppender collects events on this assembly's log repository so tests can
            // read the rendered messages. It is created only when the add-in calls Initialize(),
            // so Log stays null when the add-in is disabled.
            Log = new MemoryAppender();
            BasicConfigurator.Configure(LogManager.GetRepository(GetType().Assembly), Log);
        }

        public void Initialize(Connect connect)
        {
            CommandTarget = connect;
        }

        public void PopulatePasswords(ZalrilioUIConnectionGroupInfo connections)
        {
            // Every connection gets SavedPassword, which includes null when no password was set.
            connections.ForEach(c => c.Password = SavedPassword);
        }
    }
}

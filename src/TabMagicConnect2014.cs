/*
 * Supplies the SSMS-specific parts to the Connect base class: one connection retriever, database
 * connection creator, stream reader/writer, window connector and shell wrapper each, built here
 * from the injected options and services.
 */
using ZalriLio.SqlPrompt.Core.Logging;
using ZalriLio.SqlPrompt.Metadata.Engine;
using ZalriLio.SqlPrompt.Metadata.Options;
using ZalriLio.SQLQueryKeeper.Commands;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;
using log4net;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;
using Microsoft.VisualStudio.Shell.Interop;
using ZalriLio.SQLPrompt.CommonUI;
using ZalriLio.SQLPrompt.CommonUI.Utils;
using ZalriLio.SQLPrompt.UsageReporting.ErrorReporting;

namespace ZalriLio.SQLQueryKeeper
{
    public sealed class TabMagicConnect2014 : Connect
    {
        public TabMagicConnect2014(
            ITabMagicOptions options,
            IInitializer initializer,
            ITabHistoryCommandHandler commandHandler,
            IConnectionCreator connectionCreator,
            IPasswordPopulator passwordPopulator)
            : base(
                options,
                initializer,
                commandHandler,
                passwordPopulator,
                new ConnectionInfoRetriever(),
                new DatabaseConnectionCreator(connectionCreator),
                new UIConnectionInfoStreamReaderWriter(),
                new WindowConnector(),
                new ShellWrapper(),
                (serviceSource, tabWatcher) => new DocumentOpener(serviceSource, tabWatcher))
        { }
    }
}

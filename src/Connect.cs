/*
 * Keeps History, a list of snapshots of closed SQL tabs that had connections, each with its
 * connections serialized to XML. OnConnection has to run first: it builds the document opener
 * around the shared TabWatcher and hooks the host's window events. After Reopen hands a snapshot
 * to the opener, OnWindowCreated takes the document waiting in that watcher, reads its XML back,
 * fills in passwords and connects the new window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using EnvDTE;
using EnvDTE80;
using log4net;
using Microsoft.SqlServer.Management.UI.VSIntegration;
using ZalriLio.SqlPrompt.Core.Logging;
using ZalriLio.SqlPrompt.Metadata.Options;
using ZalriLio.SQLQueryKeeper.Commands;

namespace ZalriLio.SQLQueryKeeper
{
    /// <summary>
    /// Shared add-in logic: records each SQL tab as it closes and connects the tabs it reopens
    /// again. Each SSMS version passes in its own editor bindings.
    /// </summary>
    public abstract class Connect
    {
        private static readonly ILog s_Logger = LogService.GetLogger(typeof(Connect));

        private readonly ITabMagicOptions _options;
        private readonly IInitializer _initializer;
        private readonly ITabHistoryCommandHandler _commandHandler;
        private readonly IPasswordPopulator _passwordPopulator;
        private readonly IConnectionInfoRetriever _connectionInfoRetriever;
        private readonly IDatabaseConnectionCreator _databaseConnectionCreator;
        private readonly IUIConnectionInfoStreamReaderWriter _readerWriter;
        private readonly IWindowConnector _windowConnector;
        private readonly IShellWrapper _shellWrapper;
        /// <summary>
        /// Called in OnConnection, once the host's service provider exists; it gets the shared
        /// TabWatcher, from which OnWindowCreated takes the document being opened.
        /// </summary>
        private readonly Func<IServiceSource, ITabWatcher, IDocumentOpener> _documentOpenerFactory;
        private readonly TabWatcher _tabWatcher = new TabWatcher();
        /// <summary>
        /// Appended on each recorded close, so the last entry is the newest; nothing is removed,
        /// and a file closed twice appears twice.
        /// </summary>
        private readonly List<DocumentSnapshot> _history = new List<DocumentSnapshot>();
        private IDocumentOpener _documentOpener;
        private WindowEvents _windowEvents;

        protected Connect(
            ITabMagicOptions options,
            IInitializer initializer,
            ITabHistoryCommandHandler commandHandler,
            IPasswordPopulator passwordPopulator,
            IConnectionInfoRetriever connectionInfoRetriever,
            IDatabaseConnectionCreator databaseConnectionCreator,
            IUIConnectionInfoStreamReaderWriter readerWriter,
            IWindowConnector windowConnector,
            IShellWrapper shellWrapper,
            Func<IServiceSource, ITabWatcher, IDocumentOpener> documentOpenerFactory)
        {
            _options = options;
            _initializer = initializer;
            _commandHandler = commandHandler;
            _passwordPopulator = passwordPopulator;
            _connectionInfoRetriever = connectionInfoRetriever;
            _databaseConnectionCreator = databaseConnectionCreator;
            _readerWriter = readerWriter;
            _windowConnector = windowConnector;
            _shellWrapper = shellWrapper;
            _documentOpenerFactory = documentOpenerFactory;
        }

        public IReadOnlyList<DocumentSnapshot> History => _history;

        public void OnConnection(DTE2 application)
        {
            // When disabled, no events are hooked and the opener stays null, so Reopen must not be
            // called.
            if (!_options.Enabled)
            {
                return;
            }

            _initializer.Initialize();
            // ServiceCache.ServiceProvider must be set by the host before this, since
            // ServiceSource keeps the provider it is given.
            _documentOpener = _documentOpenerFactory(new ServiceSource(ServiceCache.ServiceProvider), _tabWatcher);

            // Kept in a field: the host stops raising events once its event object is collected.
            _windowEvents = application.Events.WindowEvents;
            _windowEvents.WindowClosing += OnWindowClosing;
            _windowEvents.WindowCreated += OnWindowCreated;

            _commandHandler.Initialize(this);
        }

        public void Reopen(DocumentSnapshot document)
        {
            _documentOpener.OpenDocumentDisconnected(document);
        }

        private void OnWindowClosing(Window window)
        {
            var path = window.Document?.FullName;
            var windowFrame = string.IsNullOrEmpty(path) ? null : _shellWrapper.GetWindowFrame(path);
            if (windowFrame == null)
            {
                return;
            }

            // Done on closing, while the frame and text view can still be found; null connection
            // info means nothing is recorded.
            var connections = _connectionInfoRetriever.GetConnectionInfo(_shellWrapper.GetTextView(windowFrame));
            if (connections == null)
            {
                return;
            }

            // Example: a saved tab at C:\q\a.sql gives Name a.sql and IsUserChosenPath true; a
            // path not on disk gives false.
            _history.Add(new DocumentSnapshot
            {
                Name = Path.GetFileName(path),
                Path = path,
                IsUserChosenPath = File.Exists(path),
                ConnectionsXml = WriteConnections(connections)
            });
        }

        private void OnWindowCreated(Window window)
        {
            // Taking clears the watcher, so only the first window created after a document is set
            // gets it; other windows find null and are ignored.
            var document = _tabWatcher.TakeOpeningDocument();
            if (document == null)
            {
                return;
            }

            var connections = ReadConnections(document.ConnectionsXml);
            if (connections.Count == 0)
            {
                return;
            }

            _passwordPopulator.PopulatePasswords(connections);
            // Only the first connection builds the database connection; the whole group goes to
            // the window connector.
            var connection = _databaseConnectionCreator.GetConnectionFrom(connections[0]);
            var (connected, error) = _windowConnector.Connect(window, connections, connection);
            if (!connected)
            {
                s_Logger.Warn(error);
            }
        }

        private string WriteConnections(ZalrilioUIConnectionGroupInfo connections)
        {
            // Writes <Connections Name=...> with one element per connection, no declaration and no
            // indentation; the string is read after the using block, when disposing the writer has
            // flushed it.
            var xml = new StringWriter();
            using (var writer = XmlWriter.Create(xml, new XmlWriterSettings {OmitXmlDeclaration = true}))
            {
                writer.WriteStartElement("Connections");
                writer.WriteAttributeString("Name", connections.Name);
                foreach (var connection in connections)
                {
                    _readerWriter.SaveToStream(connection, writer, true);
                }
                writer.WriteEndElement();
            }
            return xml.ToString();
        }

        private ZalrilioUIConnectionGroupInfo ReadConnections(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                // MoveToContent lands on the root to read its Name; Read then steps to the first
                // child, or, for an empty group's self-closing element, past the end, adding
                // nothing.
                reader.MoveToContent();
                var connections = new ZalrilioUIConnectionGroupInfo {Name = reader.GetAttribute("Name")};
                // Each LoadFromStream reads one connection element and leaves the reader after it.
                reader.Read();
                // The loop ends at the first non-element node, so connection elements must be
                // adjacent, as WriteConnections writes them.
                while (reader.NodeType == XmlNodeType.Element)
                {
                    connections.Add(_readerWriter.LoadFromStream(reader));
                }
                return connections;
            }
        }
    }
}

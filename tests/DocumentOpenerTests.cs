using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Management.UI.VSIntegration;
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using StandIns;
using Xunit;

namespace ZalriLio.SQLQueryKeeper.Tests
{
    public class DocumentOpenerTests
    {
        /// <summary>
        /// Field initializers run in declaration order, so the host exists before the opener reads
        /// ServiceCache.ServiceProvider.
        /// </summary>
        private readonly LoadedAddIn _ssms = new LoadedAddIn();
        private readonly DocumentOpener _opener = new DocumentOpener(new ServiceSource(ServiceCache.ServiceProvider), new TabWatcher());

        [Fact]
        public void SavedFile_OpensInPlaceInCreateMode()
        {
            var mode = OpenFileModeEnum.Default;
            // The handler captures the factory's mode at the moment the window appears, which
            // shows it was Create during the open and not only before or after it.
            _ssms.Host.Application.Events.WindowEvents.WindowCreated += w => mode = ScriptFactory.Instance.OpenFileMode;
            var path = _ssms.SaveFile("Saved.sql");
            _opener.OpenDocumentDisconnected(new DocumentSnapshot {Name = "Saved.sql", Path = path, IsUserChosenPath = true});

            Assert.Equal((path, OpenFileModeEnum.Create, OpenFileModeEnum.Default), (Assert.Single(_ssms.Host.Tabs).Path, mode, ScriptFactory.Instance.OpenFileMode));
        }

        [Theory]
        [InlineData("Query1", true, "Query1.sql")]
        [InlineData("a.SQL", false, "a.SQL")]
        public void UnsavedOrDeletedFile_IsClonedFromTheTemplate(string name, bool isUserChosenPath, string tabPath)
        {
            // deleted.sql is never written, so the tab takes its path from the snapshot name. A
            // name without the extension gets ".sql" added ("Query1" becomes "Query1.sql"), and
            // "a.SQL" is kept as it is.
            _opener.OpenDocumentDisconnected(new DocumentSnapshot {Name = name, Path = _ssms.Directory + "/deleted.sql", IsUserChosenPath = isUserChosenPath});

            Assert.Equal(tabPath, Assert.Single(_ssms.Host.Tabs).Path);
        }

        [Fact]
        public void FailingOpen_ThrowsOrOpensNothing_AndRestoresTheOpenMode()
        {
            // Removing SqlFile.sql, the empty file every LoadedAddIn writes, makes the open throw,
            // yet the open mode must still return to Default.
            File.Delete(Path.Combine(_ssms.Directory, "SqlFile.sql"));
            Assert.ThrowsAny<COMException>(() => _opener.OpenDocumentDisconnected(new DocumentSnapshot {Name = "Query1"}));
            Assert.Equal(OpenFileModeEnum.Default, ScriptFactory.Instance.OpenFileMode);

            // With no script factory, the open neither throws nor creates a tab.
            ScriptFactory.Instance = null;
            _opener.OpenDocumentDisconnected(new DocumentSnapshot {Name = "Query1"});
            Assert.Empty(_ssms.Host.Tabs);

            // This provider hands back the failing manager for any service request, so the failing
            // GetExternalFilesProject result reaches the opener and must surface as a
            // COMException.
            var manager = InterfaceStandIn.Create<IVsExternalFilesManager>(("GetExternalFilesProject", a => VSConstants.E_FAIL));
            var opener = new DocumentOpener(new ServiceSource(InterfaceStandIn.Create<IServiceProvider>(("GetService", a => manager))), new TabWatcher());
            Assert.ThrowsAny<COMException>(() => opener.OpenDocumentDisconnected(new DocumentSnapshot {Name = "Query1"}));
        }
    }
}

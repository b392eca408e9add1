/*
 * Opens a saved query tab in the SQL editor without connecting it. It borrows the external files
 * project and the script factory, switches the factory's open mode to Create for the duration, and
 * restores the previous mode in a finally block even when opening throws. A document with a
 * user-chosen path that still exists is opened from disk; otherwise a blank SQL script template is
 * cloned under the document's name. The tab watcher is told about the document just before each
 * AddItem call.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ZalriLio.SqlPrompt.Core.Logging;
using log4net;
using Microsoft.SqlServer.Management.UI.VSIntegration;
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;
using Microsoft.VisualStudio.Shell.Interop;
using ZalriLio.SQLPrompt.CommonUI.Utils;
using ZalriLio.SQLPrompt.UsageReporting.ErrorReporting;

namespace ZalriLio.SQLQueryKeeper
{
    internal sealed class DocumentOpener : IDocumentOpener
    {
        private static readonly ILog s_Logger = LogService.GetLogger(typeof(DocumentOpener));

        
        private readonly IServiceSource _serviceSource;
        private readonly ITabWatcher _tabWatcher;


        public DocumentOpener(IServiceSource serviceSource, ITabWatcher tabWatcher)
        {
            _serviceSource = serviceSource;
            _tabWatcher = tabWatcher;
        }

        public void OpenDocumentDisconnected(DocumentSnapshot document)
        {
            ThrowOnFailure(_serviceSource.GetExternalFilesProject(out IVsProject project));
            var added = new VSADDRESULT[1];

            var scriptFactory = ScriptFactory.Instance;
            // With no script factory, the method logs and returns without opening anything and
            // without touching any open mode.
            if (scriptFactory == null)
            {
                s_Logger.Info("Unable to find IScriptFactory to open tabs with");
                return;
            }

            var previousMode = scriptFactory.OpenFileMode;

            try
            {
                scriptFactory.OpenFileMode = OpenFileModeEnum.Create;

                // Both conditions are needed: a path the user never chose, or one whose file has
                // been deleted, takes the template branch.
                if (document.IsUserChosenPath && File.Exists(document.Path))
                {
                    _tabWatcher.BeforeOpenDocument(document);

                    ThrowOnFailure(project.AddItem(
                        VSITEMID_CONST.VSITEMID_ROOT,
                        VSADDITEMOPERATION.VSADDITEMOP_OPENFILE,
                        document.Name,
                        1,
                        new[] {document.Path},
                        IntPtr.Zero,
                        added));
                }
                else
                {
                    // The template path comes from a method called by name through
                    // ReflectionUtils, with the shell and the Sql script type as arguments.
                    var templatePath = ReflectionUtils.CallMethod<IScriptFactory, IVsShell, ScriptType, string>(
                        scriptFactory,
                        "GetFullPathToBlankScriptTemplate",
                        _serviceSource.Shell,
                        ScriptType.Sql);

                    var name = document.Name;
                    // Ensures the cloned tab has a .sql extension; for example "Query1" becomes
                    // "Query1.sql", while "a.SQL" is left as is because the check ignores case.
                    if (!name.EndsWith(".sql", StringComparison.OrdinalIgnoreCase))
                    {
                        name += ".sql";
                    }

                    _tabWatcher.BeforeOpenDocument(document);

                    ThrowOnFailure(project.AddItem(
                        VSITEMID_CONST.VSITEMID_ROOT,
                        VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE,
                        name,
                        1,
                        new[] {templatePath},
                        IntPtr.Zero,
                        added));
                }
            }
            finally
            {
                scriptFactory.OpenFileMode = previousMode;
            }
        }

        /// <summary>
        /// Negative HRESULTs are failures; Marshal turns them into the matching exception, run
        /// inside ErrorReporter.DoWithoutUI.
        /// </summary>
        private static void ThrowOnFailure(int hr)
        {
            ErrorReporter.DoWithoutUI(() =>
                {
                    if (hr < 0)
                    {
                        Marshal.ThrowExceptionForHR(hr);
                    }
                });
        }
    }
}

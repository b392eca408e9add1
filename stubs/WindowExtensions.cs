// Stand-in for the shared ZalriLio.SQLPrompt window helpers.
using System;
using EnvDTE;
using Microsoft.SqlServer.Management.UI.VSIntegration;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace ZalriLio.SQLPrompt.CommonUI
{
    public static class WindowExtensions
    {
        public static IVsWindowFrame GetFrameForWindow(this Window window)
        {
            VsShellUtilities.IsDocumentOpen(ServiceCache.ServiceProvider, window.Document.FullName, Guid.Empty, out _, out _, out var windowFrame);
            return windowFrame;
        }
    }
}

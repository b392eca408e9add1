/*
 * Looks up an open document's window frame or UI hierarchy by file path, and gets a frame's text
 * view, through VsShellUtilities.
 */
using System;
using EnvDTE;
using Microsoft.SqlServer.Management.UI.VSIntegration;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace ZalriLio.SQLQueryKeeper
{
    public sealed partial class ShellWrapper : IShellWrapper
    {
        public IVsTextView GetTextView(IVsWindowFrame windowFrame)
        {
            return VsShellUtilities.GetTextView(windowFrame);
        }

        public IVsWindowFrame GetWindowFrame(string filePath)
        {
            // When the document is not open, null is returned instead of a frame.
            if (!GetWindowFrameAndHierarchy(filePath, out _, out var windowFrame))
            {
                return null;
            }

            return windowFrame;
        }

        public IVsUIHierarchy GetWindowHierarchy(string filePath)
        {
            if (!GetWindowFrameAndHierarchy(filePath, out var uiHierarchy, out _))
            {
                return null;
            }

            return uiHierarchy;
        }

        private static bool GetWindowFrameAndHierarchy(string filePath, out IVsUIHierarchy uiHierarchy, out IVsWindowFrame windowFrame)
        {
            // Guid.Empty asks IsDocumentOpen to match the document in any logical view;
            // ServiceCache supplies the service provider.
            return VsShellUtilities.IsDocumentOpen(ServiceCache.ServiceProvider, filePath, Guid.Empty, out uiHierarchy, out _, out windowFrame);
        }
    }
}

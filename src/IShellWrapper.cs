/*
 * Finds an open document's window frame or hierarchy by path, and a frame's text view.
 */
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace ZalriLio.SQLQueryKeeper
{
    public interface IShellWrapper
    {
        IVsTextView GetTextView(IVsWindowFrame windowFrame);
        IVsWindowFrame GetWindowFrame(string filePath);
        IVsUIHierarchy GetWindowHierarchy(string filePath);
    }
}

/*
 * Gives a tab's connections from its text view; null skips recording.
 */
using Microsoft.VisualStudio.TextManager.Interop;

namespace ZalriLio.SQLQueryKeeper
{
    public interface IConnectionInfoRetriever
    {
        ZalrilioUIConnectionGroupInfo GetConnectionInfo(IVsTextView textView);
    }
}

/*
 * Receives the next document to open, for the next created window.
 */
namespace ZalriLio.SQLQueryKeeper
{
    public interface ITabWatcher
    {
        void BeforeOpenDocument(DocumentSnapshot document);
    }
}

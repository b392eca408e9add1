/*
 * Opens a history entry as a tab that is not yet connected.
 */
namespace ZalriLio.SQLQueryKeeper
{
    public interface IDocumentOpener
    {
        void OpenDocumentDisconnected(DocumentSnapshot document);
    }
}

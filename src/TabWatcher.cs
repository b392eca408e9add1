namespace ZalriLio.SQLQueryKeeper
{
    /// <summary>
    /// Remembers the document about to open, so the next window that the host creates is known as its tab.
    /// </summary>
    internal sealed class TabWatcher : ITabWatcher
    {
        private DocumentSnapshot _openingDocument;

        public void BeforeOpenDocument(DocumentSnapshot document)
        {
            _openingDocument = document;
        }

        public DocumentSnapshot TakeOpeningDocument()
        {
            var document = _openingDocument;
            _openingDocument = null;
            return document;
        }
    }
}

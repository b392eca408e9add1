namespace ZalriLio.SQLQueryKeeper
{
    /// <summary>
    /// One closed tab in the history; its connections are kept as the XML that SSMS writes for them.
    /// </summary>
    public sealed class DocumentSnapshot
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public bool IsUserChosenPath { get; set; }
        public string ConnectionsXml { get; set; }
    }
}

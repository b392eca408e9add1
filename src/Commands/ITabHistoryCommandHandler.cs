namespace ZalriLio.SQLQueryKeeper.Commands
{
    /// <summary>
    /// The Tab History command; it is given the add-in to list its history and reopen an entry.
    /// </summary>
    public interface ITabHistoryCommandHandler
    {
        void Initialize(Connect connect);
    }
}

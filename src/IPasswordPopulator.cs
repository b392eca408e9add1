namespace ZalriLio.SQLQueryKeeper
{
    /// <summary>
    /// Fills in the passwords that saved connection XML does not hold.
    /// </summary>
    public interface IPasswordPopulator
    {
        void PopulatePasswords(ZalrilioUIConnectionGroupInfo connections);
    }
}

/*
 * Builds the database connection that a reopened tab is connected with.
 */
using System.Data;

namespace ZalriLio.SQLQueryKeeper
{
    public interface IDatabaseConnectionCreator
    {
        IDbConnection GetConnectionFrom(ZalrilioUIConnectionInfo info);
    }
}

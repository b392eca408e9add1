/*
 * Connects a window; a false result's string is logged as a warning.
 */
using System.Data;
using EnvDTE;

namespace ZalriLio.SQLQueryKeeper
{
    public interface IWindowConnector
    {
        (bool, string) Connect(Window window, ZalrilioUIConnectionGroupInfo connectionInfo, IDbConnection connection);
    }
}

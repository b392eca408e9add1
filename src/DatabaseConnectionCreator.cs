/*
 * Turns a Zalrilio connection description into an open-able IDbConnection by converting it to SSMS
 * form, then to connection properties, and passing those to the injected creator tagged as SSMS.
 */
using System.Data;
using ZalriLio.SqlPrompt.Metadata.Engine;
using ZalriLio.SQLPrompt.CommonUI.Utils;

namespace ZalriLio.SQLQueryKeeper
{
    public sealed class DatabaseConnectionCreator : IDatabaseConnectionCreator
    {
        private readonly IConnectionCreator _connectionCreator;

        public DatabaseConnectionCreator(IConnectionCreator connectionCreator)
        {
            _connectionCreator = connectionCreator;
        }

        public IDbConnection GetConnectionFrom(ZalrilioUIConnectionInfo info)
        {
            var connectionProperties = UIConnectionInfoConverter.ConvertToConnectionProperties(UIConnectionInfoConverterNew.Convert(info));
            return _connectionCreator.CreateConnection(connectionProperties, ProvisionalSqlApp.SSMS);
        }
    }
}

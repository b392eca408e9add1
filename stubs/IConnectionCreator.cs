// Stand-in for the shared ZalriLio.SqlPrompt connection factory interface.
using System.Data;

namespace ZalriLio.SqlPrompt.Metadata.Engine
{
    public interface IConnectionCreator
    {
        IDbConnection CreateConnection(ConnectionProperties connectionProperties, ProvisionalSqlApp app);
    }
}

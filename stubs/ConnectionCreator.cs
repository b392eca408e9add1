// Stand-in for the shared ZalriLio.SqlPrompt connection factory: builds an unopened SqlConnection.
using System.Data;
using System.Data.SqlClient;

namespace ZalriLio.SqlPrompt.Metadata.Engine
{
    public sealed class ConnectionCreator : IConnectionCreator
    {
        public IDbConnection CreateConnection(ConnectionProperties connectionProperties, ProvisionalSqlApp app)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = connectionProperties.ServerName,
                InitialCatalog = connectionProperties.DatabaseName ?? "",
                IntegratedSecurity = connectionProperties.IsWindowsAuthentication,
                ApplicationName = app.ToString()
            };
            if (!connectionProperties.IsWindowsAuthentication)
            {
                builder.UserID = connectionProperties.UserName ?? "";
                builder.Password = connectionProperties.Password ?? "";
            }
            return new SqlConnection(builder.ConnectionString);
        }
    }
}

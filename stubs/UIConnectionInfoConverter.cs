// Stand-in for the shared ZalriLio.SQLPrompt converter from SSMS connection info to connection properties.
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
using ZalriLio.SqlPrompt.Metadata.Engine;

namespace ZalriLio.SQLPrompt.CommonUI.Utils
{
    public static class UIConnectionInfoConverter
    {
        public static ConnectionProperties ConvertToConnectionProperties(UIConnectionInfo connectionInfo)
        {
            return new ConnectionProperties
            {
                ServerName = connectionInfo.ServerName,
                DatabaseName = connectionInfo.AdvancedOptions["DATABASE"],
                IsWindowsAuthentication = connectionInfo.AuthenticationType == 0,
                UserName = connectionInfo.UserName,
                Password = connectionInfo.Password
            };
        }
    }
}

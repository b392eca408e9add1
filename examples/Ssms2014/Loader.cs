using System.Collections.Generic;
using log4net;
using log4net.Config;
using ZalriLio.SQLQueryKeeper;
using ZalriLio.SQLQueryKeeper.Commands;

namespace Ssms2014
{
    /// <summary>
    /// The loader's part: logs to the console, fills in the passwords the user saved (by server and
    /// login), and its Tab History command reopens the last closed tab.
    /// </summary>
    internal sealed class Loader : IInitializer, IPasswordPopulator, ITabHistoryCommandHandler
    {
        private readonly Dictionary<(string, string), string> _passwords = new Dictionary<(string, string), string>();
        private Connect _connect;

        public void SavePassword(string server, string login, string password)
        {
            _passwords[(server, login)] = password;
        }

        public void Initialize()
        {
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Loader).Assembly));
        }

        public void Initialize(Connect connect)
        {
            _connect = connect;
        }

        public void PopulatePasswords(ZalrilioUIConnectionGroupInfo connections)
        {
            foreach (var connection in connections)
            {
                if (_passwords.TryGetValue((connection.ServerName, connection.UserName), out var password))
                {
                    connection.Password = password;
                }
            }
        }

        public void ReopenLastTab()
        {
            _connect.Reopen(_connect.History[_connect.History.Count - 1]);
        }
    }
}

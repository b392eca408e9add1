using System;
using System.Collections.Generic;

namespace ZalriLio.SQLQueryKeeper
{
    public sealed class ZalrilioUIConnectionInfo
    {
        public Guid ServerType { get; set; }
        public string ServerName { get; set; }
        public string DisplayName { get; set; }
        public int AuthenticationType { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool PersistPassword { get; set; }

        /// <summary>
        /// Kept in the order added; a repeated key is kept as a second entry.
        /// </summary>
        public List<(string Key, string Value)> AdvancedOptions { get; } = new List<(string Key, string Value)>();

        public void AddAdvancedOption(string key, string value)
        {
            AdvancedOptions.Add((key, value));
        }
    }
}

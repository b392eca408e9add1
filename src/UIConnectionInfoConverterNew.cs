/*
 * Maps connection descriptions between the SSMS types UIConnectionGroupInfo and UIConnectionInfo
 * and their Zalrilio counterparts, in both directions. Each overload maps null to null. The group
 * overloads copy the group name and convert each member through the single-connection overload for
 * the matching type. The single-connection overloads copy the server type, server name, display
 * name, authentication type, user name, password, persist-password flag and every advanced option.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;

namespace ZalriLio.SQLQueryKeeper
{
    public static class UIConnectionInfoConverterNew
    {
        public static ZalrilioUIConnectionGroupInfo Convert(UIConnectionGroupInfo connectionGroupInfo)
        {
            if (connectionGroupInfo == null)
            {
                return null;
            }

            var zalrilioObject = new ZalrilioUIConnectionGroupInfo {Name = connectionGroupInfo.Name};
            // The Convert method group resolves to the UIConnectionInfo overload, so each member
            // is converted one at a time in order.
            zalrilioObject.AddRange(connectionGroupInfo.Select(Convert));
            return zalrilioObject;
        }

        public static UIConnectionGroupInfo Convert(ZalrilioUIConnectionGroupInfo connectionGroupInfo)
        {
            if (connectionGroupInfo == null)
            {
                return null;
            }
            var ssmsObject = new UIConnectionGroupInfo { Name = connectionGroupInfo.Name };
            ssmsObject.AddRange(connectionGroupInfo.Select(Convert));
            return ssmsObject;
        }
        
        public static ZalrilioUIConnectionInfo Convert(UIConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                return null;
            }

            var zalrilioObject = new ZalrilioUIConnectionInfo
            {
                ServerType = connectionInfo.ServerType,
                ServerName = connectionInfo.ServerName,
                DisplayName = connectionInfo.DisplayName,
                AuthenticationType = connectionInfo.AuthenticationType,
                UserName = connectionInfo.UserName,
                Password = connectionInfo.Password,
                PersistPassword = connectionInfo.PersistPassword
            };

            // AdvancedOptions is enumerated by its string keys, and each value is fetched by key
            // before being added.
            foreach (string key in connectionInfo.AdvancedOptions)
            {
                var value = connectionInfo.AdvancedOptions[key];
                zalrilioObject.AddAdvancedOption(key, value);
            }

            return zalrilioObject;
        }
        
        public static UIConnectionInfo Convert(ZalrilioUIConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                return null;
            }

            var ssmsObject = new UIConnectionInfo
            {
                ServerType = connectionInfo.ServerType,
                ServerName = connectionInfo.ServerName,
                DisplayName = connectionInfo.DisplayName,
                AuthenticationType = connectionInfo.AuthenticationType,
                UserName = connectionInfo.UserName,
                Password = connectionInfo.Password,
                PersistPassword = connectionInfo.PersistPassword
            };

            // The entries are deconstructed into key and value, and assigning by index means a
            // repeated key keeps the last value.
            foreach (var (key, value) in connectionInfo.AdvancedOptions)
            {
                ssmsObject.AdvancedOptions[key] = value;
            }

            return ssmsObject;
        }
    }
}

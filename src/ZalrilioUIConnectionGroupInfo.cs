/*
 * An ordered list of connections that also carries a group name.
 */
using System.Collections.Generic;

namespace ZalriLio.SQLQueryKeeper
{
    public sealed class ZalrilioUIConnectionGroupInfo : List<ZalrilioUIConnectionInfo>
    {
        public string Name { get; set; }
    }
}

/*
 * Reads or writes one connection element inside Connect's Connections XML.
 */
using System.Xml;

namespace ZalriLio.SQLQueryKeeper
{
    public interface IUIConnectionInfoStreamReaderWriter
    {
        ZalrilioUIConnectionInfo LoadFromStream(XmlReader reader);
        void SaveToStream(ZalrilioUIConnectionInfo connectionInfo, XmlWriter writer, bool saveName);
    }
}

/*
 * Adapts SSMS UIConnectionInfo XML loading and saving to Zalrilio connection objects by converting
 * before saving and after loading.
 */
using System.Xml;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;

namespace ZalriLio.SQLQueryKeeper
{
    public sealed class UIConnectionInfoStreamReaderWriter : IUIConnectionInfoStreamReaderWriter
    {
        public ZalrilioUIConnectionInfo LoadFromStream(XmlReader reader)
        {
            return UIConnectionInfoConverterNew.Convert(UIConnectionInfo.LoadFromStream(reader));
        }

        public void SaveToStream(ZalrilioUIConnectionInfo connectionInfo, XmlWriter writer, bool saveName)
        {
            var ssms = UIConnectionInfoConverterNew.Convert(connectionInfo);
            ssms.SaveToStream(writer, saveName);
        }
    }
}

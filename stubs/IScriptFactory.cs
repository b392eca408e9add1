// Stand-in for the SSMS 2014 API: the script factory.
namespace Microsoft.SqlServer.Management.UI.VSIntegration.Editors
{
    public interface IScriptFactory
    {
        OpenFileModeEnum OpenFileMode { get; set; }
    }
}

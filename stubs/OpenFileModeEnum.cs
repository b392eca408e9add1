// Stand-in for the SSMS 2014 API: how the script factory opens the next file.
namespace Microsoft.SqlServer.Management.UI.VSIntegration.Editors
{
    public enum OpenFileModeEnum
    {
        Default,
        Create
    }
}

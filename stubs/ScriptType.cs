// Stand-in for the SSMS 2014 API: kinds of script.
namespace Microsoft.SqlServer.Management.UI.VSIntegration.Editors
{
    public enum ScriptType
    {
        Sql
    }
}

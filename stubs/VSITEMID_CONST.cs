// Stand-in for the SSMS 2014 API: hierarchy item ids.
namespace Microsoft.SqlServer.Management.UI.VSIntegration
{
    public static class VSITEMID_CONST
    {
        public const uint VSITEMID_ROOT = 0xFFFFFFFE;
    }
}

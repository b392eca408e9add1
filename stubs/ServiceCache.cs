// Stand-in for the SSMS 2014 API: the host's global service provider, set by the host.
using System;

namespace Microsoft.SqlServer.Management.UI.VSIntegration
{
    public static class ServiceCache
    {
        public static IServiceProvider ServiceProvider { get; set; }
    }
}

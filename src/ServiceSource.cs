/*
 * Fetches each service anew from the wrapped provider on every call and casts it to its shell
 * interface; Connect builds it over the host's global ServiceCache provider, which must already be
 * set.
 */
using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace ZalriLio.SQLQueryKeeper
{
    internal sealed class ServiceSource : IServiceSource
    {
        private readonly IServiceProvider _serviceProvider;

        public ServiceSource(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public IVsShell Shell => (IVsShell) _serviceProvider.GetService(typeof(SVsShell));

        public int GetExternalFilesProject(out IVsProject project)
        {
            var manager = (IVsExternalFilesManager) _serviceProvider.GetService(typeof(SVsExternalFilesManager));
            return manager.GetExternalFilesProject(out project);
        }
    }
}

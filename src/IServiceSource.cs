/*
 * Gives the host shell and its external files project as services.
 */
using Microsoft.VisualStudio.Shell.Interop;

namespace ZalriLio.SQLQueryKeeper
{
    public interface IServiceSource
    {
        IVsShell Shell { get; }
        int GetExternalFilesProject(out IVsProject project);
    }
}

// Stand-in for the SSMS 2014 API: the script factory, which knows where the blank script templates are.
using System.IO;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.SqlServer.Management.UI.VSIntegration.Editors
{
    public sealed class ScriptFactory : IScriptFactory
    {
        public static IScriptFactory Instance { get; set; }

        public OpenFileModeEnum OpenFileMode { get; set; }

        private string GetFullPathToBlankScriptTemplate(IVsShell shell, ScriptType scriptType)
        {
            shell.GetProperty((int) __VSSPROPID.VSSPROPID_InstallDirectory, out var installDirectory);
            return Path.Combine((string) installDirectory, scriptType + "File.sql");
        }
    }
}

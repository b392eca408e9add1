// Stand-in for the shared ZalriLio.SQLPrompt error reporting: logs a failure, shows no dialog and
// lets the exception go on to the caller.
using System;
using log4net;
using ZalriLio.SqlPrompt.Core.Logging;

namespace ZalriLio.SQLPrompt.UsageReporting.ErrorReporting
{
    public static class ErrorReporter
    {
        private static readonly ILog s_Logger = LogService.GetLogger(typeof(ErrorReporter));

        public static void DoWithoutUI(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                s_Logger.Error("Error reported without UI", e);
                throw;
            }
        }
    }
}

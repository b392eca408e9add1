// Stand-in for the shared ZalriLio.SqlPrompt logging library: hands out log4net loggers.
using System;
using log4net;

namespace ZalriLio.SqlPrompt.Core.Logging
{
    public static class LogService
    {
        public static ILog GetLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }
    }
}

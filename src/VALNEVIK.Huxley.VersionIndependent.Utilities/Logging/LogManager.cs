/*
 * Points NLog at one log file per process in a given folder, and hands out NLog loggers named
 * after the calling class through a small ILogger interface.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using NLog.Config;
using NLog.Targets;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    public interface ILogger
    {
        void Debug(string message);
        void ErrorException(string message, Exception exception);
    }

    public static class LogManager
    {
        public static void InitialiseForFileBasedLogging(string folder)
        {
            var configuration = new LoggingConfiguration();
            // ${processname} is an NLog layout, so each process gets its own file; assigning the
            // configuration replaces any earlier one.
            configuration.AddRuleForAllLevels(new FileTarget { FileName = Path.Combine(folder, "${processname}.log") });
            NLog.LogManager.Configuration = configuration;
        }

        /// <summary>
        /// Returns a logger named after the class whose code calls this.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILogger GetCurrentClassLogger()
        {
            // Frame 1 is the caller; NoInlining keeps this method in its own frame so the lookup
            // lands on the right class.
            return NLog.LogManager.LogFactory.GetLogger<Logger>(new StackFrame(1).GetMethod().DeclaringType.FullName);
        }

        /// <summary>
        /// Lets NLog build a logger that also satisfies ILogger.
        /// </summary>
        private class Logger : NLog.Logger, ILogger
        {
        }
    }
}

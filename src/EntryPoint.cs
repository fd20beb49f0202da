/*
 * Runs the server locator Windows service process. Main maps the service class to its installer
 * class and passes that map, with a logger, to ServiceApplication, whose Run result becomes the
 * process exit code. The logger is created lazily on first use, and creating it sets up file-based
 * logging under the common application data folder. Any exception from Run is logged and then
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.ServiceProcess;
using VALNEVIK.Huxley.VersionIndependent.Utilities.CommandLineApplication;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using VALNEVIK.Huxley.VersionIndependent.Utilities.ServiceApplication;
using Parameters = VALNEVIK.Huxley.VersionIndependent.Utilities.ServiceApplication.Parameters;

namespace Huxley.ServerLocator.WindowsService
{
    static class EntryPoint 
    {
        /// <summary>
        /// Lazy defers logging setup until the first read of Logger, which is the first line of
        /// Main.
        /// </summary>
        private static readonly Lazy<ILogger> LazyLogger = new Lazy<ILogger>(CreateLogger);
        private static ILogger Logger { get { return LazyLogger.Value; } }

        static ILogger CreateLogger()
        {
            var commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var diagnosticsFolder = Path.Combine(commonAppData, @"VALNEVIK\AccountRight\Diagnostics");
            // Logging is configured before the logger is fetched, so the fetched logger comes
            // after file logging is set up.
            LogManager.InitialiseForFileBasedLogging(diagnosticsFolder);
            return LogManager.GetCurrentClassLogger();
        }

        static int Main(string[] args)
        {
            Logger.Debug("Entering - Main(String[] args)");
            try
            {
                // Each key is a service class and its value is the installer class paired with it;
                // this map holds one pair.
                IDictionary<Type, Type> types = new Dictionary<Type, Type> 
                { 
                    { typeof(ServerLocatorWindowsService), typeof(ProjectInstaller) },
                }; 

                var service = new ServiceApplication(types, Logger);
                return service.Run(args);
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Caught Exception while running the Service Application", ex);
                // Rethrowing after logging means Main returns no exit code when Run fails.
                throw;
            }
            finally
            {
                Logger.Debug("Leaving  - Main()");
            }
        }
    }

    [RunInstaller(true)]
    public class ProjectInstaller : ServiceInstallerBase
    {
        public ProjectInstaller()
            : base("ServerLocatorPortNo")
        {
        }
    }
}

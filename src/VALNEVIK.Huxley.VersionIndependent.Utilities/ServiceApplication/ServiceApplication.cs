/*
 * Runs either as a Windows service host or as an installer. The map's keys are service types that
 * are run together. Its values are installer types, run one by one with the command-line
 * parameters copied into their install context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Linq;
using System.ServiceProcess;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.ServiceApplication
{
    public class ServiceApplication
    {
        private readonly IDictionary<Type, Type> _types;
        private readonly ILogger _logger;

        public ServiceApplication(IDictionary<Type, Type> types, ILogger logger)
        {
            _types = types;
            _logger = logger;
        }

        /// <summary>
        /// Runs the services, or with /install or /uninstall runs their installers instead.
        /// </summary>
        public int Run(string[] args)
        {
            var parameters = new Parameters(args);
            if (!parameters.Install && !parameters.Uninstall)
            {
                // Each service type is created through its parameterless constructor, and
                // ServiceBase.Run hands them all to the service control manager at once.
                ServiceBase.Run(_types.Keys.Select(type => (ServiceBase)Activator.CreateInstance(type)).ToArray());
                return 0;
            }

            foreach (var type in _types.Values)
            {
                _logger.Debug((parameters.Install ? "Installing " : "Uninstalling ") + type.FullName);
                var installer = (Installer)Activator.CreateInstance(type);
                installer.Context = new InstallContext();
                // Every argument is copied, including the install or uninstall switch itself, so
                // an installer such as ServiceInstallerBase can read settings like a port.
                foreach (var parameter in parameters)
                    installer.Context.Parameters[parameter.Key] = parameter.Value;
                // If both switches are given, install wins.
                if (parameters.Install)
                    installer.Install(new Hashtable());
                else
                    installer.Uninstall(null);
            }
            return 0;
        }
    }
}

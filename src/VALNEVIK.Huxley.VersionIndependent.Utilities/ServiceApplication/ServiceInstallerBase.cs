/*
 * Installer base that registers a service under its assembly's name, running as LocalSystem with
 * automatic start. On install, it writes a port passed on the command line into that assembly's
 * exe config.
 */
using System.Collections;
using System.Configuration;
using System.Configuration.Install;
using System.ServiceProcess;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.ServiceApplication
{
    public abstract class ServiceInstallerBase : Installer
    {
        private readonly string _portSettingName;

        protected ServiceInstallerBase(string portSettingName)
        {
            _portSettingName = portSettingName;
            Installers.Add(new ServiceProcessInstaller { Account = ServiceAccount.LocalSystem });
            // GetType() is the derived class, so the service name and the config file both come
            // from the derived installer's assembly.
            Installers.Add(new ServiceInstaller { ServiceName = GetType().Assembly.GetName().Name, StartType = ServiceStartMode.Automatic });
        }

        public override void Install(IDictionary stateSaver)
        {
            var port = Context.Parameters[_portSettingName];
            if (port != null)
            {
                var configuration = ConfigurationManager.OpenExeConfiguration(GetType().Assembly.Location);
                // Removing first means Add replaces an existing value instead of failing on a
                // duplicate key; without the parameter, the config is left unchanged.
                configuration.AppSettings.Settings.Remove(_portSettingName);
                configuration.AppSettings.Settings.Add(_portSettingName, port);
                configuration.Save();
            }
            base.Install(stateSaver);
        }
    }
}

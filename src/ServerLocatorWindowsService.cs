/*
 * Windows service wrapper that runs a ServerLocatorHost while the service is running. OnStart
 * creates the host and starts its services, and OnStop stops, disposes and clears it, so OnStop
 * uses the host that OnStart stored in _host. Each lifecycle method logs its entry and exit, and
 * logs and rethrows any exception. The container made in InitializeComponent is released in
 * Dispose.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using Huxley.ServerLocator.Model.Host;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace Huxley.ServerLocator.WindowsService
{
    public class ServerLocatorWindowsService : ServiceBase
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Assigned in OnStart and set back to null at the end of a successful OnStop.
        /// </summary>
        private ServerHostBase _host;
        private IContainer components;

        public ServerLocatorWindowsService()
        {
            Logger.Debug("Entering - ServerLocatorWindowsService()");
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Caught Exception while Initializing the Component", ex);
                throw;
            }
            finally
            {
                Logger.Debug("Leaving  - ServerLocatorWindowsService()");
            }
        }

        protected override void OnStart(string[] args)
        {
            Logger.Debug("Entering - OnStart()");
            try
            {
                // A new host is built on every start, so a start after a stop does not reuse the
                // disposed instance.
                _host = new ServerLocatorHost();
                _host.StartServices();
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Caught Exception while attempting to host the Server Locator Service", ex);
                throw;
            }

            finally
            {
                Logger.Debug("Leaving - OnStart()");
            }
        }

        protected override void OnStop()
        {
            Logger.Debug("Entering - OnStop()");
            try
            {
                // Services are stopped before the host is disposed, and the field is cleared only
                // after both calls succeed.
                _host.StopServices();
                _host.Dispose();
                _host = null;
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Caught Exception while attempting to stop the Server Locator Service", ex);
                throw;
            }
            finally
            {
                Logger.Debug("Leaving - OnStop()");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit dispose; the base class is disposed in
            // either case.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ServiceName = "Huxley.ServerLocator.WindowsService";
        }
    }
}

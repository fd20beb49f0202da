/*
 * Exercises the locator service end to end. A started service must answer UDP probes with the
 * machine name until it is stopped, and the exe's entry point installs with a port setting. The
 * class logger must write to a file in the chosen folder.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using Xunit;

namespace Huxley.ServerLocator.WindowsService.Tests
{
    public class ServerLocatorTests
    {
        /// <summary>
        /// Exposes the protected OnStart and OnStop so the test can drive the service without the
        /// service control manager.
        /// </summary>
        private class TestService : ServerLocatorWindowsService
        {
            public void StartService() { OnStart(null); }
            public void StopService() { OnStop(); }
        }

        private static string Locate(UdpClient client)
        {
            var server = new IPEndPoint(IPAddress.Any, 0);
            // Any single byte works as a probe; 45001 must match the port the service reads from
            // its configuration.
            client.Send(new byte[1], 1, "127.0.0.1", 45001);
            return Encoding.UTF8.GetString(client.Receive(ref server));
        }

        [Fact]
        public void StartedServiceAnswersWithMachineNameUntilStopped()
        {
            var service = new TestService();
            // The two-second receive timeout turns a missing reply into a SocketException instead
            // of a hang.
            var client = new UdpClient { Client = { ReceiveTimeout = 2000 } };
            service.StartService();
            Assert.Equal(Environment.MachineName, Locate(client));
            Assert.Equal(Environment.MachineName, Locate(client));
            service.StopService();
            Assert.Throws<SocketException>(() => Locate(client));
        }

        [Fact]
        public void InstallWritesPortIntoExeConfigAndUninstallDoesNot()
        {
            var exe = typeof(ProjectInstaller).Assembly;
            // Both switch spellings work because parameter keys are case-insensitive.
            Assert.Equal(0, exe.EntryPoint.Invoke(null, new object[] { new[] { "/Install", "/ServerLocatorPortNo=46001" } }));
            Assert.Equal(0, exe.EntryPoint.Invoke(null, new object[] { new[] { "/uninstall", "/ServerLocatorPortNo=46002" } }));
            // Only install writes the port, so 46001 from the first call is still there after
            // uninstall.
            Assert.Equal("46001", ConfigurationManager.OpenExeConfiguration(exe.Location).AppSettings.Settings["ServerLocatorPortNo"].Value);
        }

        [Fact]
        public void ClassLoggerWritesDebugAndExceptionLinesToFileInFolder()
        {
            // A fresh folder holds only this test's log file, so the first file found is that one.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            LogManager.InitialiseForFileBasedLogging(folder);
            var logger = LogManager.GetCurrentClassLogger();
            logger.Debug("debug line");
            logger.ErrorException("error line", new InvalidOperationException("the cause"));
            var log = File.ReadAllText(Directory.GetFiles(folder)[0]);
            // Relies on the file target's default layout, where the logger name precedes the
            // message and the exception follows it.
            Assert.Contains(typeof(ServerLocatorTests).FullName + "|debug line", log);
            Assert.Contains("error line|System.InvalidOperationException: the cause", log);
        }
    }
}

/*
 * Answers UDP probes on a configured port by replying to each sender with this machine's name. The
 * replies come from a background thread that StartServices launches, and closing the socket
 * through StopServices or Dispose ends that thread.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Huxley.ServerLocator.Model.Host
{
    public class ServerLocatorHost : ServerHostBase
    {
        private UdpClient _client;

        public override void StartServices()
        {
            // The port comes from the ServerLocatorPortNo app setting; a missing or non-numeric
            // value makes int.Parse throw.
            _client = new UdpClient(int.Parse(ConfigurationManager.AppSettings["ServerLocatorPortNo"]));
            // Background, so this thread never keeps the process alive.
            new Thread(Answer) { IsBackground = true }.Start(_client);
        }

        public override void StopServices()
        {
            _client.Close();
        }

        public override void Dispose()
        {
            _client.Dispose();
        }

        private static void Answer(object state)
        {
            var client = (UdpClient)state;
            var name = Encoding.UTF8.GetBytes(Environment.MachineName);
            try
            {
                while (true)
                {
                    var sender = new IPEndPoint(IPAddress.Any, 0);
                    // The datagram's content is ignored, so any datagram gets a reply; closing the
                    // client makes this blocked call throw, which ends the loop.
                    client.Receive(ref sender);
                    client.Send(name, name.Length, sender);
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}

/*
 * Abstract base for a host whose services are started, stopped and disposed.
 */
using System;

namespace Huxley.ServerLocator.Model.Host
{
    public abstract class ServerHostBase : IDisposable
    {
        public abstract void StartServices();
        public abstract void StopServices();
        public abstract void Dispose();
    }
}

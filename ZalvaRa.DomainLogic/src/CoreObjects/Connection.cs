/*
 * Scoped wrappers around Gateway's static connection calls. Constructing one opens the regular or
 * service connection and disposing it closes that connection, which the commands use through using
 * blocks.
 */
using System;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.CoreObjects
{
    public class Connection : IDisposable
    {
        public Connection()
        {
            Gateway.OpenConnection();
        }

        public Connection(Gateway.OnOpenConnectionDo whatDo)
        {
            Gateway.OpenConnection(whatDo);
        }

        void IDisposable.Dispose()
        {
            Gateway.CloseConnection();
        }
    }

    public class ServiceConnection : IDisposable
    {
        public ServiceConnection()
        {
            Gateway.OpenServiceConnection();
        }

        void IDisposable.Dispose()
        {
            Gateway.CloseServiceConnection();
        }
    }


}

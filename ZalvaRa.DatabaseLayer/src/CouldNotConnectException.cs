using System;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    /// <summary>
    /// Вызывется при ошибке установки соединения с БД
    /// </summary>
    public class CouldNotConnectException : Exception
    {
        /// <summary>
        /// Carries no message or inner exception.
        /// </summary>
        public CouldNotConnectException() { }
    }
}

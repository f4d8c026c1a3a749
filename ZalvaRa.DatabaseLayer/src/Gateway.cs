/*
 * Holds the process-wide connection state and hands out commands to every other gateway.
 * OpenConnection builds the main connection from the configured or default server and port,
 * retries on failure and then asks OnConnectError, and runs first-connection checks once open;
 * OpenServiceConnection opens a second connection with other credentials. CreateCommand works only
 * after one of them, as the Connection property uses whichever is open, main first.
 * ConfigureConnectionString must be called before opening for its values to apply, since the
 * strings are built at open time.
 */
using System;
using MySql.Data.MySqlClient;
using ZalvaRa.Options;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class Gateway
    {
        /// <summary>
        /// Raised after three failed attempts; a handler returning true starts a fresh round of
        /// attempts, false makes OpenConnection throw CouldNotConnectException.
        /// </summary>
        public delegate bool ConnectError();
        public static event ConnectError OnConnectError;

        private static MySqlConnection connection = null;
        private static MySqlConnection serviceConnection;
        public static readonly string schema = "balancebase";
        private static string culture = "uk-UA";
        private static string server = null;
        private static int port = 0;

        /// <summary>
        /// Points both connections at this server and port; until it is called, they come from
        /// CommonOptions.
        /// </summary>
        public static void ConfigureConnectionString(string server, int port)
        {
            Gateway.server = server;
            Gateway.port = port;
        }

        /// <summary>
        /// Unset values fall back to CommonOptions: a null server uses its address and a port of 0
        /// uses its port, so ConfigureConnectionString("db", 0) keeps the default port.
        /// </summary>
        private static string serverAndPort
        {
            get { return "server=" + (server ?? CommonOptions.DatabaseServerAddress) +
                         ";port=" + (port != 0 ? port : CommonOptions.DatabaseServerPort) + ";charset=utf8mb4"; }
        }

        public static MySqlCommand CreateCommand()
        {
            MySqlCommand command = Connection.CreateCommand();
            // Every command made here gets a 600-second timeout.
            command.CommandTimeout = 600;
            return command;
        }

        private static string mainConnectionString
        {
            get { return serverAndPort +
                         ";user id=<database user>;password=<database password>;database=" + schema; }
        }

		private static string serviceConnectionString
		{
			get { return serverAndPort +
						 ";user id=ServiceUser1;password=<service password>;database=balancebase"; }
		}
        
        public static string ConectionString
        {
            get
            {
                if (mainConnectionString != string.Empty)
                    return mainConnectionString;
                throw new Exception("Подключение к базе данных не настроено");
            }
        }

        public static string Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        public static void OpenConnection()
        {
			OpenConnection(OnOpenConnectionDo.NothingSpecial);
        }

		public enum OnOpenConnectionDo
		{
			NothingSpecial,
			ExecuteDatabaseOptimization,
		}

		public static void OpenConnection(OnOpenConnectionDo whatDo)
		{
			int tryNum = 0;
			bool gotError = true;
			// Up to three attempts 200 ms apart; a success clears gotError and ends the loop, and
			// after the third failure OnConnectError decides.
			while (tryNum < 3 && gotError)
			{
				try
				{
					tryNum += 1;
					connection = new MySqlConnection(ConectionString);
					connection.Open();
					gotError = false;
				}
				catch (Exception)
				{
					connection.Close();
					System.Threading.Thread.Sleep(200);
				}

				if (tryNum == 3 && gotError)
				{
					if (OnConnectError())
						OpenConnection(whatDo);
					else
						throw new CouldNotConnectException();
				}
			}

			// Runs after every successful open, before the optional optimization.
			DatabaseSupporter.TestOnFirstConnection(connection);
			if (whatDo == OnOpenConnectionDo.ExecuteDatabaseOptimization)
				DatabaseSupporter.ExecuteDatabaseOptimization(connection);
		}
        
        public static void CloseConnection()
        {
            if (connection != null)
                connection.Close();
        }

        /// <summary>
        /// Prefers the main connection and falls back to the service one; with neither open every
        /// CreateCommand call throws.
        /// </summary>
        private static MySqlConnection Connection
        {
            get
            {
				if (connection != null && connection.State != ConnectionState.Closed)
					return connection;
				if (serviceConnection != null && serviceConnection.State != ConnectionState.Closed)
					return serviceConnection;

                throw new Exception("Попытка подключения до открытия соединения.");
            }
        }
        
		public static void OpenServiceConnection()
		{
			serviceConnection = new MySqlConnection(serviceConnectionString);
			serviceConnection.Open();
		}

		public static void CloseServiceConnection()
		{
			if (serviceConnection != null)
				serviceConnection.Close();
		}
    }
}

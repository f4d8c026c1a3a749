using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.CoreObjects.Commands
{
    public static class TestConnectionCommandOptions
    {
        /// <summary>
        /// По умолчанию TestConnectionCommand выполняется с выводом сообщений в лог. 
        /// Но иногда бывает необходимо выполнить это без вывода в лог.
        /// Например, в диалоге настройки выполнение TestConnectionCommand происходит на старте, когда логгер 
        /// еще не инициализирован.
        /// </summary>
        public static void NoLogNextExecute()
        {
            TestConnectionCommand.NoLogNextExecute();
        }

        /// <summary>
        /// По умолчанию TestConnectionCommand выполняется без вывода сообщений об ошибках, при использовании 
        /// старой структуры базы (таки ошибки свидетельствуют о том, что нужно сделать оптимизацию).
        /// </summary>
        public static void ExecuteDatabaseOptimization()
        {
            TestConnectionCommand.ExecuteDatabaseOptimization();
        }
    }

    class TestConnectionCommand : Command
    {
        #region Command Members

        public static string name = "TestConnection";

        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Both options are static and apply only to the next Execute; the finally block restores
        /// them whether or not the connection succeeds.
        /// </summary>
        private static bool _logExecute = true;

        public static void NoLogNextExecute()
        {
            _logExecute = false;
        }

        private static ZalvaRa.DatabaseLayer.Gateways.Gateway.OnOpenConnectionDo _whatOnOpenConnectionDo = ZalvaRa.DatabaseLayer.Gateways.Gateway.OnOpenConnectionDo.NothingSpecial;

        public static void ExecuteDatabaseOptimization()
        {
            _whatOnOpenConnectionDo = ZalvaRa.DatabaseLayer.Gateways.Gateway.OnOpenConnectionDo.ExecuteDatabaseOptimization;
        }

        public void Execute(CommandArgs param)
        {
            if (_logExecute)
                Logger.Info("Executing " + name + " command");

            try
            {
                using (ZalvaRa.DomainLogic.CoreObjects.Connection c = new ZalvaRa.DomainLogic.CoreObjects.Connection(_whatOnOpenConnectionDo))
                {
                    if (_logExecute)
                        Logger.Info("Connection successful.");
                }
            }
            catch(CouldNotConnectException)
            {
                if (_logExecute)
                    Logger.Error("Failed to create Connection!");
            }
            finally
            {
                _logExecute = true;
                _whatOnOpenConnectionDo = ZalvaRa.DatabaseLayer.Gateways.Gateway.OnOpenConnectionDo.NothingSpecial;
            }
        }

        public bool Cancel(CommandArgs param)
        {
            return true;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            Args = null;
            return true;
        }

        #endregion
    }
}

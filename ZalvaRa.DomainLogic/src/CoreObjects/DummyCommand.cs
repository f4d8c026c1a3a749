/*
 * A command that does nothing. Execute is empty, Cancel always returns true, and ParseCommandArgs
 * accepts any string, returning true with null arguments.
 */
namespace ZalvaRa.DomainLogic.CoreObjects
{
    class DummyCommand : Command
    {
        #region Command Members

        public static string name = "Dummy";

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void Execute(CommandArgs param)
        {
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

/*
 * Base arguments for commands; HighPriority is settable only inside this assembly.
 */
namespace ZalvaRa.DomainLogic.CoreObjects
{
    public class CommandArgs
    {
        public bool HighPriority
        {
            get;
            internal set;
        }
    }
}

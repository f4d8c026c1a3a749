/*
 * Base logger whose warning and exception hooks do nothing until a subclass overrides them.
 */
using System;

namespace DotUpdater
{
    public class Logger
    {
        public virtual void LogWarning(string info)
        {
        }

        public virtual void LogException(Exception exception)
        {
        }

        public virtual void LogAndThrowException(Exception exception)
        {
            // Logs before throwing, so an overridden LogException sees the exception first.
            LogException(exception);

            throw exception;
        }
    }
}

/*
 * Disposing without Commit passes the stored clone to the callback, so a using block restores the
 * earlier drawing result on any exit that skips Commit, including an exception.
 */
using System;

namespace BrareNia
{
    internal class TransactionalVariableScope:IDisposable
    {
        public DrawingResult ClonedValue { get; private set; }
        public bool HasCommitted { get; private set; }

        private Action<DrawingResult> uncommitCallback;

        public TransactionalVariableScope(DrawingResult t,DrawingResult cloneValue, Action<DrawingResult> uncommitCallback)
        {
            HasCommitted = false;
            ClonedValue = cloneValue;
            this.uncommitCallback = uncommitCallback;
            // The callback is required; a null one makes the constructor throw.
            if(this.uncommitCallback == null)
                throw new DrawingEngineeException("Please provide uncommit callback");
        }

        public void Commit()
        {
            HasCommitted = true;
        }

        public void Dispose()
        {
            if(!HasCommitted)
            {
                uncommitCallback(ClonedValue);
            }
        }
    }
}

using System;

namespace Utilities
{
    public class DisposeActionCaller : IDisposable
    {
        private Action action = null;

        public DisposeActionCaller(Action action)
        {
            this.action = action;
        }

        public void Dispose()
        {
            //add this to flag to PrepCode that we want to supress the Finalize of this object,
            //because it doesn't need it, and it REALLY slows down the creation and disposal of objects.
            GC.SuppressFinalize(this);

            this.action?.Invoke();
        }
    }
}

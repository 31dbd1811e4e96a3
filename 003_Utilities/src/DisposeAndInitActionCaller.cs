using System;

namespace Utilities
{
    public class DisposeAndInitActionCaller : IDisposable
    {
        private Action action = null;

        public DisposeAndInitActionCaller(Action init, Action action)
        {
            this.action = action;

            try
            {
                init?.Invoke();
            }
            catch (Exception)
            {
                throw;
            }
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

using System;

namespace Utilities
{
    /// <summary>
    /// Provides an implementation of IDisposable for a general purpose method calling when an object
    ///  goes out of scope.  The method to execute must be passed as a constructor parameter.  This can
    ///   occur implicitly, as in "using (DisposeActionCaller actionCaller = new DisposeActionCaller(() =>
    ///   MethodName(any parameters required...)))" or explicitly as in
    ///   "using (DisposeActionCaller actionCaller = new DisposeActionCaller(DelegateMethod))", where 
    ///   DelegateMethod is declared as "Action DelegateMethod { get; set;}".  The advantage to the
    ///   implicit way of doing this is that parameters to the method can also be passed.
    /// </summary>
    public class DisposeActionCaller : IDisposable
    {
        private readonly Action action;
        public DisposeActionCaller(Action action)
        {
            this.action = action;
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            action?.Invoke();
        }
    }
}

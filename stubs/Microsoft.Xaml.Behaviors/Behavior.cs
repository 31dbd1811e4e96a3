// Stand-in for Microsoft.Xaml.Behaviors.Behavior<T> (package Microsoft.Xaml.Behaviors.Wpf, not served):
// Attach sets AssociatedObject and calls OnAttached; Detach calls OnDetaching and clears it.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }
    }
}

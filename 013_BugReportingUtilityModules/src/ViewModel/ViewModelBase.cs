using System.Windows.Threading;
using Utilities;

namespace BugReportingUtilityModules.ViewModel
{
    /// <summary>
    /// The view model base of the report views: 003's dispatcher view model base, given its dispatcher by the view model locator.
    /// </summary>
    public class ViewModelBase : ViewModelBaseDispatcher, IDispatcherSettable
    {
        public ViewModelBase()
        {
        }

        public void SetDispatcher(Dispatcher dispatcher)
        {
            // The dispatcher of the base is shared by all view models; its constructor stores it.
            _ = new ViewModelBaseDispatcher(dispatcher);
        }
    }
}

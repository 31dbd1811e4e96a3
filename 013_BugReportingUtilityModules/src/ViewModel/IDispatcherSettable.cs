/*
 * Lets a caller hand an object a WPF Dispatcher.
 */
using System.Windows;
using System.Windows.Threading;

namespace BugReportingUtilityModules.ViewModel
{
	public interface IDispatcherSettable
	{
		void SetDispatcher(Dispatcher dispatcher);
	}
}

/*
 * Holds the text, title, buttons and icon for a message box, fixed at construction. The shorter
 * constructors chain to the full one and default to an OK button and no image.
 */
using System.Windows;

namespace BugReportingUtilityModules.EventArgsObjects
{
	public class EventArgsMessageBoxParameters
	{
		public string Message { get; private set; }

		public string Title { get; private set; }

		public MessageBoxButton Button { get; private set; }

		public MessageBoxImage Image { get; private set; }

		public EventArgsMessageBoxParameters(string message, string title)
			: this(message, title, MessageBoxButton.OK)
		{
		}

		public EventArgsMessageBoxParameters(string message, string title, MessageBoxButton button)
			: this(message, title, button, MessageBoxImage.None)
		{
		}

		/// <summary>
		/// Values are stored as given; a null message or title is kept as null.
		/// </summary>
		public EventArgsMessageBoxParameters(string message, string title, MessageBoxButton button, MessageBoxImage image)
		{
			Message = message;
			Title = title;
			Button = button;
			Image = image;
		}
	}
}

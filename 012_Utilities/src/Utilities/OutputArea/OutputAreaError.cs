/*
 * Output area for errors that keeps 50 lines by default and uses its own colour map. Error text is
 * shown in yellow, exception text in hot pink, and web server text in turquoise. Every other
 * source falls back to the white Default entry.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Utilities.OutputArea
{
    public class OutputAreaError : OutputArea
    {

        public OutputAreaError(OutputAreaLogger logger, Interfaces.IOutputAreaSettings terminalSettings, int maxLines = 50) : base(logger, terminalSettings, maxLines, mapMessageSourceBrushes)
        {

        }

        /// <summary>
        /// The map is static, so one set of frozen brushes is shared by all instances. It is also
        /// available as a base constructor argument.
        /// </summary>
        private static IDictionary<DisplayMessage.MessageSource, System.Windows.Media.Brush> mapMessageSourceBrushes = new Dictionary<DisplayMessage.MessageSource, Brush>()
        {
            { DisplayMessage.MessageSource.Default,  new SolidColorBrush(Colors.White).FreezeIfPossible() },
            { DisplayMessage.MessageSource.ErrorTextProper,  new SolidColorBrush(Colors.Yellow).FreezeIfPossible() },
            { DisplayMessage.MessageSource.ExceptionText,  new SolidColorBrush(Colors.HotPink).FreezeIfPossible() },
            { DisplayMessage.MessageSource.WebServer,  new SolidColorBrush(Colors.Turquoise).FreezeIfPossible() },
        };
    }
}

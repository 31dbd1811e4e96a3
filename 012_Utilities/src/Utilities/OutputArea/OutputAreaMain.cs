/*
 * Main output area that keeps 100 lines by default and colours traffic by source. Incoming
 * commands, messages, status and signal monitor data, outgoing traffic, system text and
 * highlights, and web server text each get their own brush. Unmapped sources such as
 * ErrorTextProper fall back to the white Default entry.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Utilities.OutputArea
{
    public class OutputAreaMain : OutputArea
    {
        public OutputAreaMain(OutputAreaLogger logger, Interfaces.IOutputAreaSettings terminalSettings, int maxLines = 100) : base(logger, terminalSettings, maxLines, mapMessageSourceBrushes)
        {

        }

        /// <summary>
        /// Static, so all instances share one set of frozen brushes. SystemHighlight is red, and
        /// its faded form is pink.
        /// </summary>
        private static IDictionary<DisplayMessage.MessageSource, System.Windows.Media.Brush> mapMessageSourceBrushes =  new Dictionary<DisplayMessage.MessageSource, Brush>()
        {
            { DisplayMessage.MessageSource.Default,  new SolidColorBrush(Colors.White).FreezeIfPossible() },
            { DisplayMessage.MessageSource.IncomingCommands, new SolidColorBrush(Colors.LightGreen).FreezeIfPossible() },
            { DisplayMessage.MessageSource.IncomingMessages, new SolidColorBrush(Colors.YellowGreen).FreezeIfPossible() },
            { DisplayMessage.MessageSource.IncomingStatus, new SolidColorBrush(Colors.Lavender).FreezeIfPossible() },
            { DisplayMessage.MessageSource.Outgoing, new SolidColorBrush(Colors.HotPink).FreezeIfPossible() },
            { DisplayMessage.MessageSource.System, new SolidColorBrush(Colors.Yellow).FreezeIfPossible() },
            { DisplayMessage.MessageSource.SystemHighlightFaded, new SolidColorBrush(Colors.Pink).FreezeIfPossible() },
            { DisplayMessage.MessageSource.SystemHighlight, new SolidColorBrush(Colors.Red).FreezeIfPossible() },
            { DisplayMessage.MessageSource.WebServer,  new SolidColorBrush(Colors.Turquoise).FreezeIfPossible() },
            { DisplayMessage.MessageSource.IncomingSignalMonitor, new SolidColorBrush(Colors.Aquamarine).FreezeIfPossible() }

        };
    }
}

/*
 * Shows a stream of DisplayMessages in a WPF FlowDocument paragraph, capped at a maximum number of
 * lines. Write enqueues under a lock and restarts a one-shot timer, so messages are inserted only
 * once writes have paused for the configured interval. The timer handler drains the queue and
 * hands the batch to the dispatcher. There it trims old inlines, appends each message as a
 * coloured Span, and raises ScrollToEndRequest. The paragraph comes from the Document setter.
 * Until one is set, batches stay queued. isCursorAtZero carries over between batches whether the
 * last text ended with CRLF.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Utilities.OutputArea.Interfaces;

namespace Utilities.OutputArea
{
    public class OutputArea : ViewModelBaseDispatcher
    {
        public event EventHandler<EventArgs> ScrollToEndRequest;
        public FlowDocument Document
        {
            get
            {
                return document;
            }

            set
            {
                if (document != value)
                {
                    document = value;
                    if (document != null)
                    {
						// The "as" cast leaves paragraph null when the first block is not a
						// Paragraph, and insertion then waits.
						paragraph = document.Blocks.FirstBlock as Paragraph;
                    }
                    OnPropertyChanged("Document");
                }
            }
        }
        public bool IsClear
        {
            get
            {
                return isClear;
            }

            private set
            {
                if (isClear != value)
                {
                    isClear = value;
                    OnPropertyChanged("IsClear");
                }
            }
        }

        public Queue<DisplayMessage> MessageQueue => messageQueue;

        public OutputArea(OutputAreaLogger logger, IOutputAreaSettings terminalSettings, int maxLines, IDictionary<DisplayMessage.MessageSource, Brush> mapMessageSourceBrushes)
        {
            this.logger = logger;
            // The timer interval is the quiet period plus 0.5 ms; for example, 200 becomes 200.5.
            double extraTime = 0.5;

            timerInsertion = new System.Timers.Timer(extraTime + terminalSettings.QuiescentInsertionIntervalMilliseconds);
            timerInsertion.Elapsed += TimerInsertion_Elapsed;
            // With AutoReset off, each quiet period produces one Elapsed call rather than a
            // repeating one.
            timerInsertion.AutoReset = false;

            messageQueue = new Queue<DisplayMessage>();

            // Starts true so that the first message does not add a line break to an earlier run.
            isCursorAtZero = true;

            this.terminalSettings = terminalSettings;

            fontSize = terminalSettings.FontSize;

            isClear = true;

            this.maxLines = maxLines;

            this.mapMessageSourceBrushes = mapMessageSourceBrushes;

            // Sources missing from the map use the map's Default brush if it has one, or turquoise
            // if not.
            if (!mapMessageSourceBrushes.TryGetValue(DisplayMessage.MessageSource.Default, out defaultBrush))
            {
                defaultBrush =  new SolidColorBrush(Colors.Turquoise).FreezeIfPossible();
            }

        }

        /// <summary>
        /// Updates the size used for new spans and applies it to every existing Span. This runs on
        /// the caller's thread under the paragraph lock.
        /// </summary>
        public void AdjustFontSize()
        {
            fontSize = terminalSettings.FontSize;
            lock(paragraph)
                
                foreach (var inline in paragraph.Inlines)

                    if (inline is Span)

                        inline.FontSize = terminalSettings.FontSize;
                
            
        }

        /// <summary>
        /// Does nothing when no paragraph exists. Otherwise it clears on the dispatcher and resets
        /// isCursorAtZero so the next message needs no leading line break.
        /// </summary>
        public void Clear()
        {
            if (paragraph != null)
            {
                BeginInvoke(() =>
                {
                    lock (paragraph)
                    {
                        paragraph.Inlines.Clear();
                        isCursorAtZero = IsClear = true;
                    }

                }, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Stop followed by Start restarts the countdown, so a burst of writes each closer than the
        /// interval delays insertion until the burst ends. Logging happens at once, regardless of
        /// display timing.
        /// </summary>
        public void Write(DisplayMessage message)
        {
            lock(messageQueue)
            {
                messageQueue.Enqueue(message);
                timerInsertion.Stop();
                timerInsertion.Start();
            }

            if (logger != null && terminalSettings.WriteLogEntries)
            {
                logger.AddItemLog(message);
            }
        }

        private void TimerInsertion_Elapsed(object sender, ElapsedEventArgs e)
        {
            // With no paragraph, the queue is left untouched, so messages accumulate until a
            // Document is set.
            if (paragraph != null)
            {
                int qSize = 0;
                Queue<DisplayMessage> workingQueue = new Queue<DisplayMessage>();
                // Only the count seen under the lock is moved, so messages written during the move
                // wait for the next timer cycle.
                lock (messageQueue)
                {
                    int qc = messageQueue.Count;
                    qSize = qc;

                    for (; qc > 0; qc--)
                    {
                        workingQueue.Enqueue(messageQueue.Dequeue());
                    }
                }

                if (qSize <= 0)
                {
                    return;
                }

                BeginInvoke(() =>
                {
                    lock (paragraph)
                    {
                        // If the batch alone fills the area, the old content is cleared and only
                        // the newest messages are kept. With maxLines 100 and 130 queued, the 30
                        // oldest are dropped.
                        if (qSize >= maxLines)
                        {
                            paragraph.Inlines.Clear();

                            int removeFromWorkingQueueCount = qSize - maxLines;

                            for (int i = 0; i < removeFromWorkingQueueCount; i++)
                            {
                                workingQueue.Dequeue();
                            }
                        }
                        else
                        {
                            // Otherwise old inlines are removed to make room. With maxLines 100
                            // and 10 queued, removal continues while 90 or more remain, leaving
                            // 89, and the batch brings the total to 99.
                            int maxLinesForRemaining = maxLines;
                            maxLinesForRemaining -= qSize;

                            while (paragraph.Inlines.Count >= maxLinesForRemaining)
                            {
                                paragraph.Inlines.Remove(paragraph.Inlines.FirstInline);
                            }
                        }

                        foreach (var message in workingQueue)
                        {
                            Brush brush = null;

                            if (!mapMessageSourceBrushes.TryGetValue(message.MessageType, out brush))
                            {
                                brush = defaultBrush;
                            }

                            // When the previous message did not end in CRLF, one is added to the
                            // last Run so this message starts on its own line.
                            if (!isCursorAtZero)
                            {
                                Run r = (paragraph?.Inlines?.LastInline as Span)?.Inlines?.LastInline as Run;

                                if (r != null)
                                {
                                    r.Text += "\r\n";
                                }
                            }

                            Span sp = new Span(new Run(message.Text)) { Foreground = brush, FontSize = fontSize };
                            paragraph.Inlines.Add(sp);

                            IsClear = false;

                            int msgLen = message.Text.Length;
                            // For example, "ok\r\n" has length 4, and its characters at 2 and 3
                            // are '\r' and '\n', so the cursor counts as at column zero.
                            isCursorAtZero = msgLen > 1 && message.Text[msgLen - 2] == '\r' && message.Text[msgLen - 1] == '\n';
                        }

                        // Raised once per batch, on the dispatcher thread, after all spans are
                        // added.
                        ScrollToEndRequest?.Invoke(this, new EventArgs());
                    }

                }, DispatcherPriority.Normal);
                
            }
        }

        private Timer timerInsertion;
        private Queue<DisplayMessage> messageQueue;
        /// <summary>
        /// Records whether the last inserted text ended with "\r\n"; it is read and written only
        /// inside the dispatcher callbacks.
        /// </summary>
        private bool isCursorAtZero;
        private Brush defaultBrush;
        private FlowDocument document;
        private double fontSize;
        private bool isClear;
        private IDictionary<DisplayMessage.MessageSource, Brush> mapMessageSourceBrushes;
        private int maxLines;
        private Paragraph paragraph;
        private IOutputAreaSettings terminalSettings;
        private OutputAreaLogger logger;
    }
}

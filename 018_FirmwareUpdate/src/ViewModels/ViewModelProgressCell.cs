/*
 * Holds the state shown by one progress cell: a colored band between StartingPercentage and
 * EndingPercentage, marquee and in-progress flags, a done or cancelled outcome, and an optional
 * failure text. SetEnabled starts or stops work, TimerTickOnUIThread advances the marquee band,
 * and SetFailed puts the cell into a finished failure state. Every property setter raises
 * PropertyChanged only when the value changes.
 */
using System;
using System.Drawing;
using FirmwareUpdateUtilities.ViewModels;

namespace FirmwareUpdate.ViewModels
{
    public class ViewModelProgressCell : ViewModelBase
    {
        private static readonly Color defaultColor = Color.FromArgb(0, 255, 0);
        /// <summary>
        /// This is the same string IsInProgress raises, kept as a constant so handlers can compare
        /// against it without a literal.
        /// </summary>
        public const string IsInProgressFieldName = "IsInProgress";

        #region Fields
        private Color color; // default is green and this is what is displayed on the progress bar

        private bool isDrawText;
        private int startingPercentage;
        private int endingPercentage;
        private bool isMarqueeMode; 
        private bool isInProgress; 
        private bool isEnabled;
        private string failedText;
        private bool isDone;
        private bool isCancelled;

        #endregion
        #region Constructors
        /// <summary>
        /// A new cell starts in marquee mode with an empty band, and it is not enabled, not in
        /// progress and not done.
        /// </summary>
        public ViewModelProgressCell()
        {
            color = defaultColor;
            isMarqueeMode = true;
            startingPercentage  = 0;
            endingPercentage = 0;
        }
        #endregion
        #region Methods


        #endregion


        #region BoundFields
        public int StartingPercentage 
        {
            get
            {
                return startingPercentage;

            }
            set
            {
                if (startingPercentage != value)
                {
                    startingPercentage = value;
                    OnPropertyChanged("StartingPercentage");
                }
            }
        }

        public int EndingPercentage
        {
            get
            {
                return endingPercentage;

            }
            set
            {
                if (endingPercentage != value)
                {
                    endingPercentage = value;
                    OnPropertyChanged("EndingPercentage");
                }
            }
        }

        public bool IsMarqueeMode 
        {
            get 
            {
                return isMarqueeMode;

            }
            set
            {
                if (isMarqueeMode != value)
                {
                    isMarqueeMode = value;
                    OnPropertyChanged("IsMarqueeMode");
                }
            }
        }

        public bool IsInProgress
        {
            get
            {
                return isInProgress;

            }
            set
            {
                if (isInProgress != value)
                {
                    isInProgress = value;
                    OnPropertyChanged(IsInProgressFieldName);
                }
            }
        }

        public bool IsDrawText
        {
            get
            {
                return isDrawText;
            }
            set
            {
                if (isDrawText != value)
                {
                    isDrawText = value;
                    OnPropertyChanged("IsDrawText");
                }
            }
        }
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                if (color != value)
                {
                    color = value;
                    OnPropertyChanged("Color");
                }
            }

        }
        /// <summary>
        /// Moves a band up to 20 points wide forward by 7 each tick, wrapping past 100 back to 10
        /// and clamping the start at 0. Trace: end 35 becomes 42 with start 22; end 98 becomes 105,
        /// wraps to 10, and start -10 clamps to 0; from 0 the first tick gives end 7 and start 0.
        /// </summary>
        public void TimerTickOnUIThread()
        {
            EndingPercentage += 7;
            if (EndingPercentage > 100)
            {
                EndingPercentage = 10;
            }
            StartingPercentage = EndingPercentage - 20;
            if (startingPercentage<0) 
            {
                StartingPercentage = 0;
            }
        }
        public bool IsEnabled
        {
            get
            {
                return isEnabled;

            }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }
        /// <summary>
        /// The steps leave the cell done, with an empty band, the failure text set and the cell
        /// enabled, and only then drop IsInProgress and marquee mode. Listeners reacting to those
        /// last two changes therefore already see the final outcome.
        /// </summary>
        public void SetFailed(string failedText, bool isCancelled)
        {
            IsDone = true;
            IsCancelled = isCancelled;
            StartingPercentage = 0; // reset
            EndingPercentage = 0;   // reset
            FailedText = failedText;
            IsEnabled = true;
            IsInProgress = false;   // to make colors come out
            IsMarqueeMode = false; // probably was, but want to make sure to come out
           
                        
        }
        /// <summary>
        /// Enabling gives an in-progress marquee cell with cancellation cleared and one tick
        /// queued. Disabling with setToFullWidthIfFalse gives a done cell with a full band from 0
        /// to 100. Disabling without it gives an empty band that is not done.
        /// </summary>
        public void SetEnabled(bool isEnabled, bool setToFullWidthIfFalse)
        {
            // Both percentage fields are written directly, so this method raises no
            // PropertyChanged for them. When enabling, the queued tick sets them through the
            // properties, which raises it.
            startingPercentage = 0;  
            IsEnabled = isEnabled;
            IsInProgress = isEnabled;
            // The & here works on bools and evaluates both sides. With isEnabled false and
            // setToFullWidthIfFalse true the result is 100; every other combination gives 0.
            endingPercentage = !isEnabled & setToFullWidthIfFalse ? 100 : 0; 
            IsDone = !isEnabled & setToFullWidthIfFalse;
            IsMarqueeMode = isEnabled;
            FailedText = string.Empty;
            if (isEnabled)
            {
                IsCancelled = false;
                // The first band step goes through the base BeginInvoke instead of being called
                // inline.
                BeginInvoke(new Action(() => TimerTickOnUIThread()));
            }
        }
        public string FailedText
        {
            get
            {
                return failedText;

            }
            set
            {
                if (failedText != value)
                {
                    failedText = value;
                    OnPropertyChanged("FailedText");
                }
            }
        }
        public bool IsDone
        {
            get
            {
                return isDone;
            }
            set
            {
                if (isDone != value)
                {
                    isDone = value;
                    OnPropertyChanged("IsDone");
                }
            }
        }

        public bool IsCancelled
        {
            get
            {
                return isCancelled;
            }
            set
            {
                if (isCancelled != value)
                {
                    isCancelled = value;
                    OnPropertyChanged("IsCancelled");
                }
            }
        }





        #endregion
       }
}

using System.ComponentModel;
namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// Class containing minimum and maximum X and Y limit of the measured values.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(ResultsLimitsConverter))]
    public partial class ResultsLimits
    {
        private bool xLimitEnabled;
        private bool yLimitEnabled;
        private bool angleLimitEnabled;


        public ResultsLimits()
        {
            xLimitEnabled = true;
            yLimitEnabled = true;
        }

        #region publicproperties
        /// <summary>
        /// Gets or sets the x min limit. This value is useful for checking the deviation of the measured pattern positions
        /// from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.
        /// </summary>
        [DescriptionAttribute("Gets or sets the X min limit. This value is useful for checking the deviation of the measured pattern positions" +
        "from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.\n" +
        "Any X measured coordinates left of this limit will return the error state.")]
        public double XMinLimit { get; set; }

        /// <summary>
        /// Gets or sets the x maximum limit. This value is useful for checking the deviation of the measured pattern positions
        /// from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.
        /// </summary>
        [DescriptionAttribute("Gets or sets the X max limit. This value is useful for checking the deviation of the measured pattern positions" +
        "from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.\n" +
        "Any X measured coordinates right of this limit will return the error state.")]
        public double XMaxLimit { get; set; }

        /// <summary>
        /// Gets or sets the x limits enable flag. This value is useful for checking the deviation of the measured pattern positions
        /// from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.
        /// </summary>
        [DescriptionAttribute("Gets or sets the X limits enable flag. This flag sets the limits of X measured coordinate values on or off.\n\n" +
            "Set this flag true to enable check of X axis limits. Setting this flag false ensures that the task will not return error state " +
            "for any X measured coordinate values.\n" +
            "")]
        public bool XLimitEnabled
        {
            get
            {
                return xLimitEnabled;
            }
            set
            {
                xLimitEnabled = value;
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Gets or sets the y min limit. This value is useful for checking the deviation of the measured pattern positions
        /// from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.
        /// </summary>
        [DescriptionAttribute("Gets or sets the Y min limit. This value is useful for checking the deviation of the measured pattern positions" +
        "from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.\n" +
        "Any Y measured coordinates below this limit will return the error state.")]
        public double YMinLimit { get; set; }

        /// <summary>
        /// Gets or sets the y max limit. This value is useful for checking the deviation of the measured pattern positions
        /// from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.
        /// </summary>
        [DescriptionAttribute("Gets or sets the Y max limit. This value is useful for checking the deviation of the measured pattern positions" +
        "from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.\n" +
        "Any Y measured coordinates above the limit will return the error state.")]
        public double YMaxLimit { get; set; }

        /// <summary>
        /// Gets or sets the y limits enable flag. This value is useful for checking the deviation of the measured pattern positions
        /// from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.
        /// </summary>
        [DescriptionAttribute("Gets or sets the Y limits enable flag. This flag sets the limits of Y measured coordinate values on or off.\n\n" +
            "Set this flag true to enable check of Y axis limits. Setting this flag false ensures that the task will not return error state " +
            "for any Y measured coordinate values.\n" +
            "")]
        public bool YLimitEnabled
        {
            get
            {
                return yLimitEnabled;
            }
            set
            {
                yLimitEnabled = value;
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Gets or sets the angle min limit. This value is useful for checking the deviation of the measured pattern positions
        /// from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.
        /// </summary>
        [DescriptionAttribute("Gets or sets the Z axis angle min limit. Any angle values below this limit will return error state.\n\nThis value is useful for checking the deviation of the measured pattern positions " +
            "from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.\n" +
            "Z axis follows the right-hand rule.")]
        public double AngleMinLimit { get; set; }

        /// <summary>
        /// Gets or sets the angle max limit. This value is useful for checking the deviation of the measured pattern positions
        /// from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.
        /// </summary>
        [DescriptionAttribute("Gets or sets the Z axis angle max limit. Any angle values above this limit will return error state.\n\nThis value is useful for checking the deviation of the measured pattern positions " +
            "from the defined area during the motion, i.e.while the pattern is swiped or linearly deviated relevant to the machine head.\n" +
            "Z axis follows the right-hand rule.")]
        public double AngleMaxLimit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the angle limit is enabled.
        /// </summary>
        [DescriptionAttribute("Gets or sets the angle limits enable flag. This flag sets the limits of Z axis angle measured values on or off.\n\n" +
            "Set this flag true to enable check of Z axis angle limits. Setting this flag false ensures that the task will not return error state " +
            "for any Z axis angle values.\n" +
            "Z axis follows the right-hand rule.")]
        public bool AngleLimitEnabled
        {
            get
            {
                return angleLimitEnabled;
            }
            set
            {
                angleLimitEnabled = value;
                OnPropertyChanged(null);
            }
        }
        #endregion
    }
}

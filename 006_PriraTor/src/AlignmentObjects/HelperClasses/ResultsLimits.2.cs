using PriraTor.AlignmentObjects.DataConverters;
using System;
using System.ComponentModel;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    [Serializable]
    [TypeConverter(typeof(ResultsLimitsConverter))]
    public class ResultsLimits : INotifyPropertyChanged
    {
        #region Members
        private bool _xLimitEnabled;
        private bool _yLimitEnabled;
        private bool _angleLimitEnabled;
        private double _xLimit;
        private double _yLimit;
        private double _angleRz;

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        [DisplayNameLocalizedML(typeof(Properties.Resources), "XLimit")]
        public double XLimit
        {
            get
            {
                return _xLimit;
            }
            set
            {
                //Values should be zero or higher
                value = Math.Abs(value);

                if (_xLimit != value)
                {
                    _xLimit = value;
                    OnPropertyChanged(null);
                }
            }
        }

        [DisplayNameLocalizedML(typeof(Properties.Resources), "YLimit")]
        public double YLimit
        {
            get
            {
                return _yLimit;
            }
            set
            {
                //Values should be zero or higher
                value = Math.Abs(value);

                if (_yLimit != value)
                {
                    _yLimit = value;
                    OnPropertyChanged(null);
                }
            }
        }

        [DisplayNameLocalizedML(typeof(Properties.Resources), "AngleRz")]
        public double AngleRz
        {
            get
            {
                return _angleRz;
            }
            set
            {
                //Values should be zero or higher
                value = Math.Abs(value);
                
                if (_angleRz != value)
                {
					_angleRz = value;
					OnPropertyChanged(null);
				}                
            }
        }

        [DisplayNameLocalizedML(typeof(Properties.Resources), "XLimitEnabled")]
        public bool XLimitEnabled
        {
            get
            {
                return _xLimitEnabled;
            }
            set
            {
                if (_xLimitEnabled != value)
                {
                    _xLimitEnabled = value;
                    OnPropertyChanged(null);
                }
            }
        }

        [DisplayNameLocalizedML(typeof(Properties.Resources), "YLimitEnabled")]
        public bool YLimitEnabled
        {
            get
            {
                return _yLimitEnabled;
            }
            set
            {
                if (_yLimitEnabled != value)
                {
                    _yLimitEnabled = value;
                    OnPropertyChanged(null);
                }
            }
        }

        [DisplayNameLocalizedML(typeof(Properties.Resources), "AngleLimitEnabled")]
        public bool AngleLimitEnabled
        {
            get
            {
                return _angleLimitEnabled;
            }
            set
            {
                if (_angleLimitEnabled != value)
                {
                    _angleLimitEnabled = value;
                    OnPropertyChanged(null);
                }
            }
        }
        #endregion


        public override string ToString()
        {
            return string.Format("X:{0}, Y:{1}, Z:{2}", XLimit, YLimit, AngleRz);
        }
       
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        public ResultsLimits Clone()
        {
            return (ResultsLimits)this.MemberwiseClone();
        }
    }
}

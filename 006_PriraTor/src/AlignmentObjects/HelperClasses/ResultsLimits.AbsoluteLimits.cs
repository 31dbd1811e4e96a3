/*
 * Holds three limits, X, Y and the Rz angle, as values of zero or more: each setter stores the
 * absolute value of its input and notifies listeners through PropertyChanged only when the stored
 * value really changes.
 */
using PriraTor.AlignmentObjects.DataConverters;
using System;
using System.ComponentModel;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    [Serializable]
    public partial class ResultsLimits : INotifyPropertyChanged
    {
        #region Members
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

                // The comparison runs after Math.Abs, so setting -2.5 while the limit is already
                // 2.5 leaves it unchanged and raises no event.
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



        #endregion


        public override string ToString()
        {
            // AngleRz is printed under the label Z, for example X:1, Y:2, Z:0.5.
            return string.Format("X:{0}, Y:{1}, Z:{2}", XLimit, YLimit, AngleRz);
        }
       
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The propertyName argument is ignored and null is always sent, which PropertyChanged
            // listeners read as all properties having changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        public ResultsLimits Clone()
        {
            // MemberwiseClone makes a shallow copy, including the PropertyChanged backing field,
            // so handlers already attached also receive the clone's notifications.
            return (ResultsLimits)this.MemberwiseClone();
        }
    }
}

/*
 * Wraps one value of type T and raises a change notification only when Equals reports a new value.
 */
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    public class BindableScalar<T> : ViewModelBaseDispatcher
    {
        private T scalar;
        public T Scalar { get => scalar; set { if (!object.Equals(scalar, value)) { scalar = value; OnPropertyChanged(); } } }
    }
}

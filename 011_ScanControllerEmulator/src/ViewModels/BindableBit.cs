/*
 * A bindable boolean tied to a bit position, which defaults to 0; BitNumber notifies only on an
 * actual change.
 */
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    public class BindableBit : BindableScalar<bool>
    {
        private int bitNumber;

        public BindableBit() : this(0) { }
        public BindableBit(int bitNumber) => this.bitNumber = bitNumber;

        public int BitNumber { get => bitNumber; set { if (bitNumber != value) { bitNumber = value; OnPropertyChanged(); } } }
    }
}

/*
 * Exposes two views of the register. Bit 0 is a strobe flag with an Enable/Disable label. Bits
 * 16–24 hold a nine-bit group id. Both views work by writing the bindable bits, and the base class
 * handler then updates the register value.
 */
using System.ComponentModel;

namespace ScanControllerEmulator.ViewModels
{
	public class ViewModelBindableRegisterGroupSelectionAndStrobe : ViewModelBindableRegister
	{
		private string title;

		private const int STROBE_BIT = 0;
		private const int GROUPID_LOW_BIT = 16;

		private string labelGroupIdText;
		private int groupId;

		private string strobeText;
		private bool strobeBit;

		public ViewModelBindableRegisterGroupSelectionAndStrobe(string title, string description, int sizeInBits, uint initialRegisterValue = 0x00)
		: base(description, sizeInBits, initialRegisterValue)
		{
			this.title = title;
			this.strobeText = "Strobe";
			this.labelGroupIdText = "Group Id:";
			// This handler is subscribed after the base class handler, so the register is already
			// updated when it copies bit 0 into StrobeBit.
			this.BindableBits[STROBE_BIT].PropertyChanged += ViewModelBindableRegisterGroupSelectionAndStrobe_PropertyChanged;
			SetStrobeBit();
			// Called explicitly because StrobeBit's setter does nothing when bit 0 starts clear.
			// Without this call the label would stay "Strobe" instead of "Enable".
			SetStrobeText();
		}

		private void SetGroupId()
		{
			int groupIdBit = 1;
			const int BITCOUNT = 9;
			// Example: group id 5 (binary 101) sets bits 16 and 18 and clears 17 and 19–24, so
			// those bits read 0x50000. Id bits above the ninth are ignored. The register needs at
			// least 25 bits.
			for (int n = 0; n < BITCOUNT; ++n)
			{
				BindableBits[GROUPID_LOW_BIT + n].Scalar = (groupId & groupIdBit) != 0;
				groupIdBit <<= 1;
			}
		}

		private void SetStrobeText()
		{
			StrobeText = (strobeBit == false) ? "Enable" : "Disable";
		}

		private void SetStrobeBit()
		{
			StrobeBit = BindableBits[STROBE_BIT].Scalar;
		}

		private void SetBindableBit(bool bitValue)
		{
			BindableBits[STROBE_BIT].Scalar = strobeBit;
		}

		private void ViewModelBindableRegisterGroupSelectionAndStrobe_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			SetStrobeBit();
		}

		public string Title
		{
			get { return title; }
			private set
			{
			
				if (title != value)
				{
					title = value;
					OnPropertyChanged("Title");
				}
			}
		}
		public int GroupId
		{
			get { return groupId; }
			set
			{
			
				if (groupId != value)
				{
					groupId = value;
					SetGroupId();
					OnPropertyChanged("GroupId");
				}
			}
		}
		public string StrobeText
		{
			get { return strobeText; }
			set
			{
			
				if (strobeText != value)
				{
					strobeText = value;
					OnPropertyChanged("StrobeText");
				}
			}
		}
		public bool StrobeBit
		{
			get { return strobeBit; }
			set
			{
			
				if (strobeBit != value)
				{
					// The label changes first, then bit 0 is written. That write's change event
					// calls back into this setter with an equal value, so it stops there.
					strobeBit = value;
					SetStrobeText();
					SetBindableBit(strobeBit);
					OnPropertyChanged("StrobeBit");
				}
			}
		}
		public string LabelGroupIdText
		{
			get { return labelGroupIdText; }
			set
			{
			
				if (labelGroupIdText != value)
				{
					labelGroupIdText = value;
					OnPropertyChanged("LabelGroupIdText");
				}
			}
		}
	}
}

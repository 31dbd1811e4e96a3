/*
 * Keeps a uint register and an array of per-bit bindable objects in step, in both directions.
 * Changing one bit object rewrites that bit of the register. Setting Register rewrites every bit
 * object. While the register pushes its value down to the bits, a jamming flag mutes the bit
 * handler so the updates do not feed back.
 */
using System.ComponentModel;
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
	public class ViewModelBindableRegister : ViewModelBaseDispatcher
	{
		private bool jammingBits = false;

		private string description;
		private int sizeInBits;
		private uint register;

		private BindableBit[] bindableBits;

		public ViewModelBindableRegister(string description, int sizeInBits, uint initialRegisterValue = 0x00)
		{
			this.description = description;
			this.sizeInBits = sizeInBits;
			register = initialRegisterValue;
			bindableBits = new BindableBit[sizeInBits].Init();
			for(int n = 0; n < sizeInBits; ++n)
			{
				bindableBits[n].BitNumber = n;
				bindableBits[n].PropertyChanged += ViewModelBindableRegister32_PropertyChanged;
			}
			JamBits(initialRegisterValue);
		}

		private void ViewModelBindableRegister32_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!jammingBits)
			{
				BindableBit bit = sender as BindableBit;
				if (sender != null)
				{
					uint bitMask = (uint)1 << bit.BitNumber;
					// Example: with register 0x5, setting bit 1 to true uses mask 0x2 and gives
					// 0x7. Setting bit 0 to false then gives 0x6.
					register = (bit.Scalar == true) ? register | (bitMask) : register & ~(bitMask);
					OnPropertyChanged("Register");
				}
			}
		}
		private void JamBits(uint registerValue)
		{
			// The lambdas raise and lower jammingBits around the loop, so the handler skips the
			// register update on every Scalar write below.
			using (new DisposeAndInitActionCaller(() => { jammingBits = true; }, () => { jammingBits = false; }))
			{
				for (int bitNumber = 0; bitNumber < sizeInBits; ++bitNumber)
				{
					bool bit = (registerValue & ((uint)1 << bitNumber)) != 0;
					bindableBits[bitNumber].Scalar = bit;
				}
			}
		}

		public uint Register
		{
			get { return register; }
			set
			{
			
				// The field is updated before JamBits runs, so the bit objects follow the new
				// value without the handler touching the register again.
				if (register != value)
				{
					register = value;
					JamBits(value);
					OnPropertyChanged("Register");
				}
			}
		}

		public BindableBit[] BindableBits
		{
			get { return bindableBits; }
			set
			{
			
				if (bindableBits != value)
				{
					bindableBits = value;
					OnPropertyChanged("BindableBits");
				}
			}
		}
		public string Description
		{
			get { return description; }
			private set
			{
			
				if (description != value)
				{
					description = value;
					OnPropertyChanged("Description");
				}
			}
		}
		public int SizeInBits
		{
			get { return sizeInBits; }
			private set
			{
			
				if (sizeInBits != value)
				{
					sizeInBits = value;
					OnPropertyChanged("SizeInBits");
				}
			}
		}
	}
}

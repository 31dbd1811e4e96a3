/*
 * Event data carrying a count of Bonjour reads, set once at construction and read-only afterwards.
 */
using System;

namespace ScanControllerEmulator.ViewModels
{
	public class BonjourReadCompleteEventArgs : EventArgs
	{
		public BonjourReadCompleteEventArgs(long numberOfBonjourReads)
		{
			NumberOfBonjourReads = numberOfBonjourReads;
		}

		public long NumberOfBonjourReads { get; private set; }
	}
}

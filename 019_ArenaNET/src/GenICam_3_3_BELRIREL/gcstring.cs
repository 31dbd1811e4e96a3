/*
 * Opaque 80-byte value laid out for native code, whose copy and release go through NativeMethods
 * on pointers to it; the struct exposes none of its contents.
 */
using System;
using System.Runtime.InteropServices;

namespace GenICam_3_3_BELRIREL
{
	[StructLayout(LayoutKind.Sequential, Size = 80)]
	internal struct gcstring
	{
		private long _data;

		public static unsafe void CopyAssign(gcstring* target, gcstring* source)
		{
			NativeMethods.ConcatGcStrings(target, source);
		}

		public static unsafe void Release(gcstring* target)
		{
			NativeMethods.FreeGcString(target);
		}

		[StructLayout(LayoutKind.Sequential, Size = 8)]
		[CLSCompliant(false)]
		public struct gcwchar
		{
			private long _data;
		}
	}
}

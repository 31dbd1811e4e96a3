/*
 * Wraps native GenApi node pointers in managed classes: NodeRefClass, then ValueNode, then Boolean
 * and Register, each passing the native IBase pointer up to Base. Disposal runs from the most
 * derived class to the base. Each level does its own cleanup first and then calls base.Dispose
 * with the same flag. Boolean moves its value to and from native code as an int through
 * NativeMethods.
 */
using System;
using GenApi_3_3_BELRIREL;
using GenICam_3_3_BELRIREL;
using EBayerAlgorithmCPP = Arena._EBayerAlgorithm;

namespace ArenaNET
{
	internal partial class NodeRefClass : Base, INode, ISelector
	{
		ELinkType m_linkType = ELinkType.ctReadingChildren;

		public unsafe NodeRefClass(GenApi_3_3_BELRIREL.IBase *pBase)
			: base(pBase)
		{
		}

		private void DisposeManagedResources()
		{
		}

		private void DisposeUnmanagedResources()
		{
		}

		/// <summary>
		/// The disposing flag picks the managed path or the unmanaged path, and the same flag is
		/// passed to base.Dispose. This keeps every level of the chain on one path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Managed Destructors
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					// Putting this in finally means Base still releases its state even if this
					// level's cleanup throws.
					base.Dispose(true);
				}
			}

			// Unmanaged Destructors
			else
			{
				try
				{
					DisposeUnmanagedResources();
				}
				finally
				{
					// The unmanaged path also reaches Base in finally, so an exception here cannot
					// skip releasing the native side.
					base.Dispose(false);
				}
			}
		}
	}

	internal partial class ValueNode : NodeRefClass, IValue
	{
		protected bool m_verifySet;
		protected bool m_verifyGet;
		protected bool m_ignoreCache;

		public unsafe ValueNode(GenApi_3_3_BELRIREL.IBase *pBase)
			: base(pBase)
		{
		}

		private void DisposeManagedResources()
		{
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Managed Destructors
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}

			// Unmanaged Destructors
			else
			{
				try
				{
					DisposeUnmanagedResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}

	internal partial class Boolean : ValueNode, IBoolean
	{
		public unsafe Boolean(GenApi_3_3_BELRIREL.IBase *pBase)
			: base(pBase)
		{
		}

		public unsafe bool Value
		{
			get
			{
				int value;
				// The native getter writes into the local int through its address, and its return
				// code goes to Check.
				NativeMethods.Check(NativeMethods.GetBooleanValue(m_pBase, &value));
				// Any non-zero value counts as true, so 2 reads as true and only 0 reads as false.
				return value != 0;
			}
			set
			{
				// The value is sent to native code as 1 for true and 0 for false.
				NativeMethods.Check(NativeMethods.SetBooleanValue(m_pBase, value ? 1 : 0));
			}
		}

		private void DisposeManagedResources()
		{
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Managed Destructors
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}

			// Unmanaged Destructors
			else
			{
				try
				{
					DisposeUnmanagedResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}

	internal partial class Register : ValueNode, IRegister
	{
		public unsafe Register(GenApi_3_3_BELRIREL.IBase *pBase)
			: base(pBase)
		{
		}

		private void DisposeManagedResources()
		{
		}

		private void DisposeUnmanagedResources()
		{
		}

		/// <summary>
		/// Register follows the same derived-first, base-in-finally order as the classes above.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Managed Destructors
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}

			// Unmanaged Destructors
			else
			{
				try
				{
					DisposeUnmanagedResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
} /* namespace ArenaNET */

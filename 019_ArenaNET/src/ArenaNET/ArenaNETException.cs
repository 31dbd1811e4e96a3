/*
 * Defines a small exception hierarchy: GenericException extends Exception and adds IDisposable,
 * and eight subclasses each carry only a message. Every subclass follows one dispose shape. Its
 * Dispose(bool) runs its own cleanup in a try block and then calls the base Dispose with the same
 * flag in finally. None of the types holds resources, so every cleanup method is empty. Only
 * GenericException declares a finalizer, and its virtual Dispose(false) call reaches the most
 * derived override.
 */
using System;
using GenApi_3_3_BELRIREL;
using GenICam_3_3_BELRIREL;

namespace ArenaNET
{
	/// <summary>
	/// Root of every exception type here, so one catch of GenericException covers all eight
	/// subclasses.
	/// </summary>
	public class GenericException : Exception, IDisposable
	{
		public GenericException(string message)
			: base(message)
		{

		}

		/// <summary>
		/// Runs only if Dispose was never called; the virtual call lands in the most derived
		/// override with disposing false.
		/// </summary>
		~GenericException()
		{
			Dispose(false);
		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		/// <summary>
		/// Base step of the chain: both branches end in the same empty DisposeUnmanagedResources,
		/// so the flag picks a path but not the work done.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManagedResources();
			}
			else
			{
				DisposeUnmanagedResources();
			}
		}

		/// <summary>
		/// SuppressFinalize after the disposing pass keeps the finalizer from running the chain a
		/// second time.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Adds no state and no finalizer, and relies on GenericException's finalizer to reach its
	/// Dispose(false) override.
	/// </summary>
	public class BadAllocException : GenericException
	{
		public BadAllocException(string message)
			: base(message)
		{

		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		/// <summary>
		/// Own cleanup runs in try and the base Dispose in finally, so GenericException's step
		/// still runs if the derived step throws; each subclass below repeats this shape.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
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

	public class InvalidArgumentException : GenericException
	{
		public InvalidArgumentException(string message)
			: base(message)
		{

		}

		/// <summary>
		/// These private methods are per-class, not overrides, so each subclass's Dispose(bool)
		/// calls its own copy.
		/// </summary>
		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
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

	public class OutOfRangeException : GenericException
	{
		public OutOfRangeException(string message)
			: base(message)
		{

		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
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

	public class PropertyException : GenericException
	{
		public PropertyException(string message)
			: base(message)
		{

		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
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

	public class RuntimeException : GenericException
	{
		public RuntimeException(string message)
			: base(message)
		{

		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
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

	public class LogicalErrorException : GenericException
	{
		public LogicalErrorException(string message)
			: base(message)
		{

		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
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

	public class AccessException : GenericException
	{
		public AccessException(string message)
			: base(message)
		{

		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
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

	/// <summary>
	/// Within namespace ArenaNET an unqualified TimeoutException resolves to this class rather than
	/// System.TimeoutException, so code elsewhere must qualify the one it means.
	/// </summary>
	public class TimeoutException : GenericException
	{
		public TimeoutException(string message)
			: base(message)
		{

		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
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

	public class DynamicCastException : GenericException
	{
		public DynamicCastException(string message)
			: base(message)
		{

		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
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

/*
 * Wraps a native system handle. Opening one yields a System instance, and device listing, device
 * creation and removal, device rescans and IP forcing each pass m_pSystem to the matching native
 * call. The native result codes of those calls go through NativeMethods.Check. The handle is
 * closed only on the disposing path, which nulls the pointer so that later disposal does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using GenApi_3_3_BELRIREL;

namespace ArenaNET
{
	internal partial class System : ISystem, IDisposable
	{
		private unsafe global::Arena.ISystem* m_pSystem;

		public unsafe System(global::Arena.ISystem* pSystem)
		{
			m_pSystem = pSystem;
		}

		~System()
		{
			Dispose(false);
		}

		public static unsafe ISystem OpenSystem()
		{
			return new System(NativeMethods.OpenSystem());
		}

		/// <summary>
		/// The argument must be this System class, since any other ISystem implementation makes the
		/// cast throw InvalidCastException.
		/// </summary>
		public static void CloseSystem(ISystem system)
		{
			((System)system).Dispose();
		}

		public unsafe List<IDeviceInfo> Devices
		{
			// Builds a fresh list on every read, with one new DeviceInfo per native index from 0
			// to count minus 1; a count of zero or less gives an empty list.
			get
			{
				List<IDeviceInfo> devices = new List<IDeviceInfo>();
				int count = NativeMethods.GetDeviceCount(m_pSystem);
				for (int i = 0; i < count; i++)
				{
					devices.Add(new DeviceInfo(NativeMethods.GetDeviceInfo(m_pSystem, i)));
				}
				return devices;
			}
		}

		public unsafe void UpdateDevices(UInt64 timeout)
		{
			NativeMethods.Check(NativeMethods.UpdateDevices(m_pSystem, timeout));
		}

		public unsafe IDevice CreateDevice(IDeviceInfo deviceInfo)
		{
			global::Arena.IDevice* pDevice;
			// The DeviceInfo cast requires the info to come from this wrapper, and pDevice is
			// filled by the native call before it is wrapped.
			NativeMethods.Check(NativeMethods.CreateDevice(m_pSystem, ((DeviceInfo)deviceInfo).GetCore(), &pDevice));
			return new Device(pDevice);
		}

		public unsafe void DestroyDevice(IDevice device)
		{
			NativeMethods.Check(NativeMethods.DestroyDevice(m_pSystem, ((Device)device).GetCore()));
		}

		public unsafe void ForceIp(UInt64 macAddress, UInt64 ipAddress, UInt64 subnetMask, UInt64 defaultGateway)
		{
			NativeMethods.Check(NativeMethods.ForceIp(m_pSystem, macAddress, ipAddress, subnetMask, defaultGateway));
		}

		private unsafe void DisposeManagedResources()
		{
			if (m_pSystem != null)
			{
				NativeMethods.CloseSystem(m_pSystem);
				m_pSystem = null;
			}
		}

		private void DisposeUnmanagedResources()
		{
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManagedResources();
			}
			else
			{
				// This finalizer path does no native work, so the handle is closed only through
				// Dispose or CloseSystem.
				DisposeUnmanagedResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
} /* namespace ArenaNET */

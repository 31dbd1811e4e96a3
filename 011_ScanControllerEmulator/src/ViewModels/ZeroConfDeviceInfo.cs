/*
 * Holds the connection details collected for one advertised device from both service types. It
 * also provides field-by-field Equals and Copy helpers.
 */
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
	public class ZeroConfDeviceInfo
	{
		/// <summary>
		/// These backing fields make Id, RsaKey and RsaKeyLaser start as null, while the other
		/// string properties start empty. Equals treats null and empty as different.
		/// </summary>
		private string id;
		private bool supportsBonjour;
		private string rsaKey;
		private string rsaKeyLaser;

		/// <summary>
		/// Compare current object contents with passed object
		/// </summary>
		/// <param name="zcdi">
		/// Object to compare with
		/// </param>
		/// <returns>
		/// Boolean that says that *this equals the target object
		/// </returns>
		public bool Equals(ZeroConfDeviceInfo zcdi)
		{
			// Compares all thirteen properties, with strings compared ordinally. This is an
			// overload, not an override, so default collection equality and GetHashCode stay
			// reference-based. A null argument throws.
			bool retVal = false;
			if(this.IpAddressString == zcdi.IpAddressString &&
			   this.IpPortString == zcdi.IpPortString &&
			   this.Id == zcdi.Id &&
			   this.SupportsBonjour == zcdi.SupportsBonjour &&
			   this.RsaKey == zcdi.RsaKey &&
			   this.MessageIpAddress == zcdi.MessageIpAddress &&
			   this.MessageIpPort == zcdi.MessageIpPort &&
			   this.UserName == zcdi.UserName &&
			   this.ConfigurationPath == zcdi.ConfigurationPath &&
			   this.RsaKeyLaser == zcdi.RsaKeyLaser &&
			   this.CommandIpAddress == zcdi.CommandIpAddress &&
			   this.CommandIpPort == zcdi.CommandIpPort &&
			   this.IsLocked == zcdi.IsLocked
			  )
			{
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Copies every property one by one. Strings are immutable, so the copy shares no mutable
		/// state with the original.
		/// </summary>
		public ZeroConfDeviceInfo Copy()
		{
			return new ZeroConfDeviceInfo
			{
				IpAddressString = this.IpAddressString,
				IpPortString = this.IpPortString,
				Id = this.Id,
				SupportsBonjour = this.SupportsBonjour,
				RsaKey = this.RsaKey,
				MessageIpAddress = this.MessageIpAddress,
				MessageIpPort = this.MessageIpPort,
				UserName = this.UserName,
				ConfigurationPath = this.ConfigurationPath,
				RsaKeyLaser = this.RsaKeyLaser,
				CommandIpAddress = this.CommandIpAddress,
				CommandIpPort = this.CommandIpPort,
				IsLocked = this.IsLocked
			};
		}
		public string IpAddressString    { get; set; }= "";
		public string IpPortString       { get; set; } = "";

		public string Id                 { get => id; set => id = value; }
		public bool SupportsBonjour      { get => supportsBonjour; set => supportsBonjour = value; }
		public string RsaKey             { get => rsaKey; set => rsaKey = value; }
		public string MessageIpAddress   { get; set; } = "";
		public string MessageIpPort      { get; set; } = "";
		public string UserName           { get; set; } = "";
		public string ConfigurationPath  { get; set; } = "";
		public string RsaKeyLaser        { get => rsaKeyLaser; set => rsaKeyLaser = value; }
		public string CommandIpAddress   { get; set; } = "";
		public string CommandIpPort      { get; set; } = "";

		public string IsLocked           { get; set; } = "";
	}
}

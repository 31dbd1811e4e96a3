/*
 * Describes a new bug report: classification fields, customer contact details, system information,
 * software versions and reproduction steps. Only DataMember properties take part in data-contract
 * serialization.
 */
using System.Collections.Generic;
using ZenroFen.Model;

namespace BugReportingUtilitySharedClasses.JSONDataContracts.Requests
{
	[System.Runtime.Serialization.DataContract]
	public class CreateRequest
	{
		[System.Runtime.Serialization.DataMember]
		public string product { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string component { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string summary { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string version { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string op_sys { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string platform { get; set; }
		/// <summary>
		/// Priority is numeric while severity is free text, and priority defaults to 0 when it is
		/// not set.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int priority { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string severity { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string CustomerName { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string CustomerEmail { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string CustomerCompany { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string SystemInfo { get; set; }
		/// <summary>
		/// No initializer, so this list is null until a caller assigns it.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public List<ApplicationVersion> SoftwareVersions { get; set; }
		/// <summary>
		/// This property and the eight version strings below it have no DataMember attribute, so
		/// DataContractSerializer leaves them out and they hold values only in memory.
		/// </summary>
		public string EVRARIAScanVersion { get; set; }
		public string PriraTorVersion { get; set; }
		public string BugReportingUtilityVersion { get; set; }
		public string ScanPack64Version { get; set; }
		public string ScanPack32Version { get; set; }
		public string EVRARIAScanVision_x64Version { get; set; }
		public string EVRARIAScanVision_Win32Version { get; set; }
		public string ScanControllerEmulatorVersion { get; set; }
		public string ScanControllerUpgradeUtilityVersion { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string StepsToReproduce { get; set; }
		[System.Runtime.Serialization.DataMember]
		public string ObservedBehavior { get; set; }
		/// <summary>
		/// Project is also left out of data-contract serialization.
		/// </summary>
		public string Project { get; set; }
		/// <summary>
		/// Leaves every string and the list null and priority at 0.
		/// </summary>
		public CreateRequest()
		{
		}
	}
}

/*
 * Requests a SAS key for ContainerName and BlobName, with BlobSasPermissions passed as a plain
 * int.
 */
using System;

namespace BugReportingUtilitySharedClasses.JSONDataContracts.Responses
{
  [System.Runtime.Serialization.DataContract]
  public class GetSasKeyRequest
  {
    [System.Runtime.Serialization.DataMember]
        public string ContainerName { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
        public string BlobName { get; set; } = string.Empty;

        public GetSasKeyRequest()
        {

        }


        /// <summary>
        /// blobName defaults to null, which overwrites the property's empty-string default.
        /// </summary>
        public GetSasKeyRequest(int blobSasPermissions, string containerName, string blobName = null)
        {
            ContainerName = containerName;
            BlobName = blobName;
            BlobSasPermissions = blobSasPermissions;
        }

        /// <summary>
        /// The blob-only form passes -1 as the permissions value and an empty container name.
        /// </summary>
        public GetSasKeyRequest(string blobName) : this (-1, String.Empty, blobName)
        {
        }

        [System.Runtime.Serialization.DataMember]
        public int BlobSasPermissions{ get; set; }
  }
}

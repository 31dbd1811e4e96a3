namespace FirmwareUpdateUtilities.Interfaces
{
  public interface IControllerSoftwareComponentInformation
  {
    ControllerSoftwareComponentTypes ComponentType { get; set; }

    CanonicalVersionNumber VersionNumberCanonical { get; set; }
  }
}

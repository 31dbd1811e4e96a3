namespace FirmwareUpdateUtilities.Interfaces
{
  public enum ControllerSoftwareComponentTypes
  {
    Unknown = 0,
    LinuxKernel,
    LinuxSystemInfrastructure,
    FPGA,
    FPGAImage,
    MarkingApp,
    MarkKModule,
    LaserMonitor,
    PartNumber,
    ScannerEmulator,
    FromDirectoryNameAdapter,
    Dictionary
  }
}

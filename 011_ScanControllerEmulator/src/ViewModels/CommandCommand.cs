/*
 * The command byte (header bits 0-7) of the ECI messages the emulator answers.
 */
namespace ScanControllerEmulator.ViewModels
{
    public enum CommandCommand : byte
    {
        SW_SYS_STATUS = 0x01,
        VERSION_RETRIEVAL = 0x02,
        READ_BRIDGE = 0x03,
        MISCO = 0x04,
        AXIS = 0x05,
        LASER = 0x06,
        TIME = 0x07,
        STAGE = 0x08,
        EVENT = 0x09,
        AUTO_STATUS = 0x0A,
        STATUS_CHANGE = 0x0B,
        INTERNAL_REPLY = 0x0C,
        PROBE = 0x0D,
        FLOW = 0x0E,
        LASER_MONITOR = 0x0F,
    }
}

/*
 * The command (header bits 0-6; bit 7 is the read flag) of the ECI messages the emulator answers.
 * The numbers are those 021's Messages sends to a controller; STATUS_CHANGE, INTERNAL_REPLY and
 * LASER_MONITOR appear nowhere there and keep the emulator's own numbers.
 */
namespace ScanControllerEmulator.ViewModels
{
    public enum CommandCommand : byte
    {
        SW_SYS_STATUS = 0x46,
        VERSION_RETRIEVAL = 0x44,
        READ_BRIDGE = 0x40,
        MISCO = 0x07,
        AXIS = 0x01,
        LASER = 0x02,
        TIME = 0x04,
        STAGE = 0x05,
        EVENT = 0x06,
        AUTO_STATUS = 0x41,
        STATUS_CHANGE = 0x0B,
        INTERNAL_REPLY = 0x0C,
        PROBE = 0x45,
        FLOW = 0x03,
        LASER_MONITOR = 0x0F,
    }
}

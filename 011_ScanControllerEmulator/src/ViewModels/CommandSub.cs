/*
 * The subcommand byte (header bits 8-15) of the ECI messages the emulator answers; numbered
 * within each command, so a subcommand is unique only together with its command. READ_BRIDGE,
 * AUTO_STATUS and VERSION_RETRIEVAL are numbered as 021's Messages sends them; the others are the
 * emulator's own.
 */
namespace ScanControllerEmulator.ViewModels
{
    public enum CommandSub : byte
    {
        // LASER
        READ_PORT_A = 0x00,
        RESET = 0x01,
        READ_PORT_B = 0x02,
        READ_PORT_C = 0x03,
        SET_PORT_C = 0x04,
        CLEAR_PORT_C = 0x05,
        SET_LASER_OUT = 0x06,
        CLEAR_LASER_OUT = 0x07,
        WAIT = 0x08,

        // FLOW
        FLOW_EOJ = 0x00,
        FLOW_EOO = 0x01,
        FLOW_EOF = 0x02,
        FLOW_CONTROL_SET = 0x03,
        FLOW_CONTROL_CLR = 0x04,
        FLOW_FTHRESH = 0x05,
        FLOW_WAIT = 0x06,
        FLOW_WAIT_EDGE = 0x07,
        FLOW_WAIT_INV = 0x08,
        FLOW_WAIT_STAT = 0x09,
        FLOW_JOB_COUNT = 0x0A,
        FLOW_OBJ_COUNT = 0x0B,
        FLOW_FRAME_COUNT = 0x0C,
        FLOW_BYTE_COUNT = 0x0D,
        FLOW_STAT_LOW = 0x0E,
        FLOW_STAT_HIGH = 0x0F,

        // READ_BRIDGE
        STATUS = 0x00,

        // AUTO_STATUS
        OFF = 0x00,
        ON = 0x01,
        MIN_PERIOD = 0x02,
        MAX_PERIOD = 0x03,

        // MISCO
        CAMERA_MOVEV = 0x00,
        SERIAL_HARDWARE = 0x01,
        GUIDE_POWER = 0x02,
        FOCUS_POWER = 0x03,
        PHOTO_A = 0x04,
        PHOTO_B = 0x05,
        PHOTO_C = 0x06,
        PHOTO_D = 0x07,
        THERMA_A = 0x08,
        THERMA_B = 0x09,
        HEAD_INFO = 0x0A,
        CAMERA_HOLDV = 0x0B,
        CAMERA_TIME = 0x0C,
        REFLEX_MIRROR_MOVEV = 0x0D,
        REFLEX_MIRROR_HOLDV = 0x0E,
        REFLEX_MIRROR_TIME = 0x0F,
        X_OFF = 0x10,
        Y_OFF = 0x11,
        ROTATE = 0x12,
        SERIAL_CONTROL = 0x13,
        SERIAL_STAT = 0x14,
        SERIAL_STAT_SET = 0x15,
        SERIAL_STAT_CLR = 0x16,
        SERIAL_HW_MASK = 0x17,
        SERIAL_LSTAT_CONFIG = 0x18,
        VOLTAGE_A = 0x19,
        VOLTAGE_B = 0x1A,

        // LASER_MONITOR
        GET_LASER_STATUS = 0x00,
        SET_LASER_STATUS = 0x01,
        GET_ERROR_INFO = 0x02,

        // VERSION_RETRIEVAL
        GET_MAJOR_XML = 0x02,
        GET_RPMs = 0x03,
    }
}

/*
 * Masks and shifts of the fields of an ECI message header word (sent little-endian), as 021's
 * Messages lays out its requests: command in bits 0-6 with the read flag in bit 7
 * (TT_READ_TRANSACTION 0x80 of the first byte), subcommand in bits 8-15, payload length in 32-bit
 * words in bits 16-23 and flags in bits 24-31. Of the flags, bit 30 asks for a response
 * (TT_RESPONSE_REQUEST 0x40 of the fourth byte) and bit 31 marks a response (ViewModelCommand sets
 * it on the response header; Messages gives no value for it).
 */
namespace ScanControllerEmulator.ViewModels
{
    public enum EciHeader : uint
    {
        ECI_HEADER_COMMAND_MASK = 0x0000007Fu,
        ECI_HEADER_COMMAND_SHIFT = 0,
        ECI_HEADER_SUB_MASK = 0x0000FF00u,
        ECI_HEADER_SUB_SHIFT = 8,
        ECI_HEADER_LENGTH_MASK = 0x00FF0000u,
        ECI_HEADER_LENGTH_SHIFT = 16,
        ECI_HEADER_FLAGS_MASK = 0xFF000000u,
        ECI_HEADER_FLAGS_SHIFT = 24,
        ECI_HEADER_TT_READ_MASK = 0x00000080u,
        ECI_HEADER_TT_READ_SHIFT = 7,
        ECI_HEADER_TT_RREQ_MASK = 0x40000000u,
        ECI_HEADER_TT_RREQ_SHIFT = 30,
        ECI_HEADER_TT_RESP_MASK = 0x80000000u,
        ECI_HEADER_TT_RESP_SHIFT = 31,
    }
}

/*
 * Masks and shifts of the fields of an ECI message header word (sent little-endian): command in
 * bits 0-7, subcommand in bits 8-15, payload length in 32-bit words in bits 16-23 and flags in
 * bits 24-31. Of the flags, bit 31 marks a response (ViewModelCommand sets it on the response
 * header), bit 30 asks for a response and bit 29 marks a read.
 */
namespace ScanControllerEmulator.ViewModels
{
    public enum EciHeader : uint
    {
        ECI_HEADER_COMMAND_MASK = 0x000000FFu,
        ECI_HEADER_COMMAND_SHIFT = 0,
        ECI_HEADER_SUB_MASK = 0x0000FF00u,
        ECI_HEADER_SUB_SHIFT = 8,
        ECI_HEADER_LENGTH_MASK = 0x00FF0000u,
        ECI_HEADER_LENGTH_SHIFT = 16,
        ECI_HEADER_FLAGS_MASK = 0xFF000000u,
        ECI_HEADER_FLAGS_SHIFT = 24,
        ECI_HEADER_TT_READ_MASK = 0x20000000u,
        ECI_HEADER_TT_READ_SHIFT = 29,
        ECI_HEADER_TT_RREQ_MASK = 0x40000000u,
        ECI_HEADER_TT_RREQ_SHIFT = 30,
        ECI_HEADER_TT_RESP_MASK = 0x80000000u,
        ECI_HEADER_TT_RESP_SHIFT = 31,
    }
}

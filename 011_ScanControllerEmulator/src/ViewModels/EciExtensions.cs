/*
 * Decodes fields of a message header word: each method masks the header with one EciHeader mask
 * and shifts the result right by the matching shift. This gives the command, read type,
 * subcommand, length, flags and response-type fields.
 */
namespace ScanControllerEmulator.ViewModels
{
    public static class EciExtensions
    {
        /// <summary>
        /// Mask first, then shift: a mask of 0xFF00 with a shift of 8 turns 0x1234 into 0x12.
        /// </summary>
        public static uint MaskAndSHift(this uint operand, EciHeader mask, EciHeader shift)
                => (operand & (uint)mask) >> (int)shift;

        public static uint HeaderCommandDecode(this uint header) => header.MaskAndSHift(EciHeader.ECI_HEADER_COMMAND_MASK, EciHeader.ECI_HEADER_COMMAND_SHIFT);
        public static uint ReadDecode(this uint header) => header.MaskAndSHift(EciHeader.ECI_HEADER_TT_READ_MASK, EciHeader.ECI_HEADER_TT_READ_SHIFT);
        public static uint HeaderSubDecode(this uint header) => header.MaskAndSHift(EciHeader.ECI_HEADER_SUB_MASK, EciHeader.ECI_HEADER_SUB_SHIFT);
        public static uint HeaderLengthDecode(this uint header) => header.MaskAndSHift(EciHeader.ECI_HEADER_LENGTH_MASK, EciHeader.ECI_HEADER_LENGTH_SHIFT);
        public static uint HeaderFlagsDecode(this uint header) => header.MaskAndSHift(EciHeader.ECI_HEADER_FLAGS_MASK, EciHeader.ECI_HEADER_FLAGS_SHIFT);
        public static uint HeaderTTRReqDecode(this uint header) => header.MaskAndSHift(EciHeader.ECI_HEADER_TT_RREQ_MASK, EciHeader.ECI_HEADER_TT_RREQ_SHIFT);
        public static uint HeaderTTRespDecode(this uint header) => header.MaskAndSHift(EciHeader.ECI_HEADER_TT_RESP_MASK, EciHeader.ECI_HEADER_TT_RESP_SHIFT);
    }
}

/*
 * Constructing Xxxxx always throws: the field starts true and nothing clears it, so the
 * constructor raises a LibraryException that its catch re-wraps with a "functionname error:"
 * prefix.
 */
using System;

namespace PriraTor
{
    class Xxxxx
    {
        bool a_specific_error_was_detected = true;
        public Xxxxx()
        {
            try
            {
                if (a_specific_error_was_detected)
                {
                    throw new LibraryException(string.Format("descriptionofthespecificerror")); 
                }
            }
            catch (Exception ex)
            {
                throw new LibraryException(string.Format("functionname error:\n{0}", ex.Message));
            }
        }
    }
}

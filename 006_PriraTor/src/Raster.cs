/*
 * Represents one line of binary pixels, packed 32 to a uint word, together with a center point, a
 * pixel count, a pitch and a line length derived from them. Every constructor and Set recompute
 * the word count as ceil(pixels/32) and the length as pitch*(pixels-1), then copy or fill the
 * words. Fill either sets every word to one value or replaces the words and pixel count with a
 * given array. Clone rebuilds through the uint[] constructor, and Equals compares center, count,
 * pitch and words.
 */
using System;

namespace PriraTor
{
    public class Raster : ICloneable
    {
        /// <summary>
        /// Created here so that the constructors and Set can copy coordinates into it with Set.
        /// </summary>
        private Point m_center = new Point();
        private uint m_n_pixels;         // count of number of pixels
        /// <summary>
        /// Example: 70 pixels gives 70/32 = 2 with remainder 6, so 3 words; bits past pixel 69 in
        /// the last word are padding.
        /// </summary>
        private uint m_n_words;          // count of memory words = ceil(npixels/32)
        private float m_pitch;           // distance between pixels
        /// <summary>
        /// Example: 70 pixels at pitch 0.1 give 69 * 0.1 = 6.9.
        /// </summary>
        private float m_length;          // = (npixels - 1) * pitch
        private uint[] m_pixels_binary;  // list of pixel values

        /// <summary>
        /// Leaves zero pixels, zero words, pitch 0 and no word array; Fill(uint) or Fill(uint[],
        /// uint) must run before the words are used.
        /// </summary>
        public Raster()
        {
            m_center.Set(new Point());
        }

        // RASTER DUPLICATION FUNCTION ------------------------
        public Raster(Raster r)
        {
            if (r == null) 
            {
                throw new LibraryException("Raster error: source raster is null.");
            }

            if (r.Center == null)
            {
                throw new LibraryException("Raster r.center is null.");
            }
            m_center.Set(r.Center);

            m_n_pixels = r.NPixels;
            m_pitch    = r.Pitch;
            // The pixel count is unsigned, so the > 0 test keeps m_n_pixels - 1 from wrapping
            // around when the raster is empty.
            m_length   = (m_n_pixels > 0)
                         ? m_pitch * (m_n_pixels - 1)
                         : 0.0F;
            m_n_words  = (m_n_pixels % 32 == 0)
                         ? m_n_pixels / 32
                         : m_n_pixels / 32 + 1;

            if (r.PixelArray == null)
            {
                throw new LibraryException("Raster pixel array is null.");
            }
            m_pixels_binary = new uint[m_n_words];
            // Copies only as many words as both arrays hold, so extra source words are dropped and
            // a short source leaves the trailing words at zero.
            Array.Copy(r.PixelArray, m_pixels_binary, Math.Min(r.PixelArray.Length, m_pixels_binary.Length));
        }

        /// <summary>
        /// The default FillValue sets every bit, so every pixel starts on, including the padding
        /// bits of the last word.
        /// </summary>
        public Raster(Point center, uint n_pixels, float pitch, uint FillValue = 0xFFFFFFFF)
        {
            if (center == null)
            {
                throw new LibraryException("Raster Error: center is null.");
            }
            m_center.Set(center);

            m_n_pixels = n_pixels;
            m_n_words  = (m_n_pixels % 32 == 0)
                         ? m_n_pixels / 32
                         : m_n_pixels / 32 + 1;

            m_pitch    = pitch;
            m_length   = (m_n_pixels > 0)
                         ? m_pitch * (m_n_pixels - 1)
                         : 0.0F;
            
            m_pixels_binary = new uint[m_n_words];

            // A new uint array is already all zero, so a FillValue of 0 needs no loop.
            if (FillValue > 0) 
            {
                for (int i = 0; i < m_pixels_binary.Length; i++)
                {
                    m_pixels_binary[i] = FillValue;
                }
            }
        }

        public Raster(
            Point  center,
            uint   n_pixels,
            float  pitch,
            uint[] pixel_array)
        {
            if (center == null)
            {
                throw new LibraryException("Raster Error: center is null.");
            }
            m_center.Set(center);

            m_n_pixels = n_pixels;
            m_n_words  = (m_n_pixels % 32 == 0)
                         ? m_n_pixels / 32
                         : m_n_pixels / 32 + 1;

            m_pitch    = pitch;
            m_length   = (m_n_pixels > 0)
                         ? m_pitch * (m_n_pixels - 1)
                         : 0.0F;

            if (pixel_array == null)
            {
                throw new LibraryException("Raster pixel array is null.");
            }
            m_pixels_binary = new uint[m_n_words];
            Array.Copy(pixel_array, m_pixels_binary, Math.Min(pixel_array.Length, m_pixels_binary.Length));
        }


        public Raster(
            Point  center,
            uint   n_pixels,
            float  pitch,
            char[] pixel_array)   // pixel array from dm module
        {
            if (center == null)
            {
                throw new LibraryException("Raster Error: center is null.");
            }
            m_center.Set(center);

            m_n_pixels = n_pixels;
            m_n_words  = (m_n_pixels % 32 == 0)
                         ? m_n_pixels / 32
                         : m_n_pixels / 32 + 1;

            m_pitch    = pitch;
            m_length   = (m_n_pixels > 0)
                         ? m_pitch * (m_n_pixels - 1)
                         : 0.0F;

            if (pixel_array == null)
            {
                throw new LibraryException("Raster pixel array is null.");
            }
            m_pixels_binary = new uint[m_n_words];
            // Buffer.BlockCopy copies raw bytes, so each two chars make up one uint word in
            // machine byte order. Example: 3 chars are 6 bytes and 2 words are 8 bytes, so 6 bytes
            // are copied and the last 2 bytes stay zero.
            int srcLength = pixel_array.Length * 2;  // bytes (2 bytes per char)
            int dstlength = m_pixels_binary.Length * 4;  // bytes (4 bytes per uint)
            int bytesToCopy = Math.Min(srcLength, dstlength);

            Buffer.BlockCopy(pixel_array, 0, m_pixels_binary, 0, bytesToCopy);
        }


        /// <summary>
        /// Replaces all state with values from r and allocates a fresh word array, so the two
        /// rasters do not share words afterwards.
        /// </summary>
        public void Set(Raster r)
        {
            if (r == null)
            {
                throw new LibraryException("Raster.Set error: source raster is null.");
            }

            if (r.Center == null)
            {
                throw new LibraryException("Raster.Set r.center is null.");
            }
            m_center.Set(r.Center);

            m_n_pixels = r.NPixels;
            m_n_words  = (m_n_pixels % 32 == 0) 
                         ? m_n_pixels / 32
                         : m_n_pixels / 32 + 1;

            m_pitch    = r.Pitch;
            m_length   = (m_n_pixels > 0)
                         ? m_pitch * (m_n_pixels - 1)
                         : 0.0F;

            if (r.PixelArray == null)
            {
                throw new LibraryException("Raster pixel array is null.");
            }
            m_pixels_binary = new uint[m_n_words];
            Array.Copy(r.PixelArray, m_pixels_binary, Math.Min(r.PixelArray.Length, m_pixels_binary.Length));
        }

        /// <summary>
        /// Reallocates only when there is no array or its size differs from m_n_words, then
        /// overwrites every word, padding bits included.
        /// </summary>
        public void Fill(uint Value = 0xFFFFFFFF)
        {
            if (m_pixels_binary == null || m_pixels_binary.Length != m_n_words)
            {
                m_pixels_binary = new uint[m_n_words];
            }

            for (int i = 0; i < m_pixels_binary.Length; i++)
            {
                m_pixels_binary[i] = Value;
            }
        }

        /// <summary>
        /// Takes the word count from the array length, not from n_pixels, and keeps the current
        /// pitch, so LineLength uses whatever pitch the raster already had.
        /// </summary>
        public void Fill(uint[] pixel_array, uint n_pixels)
        {
            m_n_pixels = n_pixels;
            m_n_words  = (uint)pixel_array.Length;
            m_length   = (m_n_pixels > 0)
                         ? m_pitch * (m_n_pixels - 1)
                         : 0.0F;

            if (m_pixels_binary == null || m_pixels_binary.Length != m_n_words)
            {
                m_pixels_binary = new uint[m_n_words];
            }
            Array.Copy(pixel_array, m_pixels_binary, m_pixels_binary.Length);
        }

        public Point Center
        {
            get { return m_center; }
            // The setter stores a new Point built from value, while the getter hands out the
            // stored instance itself.
            set
            {
                if (value == null)
                {
                    throw new LibraryException("Raster Error: center is null.");
                }
                m_center = new Point(value);
            }
        }

        public uint NPixels
        {
            get { return m_n_pixels; }
        }

        public float Pitch
        {
            get { return m_pitch; }
        }

        public float LineLength
        {
            get { return m_length; }
        }

        public uint NWords
        {
            get { return m_n_words; }
        }

        /// <summary>
        /// Returns the live array, not a copy, so writes through it change this raster's pixels.
        /// </summary>
        public uint[] PixelArray
        {
            get { return m_pixels_binary; }
        }

        // DUPLICATION FUNCTION ----------------------------------
        public object Clone()
        {
            try
            {
                // The uint[] constructor allocates its own word array, so the clone shares no
                // words with this raster; any failure is rethrown as a LibraryException carrying
                // the original message.
                Raster r = new Raster(new Point(Center.X, Center.Y, Center.Z),
                                      NPixels, Pitch, PixelArray);
                return r;
            }
            catch (Exception e)
            {
                throw new LibraryException(String.Format("Raster.Clone error:\n{0}", e.Message));
            }
        }

        // EQUALITY FUNCTION -------------------------------------
        internal bool Equals(Raster raster)
        {
            // Floats are compared exactly, so centers or pitches that differ by rounding count as
            // unequal.
            if (m_center.X  == raster.Center.X
                && m_center.Y  == raster.Center.Y
                && m_center.Z  == raster.Center.Z
                && m_n_pixels  == raster.NPixels
                && m_pitch     == raster.Pitch
                )
            {
                for (int i = 0; i < m_pixels_binary.Length; i++)
                {
                    if (m_pixels_binary[i] != raster.m_pixels_binary[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public override string ToString()
        {
            string data = string.Empty;
            // Prints only X and Y of the center, then each word as a decimal number followed by a
            // comma.
            data += "Raster @(" + m_center.X.ToString() + "," + m_center.Y.ToString() + "):\n";
            foreach (uint w in m_pixels_binary ?? new uint[0]) {
                data += w.ToString() + ",";
            }
            data += "\n";
            return data;
        }

    }
}

/*
 * Holds an ordered list of Raster lines, filled from a bitmap through RastersFromBitmap, from a
 * single raster, or by scan-line filling closed vector shapes. The fill constructor rotates the
 * shapes, steps a horizontal line by pitch across their extent, intersects it with every segment,
 * pairs the sorted intercepts into on-spans and packs them into bits, adding one raster per line.
 * Add(Raster) stores a copy, while Add(List) and the single-raster constructor store the given
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PriraTor
{
    public class RasterList : Support
    {
        /// <summary>
        /// Public, so callers can change the list directly.
        /// </summary>
        public List<Raster> m_rasters = null;
        public float spacing;

        /// <summary>
        /// The center of the first raster; an empty list makes the index throw, and that is
        /// rethrown as a LibraryException.
        /// </summary>
        public Point AnchorPoint
        {
            get
            {
                Point p = new Point();
                try
                {
                    p = m_rasters[0].Center;
                }
                catch (Exception e)
                {
                    throw new LibraryException(String.Format("RasterList.AnchorPoint error:\n{0}",
                                                             e.Message));
                }
                return p;
            }
        }

        public int Count
        {
            get { return m_rasters.Count; }
        }

        public RasterList()
        {
            m_rasters = new List<Raster>();
        }

        /// <summary>
        /// Stores the given raster itself, unlike Add(Raster), which stores a copy.
        /// </summary>
        public RasterList(Raster raster)
        {
            m_rasters = new List<Raster>();
            m_rasters.Add(raster);
        }

        /// <summary>
        /// Does the same work as Image2Rasters, starting from an empty list.
        /// </summary>
        public RasterList(string imageFileName, int maxWidth, int maxHeight, bool invertColor, float rotate, float pitch)
        {
            m_rasters = new List<Raster>();
            RastersFromBitmap rastersFromBitmap = new RastersFromBitmap();
            rastersFromBitmap.SetBitmap(imageFileName);
            Add(rastersFromBitmap.ConvertBmp2Rasters(maxWidth, maxHeight, invertColor, rotate, pitch));
        }

        public RasterList(FillProperties fill, VectorList vectors, float fillAngle, float pitch)
        {
            m_rasters = new List<Raster>();
            GetFillType(true, fill);

            VectorList tempVectorList = new VectorList();
            fill.OriginalVectorList.RemoveAnyUnclosedShapes(ref tempVectorList);
            // Vectors are rotated by -fillAngle before scanning; an angle of zero skips the
            // rotation.
            if (fillAngle != 0) tempVectorList.Rotate(-fillAngle);

            // The minimums come only from segment start points and the maximums only from end
            // points; the ±99999 values are starting sentinels.
            float min_x = 99999 , max_x = -99999;
            float min_y = 99999 , max_y = -99999;

            foreach (Vector vector in tempVectorList.vectors)
            {
                if (vector.Start.X < min_x) min_x = vector.Start.X;
                if (vector.Start.Y < min_y) min_y = vector.Start.Y;
                if (vector.End.X > max_x)   max_x = vector.End.X;
                if (vector.End.Y > max_y)   max_y = vector.End.Y;
            }

            // The first scan line sits just above min_y rather than exactly on it.
            float y = min_y + 0.000001F;
            // Example: width 10 at pitch 1 gives 11.999, truncated to 11 pixels; width 10.5 gives
            // 12.499, so 12.
            int number_of_pixels = (int)((max_x - min_x) / pitch + 1.999);
            // With zero width the factor is 0, so every intercept maps to pixel 0.
            float mapping_factor = (max_x > min_x) ? number_of_pixels / (max_x - min_x) : 0;  // pixels per Eyeshot unit
            // Together with the center set below, this centers the rasters on y = 0: with min_y 2
            // and max_y 6, the line at y 2 gets center -2 and the line at y 6 gets center 2.
            float center_y = -(max_y - min_y) / 2;
            // Runs to max_y + pitch, one step past the top.
            while (y <= max_y + pitch)
            {
                List<float> v_intercepts_raw = new List<float>();

                foreach (Vector vector in tempVectorList.vectors)
                {
                    // Both ends are inclusive, so a segment whose endpoint lies on the scan line
                    // is counted.
                    if (vector.Start.Y <= y & vector.End.Y >= y
                        || vector.Start.Y >= y & vector.End.Y <= y)
                    {
                        if (vector.Start.X == vector.End.X)
                        {
                            v_intercepts_raw.Add(vector.Start.X);
                        }
                        else
                        {
                            // Linear interpolation: from (0,0) to (4,2) at y = 1 gives 0 +
                            // (0-1)/(0-2)*4 = 2.
                            v_intercepts_raw.Add(vector.Start.X + (vector.Start.Y - y) / (vector.Start.Y - vector.End.Y) * (vector.End.X - vector.Start.X));
                        }
                    }
                }
                v_intercepts_raw.Sort();

                // Removes repeated intercepts, such as a vertex shared by two segments that both
                // hit the line exactly.
                List<float> v_intercepts = v_intercepts_raw.Distinct().ToList();

                bool on_line = false;
                int grid_value, last_intercept;
                int[] line_array = new int[number_of_pixels];
                last_intercept = 0;
                // Intercepts alternate between opening and closing a span. An opening rounds up by
                // adding 0.99; a closing truncates, is clamped to the last pixel, and fills
                // inclusively only when it lies past the opening. Example with factor 1 and min_x
                // 0: 2.3 and 7.8 give 3 and 7, so pixels 3 to 7 are set.
                foreach (float x in v_intercepts)
                {
                    if (on_line)
                    {
                        grid_value = (int)((x - min_x) * mapping_factor);
                        if (grid_value >= number_of_pixels) grid_value = number_of_pixels - 1;
                        if (grid_value > last_intercept)
                        {
                            for (int i = last_intercept; i <= grid_value; i++)
                            {
                                line_array[i] = 1;
                            }
                        }
                        on_line = false;
                    }
                    else
                    {
                        last_intercept = (int)((x - min_x) * mapping_factor + 0.99);
                        on_line = true;
                    }
                }

                // Rounds up to whole words: 40 pixels give 1.25 + 0.9999, truncated to 2.
                uint[] data_array = new uint[(int)(0.9999 + line_array.Length / 32.0)];

                for (int j = 0; j < line_array.Length; j++)
                {
                    if (line_array[j] == 1)
                    {
                        // Pixel j goes to bit j%32 of word j/32, so pixel 0 is the lowest bit of
                        // word 0.
                        data_array[j / 32] |= ((uint)1 << (j % 32));                        
                    }
                }
                // A default raster has pitch 0, and Fill(uint[], uint) keeps that pitch, so these
                // rasters have Pitch and LineLength 0.
                Raster r = new Raster();
                r.Center = new Point(0, y - min_y + center_y);
                r.Fill(data_array, (uint)line_array.Length);

                Console.Write(r.ToString());
                Console.WriteLine();

                // Stores a clone, and the local raster r is discarded.
                m_rasters.Add((Raster)r.Clone());
                y = y + pitch;
            }
        }

        /// <summary>
        /// The constructor allocates a fresh word array, so later changes to the source raster's
        /// words do not reach the stored copy.
        /// </summary>
        public void Add(Raster raster)
        {
            Raster tmp = new Raster(raster.Center,
                                    raster.NPixels,
                                    raster.Pitch,
                                    raster.PixelArray);
            m_rasters.Add(tmp);
        }

        /// <summary>
        /// Appends the given objects without copying them.
        /// </summary>
        public void Add(List<Raster> rasters)
        {
            foreach (Raster r in rasters)
            {
                m_rasters.Add(r);
            }
        }

        public void Image2Rasters(string imageFileName, int maxWidth, int maxHeight, bool invertColor, float rotate, float pitch)
        {
            RastersFromBitmap rastersFromBitmap = new RastersFromBitmap();
            rastersFromBitmap.SetBitmap(imageFileName);
            Add(rastersFromBitmap.ConvertBmp2Rasters(maxWidth, maxHeight, invertColor, rotate, pitch));
        }

        public void ShowRastersConsole()
        {
            foreach (Raster raster in m_rasters)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(raster.Center.X);
                sb.Append(", ");
                sb.Append(raster.Center.Y);
                sb.Append("        ");
                // Each word is printed lowest bit first, so pixels read from left to right in
                // index order.
                foreach (uint word in raster.PixelArray)
                {
                    // Convert uint to a binary string (32 characters long)
                    char[] binaryChars = Convert.ToString(word, 2).PadLeft(32, '0').ToCharArray();

                    // Reverse the character array to flip the order of the bits
                    Array.Reverse(binaryChars);

                    // Convert the reversed character array back to a string
                    sb.Append(new string(binaryChars));
                    sb.Append(" "); // Add a space after each uint value
                }
                Console.WriteLine(sb.ToString().Trim()); // Use Trim() to remove any trailing whitespace
            }

        }

        /// <summary>
        /// Reverses the list in place; any failure is rethrown as a LibraryException.
        /// </summary>
        public void ReverseOrder()
        {
            try
            {
                m_rasters.Reverse();
            }
            catch (Exception e)
            {
                throw new LibraryException(String.Format("RasterList.ReverseOrder error:\n{0}", e.Message));
            }
        }
    }
}

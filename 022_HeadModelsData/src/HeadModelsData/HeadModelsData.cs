/*
 * Maps a head model name to an embedded binary resource and four placement values: x and y
 * translation, rotation and scale. GetData upper-cases the name and tests it against a fixed chain
 * of exact string comparisons. A match sets all four outputs and hands the matching resource bytes
 * to GetStream, which wraps them in a read-only MemoryStream. A name that matches no entry, null
 * and empty included, falls through to the ScannerModel resource with its own placement values.
 * Nothing is kept between calls, so each call returns a new stream and freshly set outputs.
 */
namespace HeadModelsData
{
    using System;
    using System.IO;
    
    
    /// <summary>
    /// Static lookup with no fields of its own; the only other code GetData reaches is the
    /// Resources class, which fetches each byte array by resource name when its property is read.
    /// </summary>
    public class HeadModelsData
    {
        
        /// <summary>
        /// Returns a readable stream over the chosen model's bytes and reports placement through
        /// the out parameters. An unknown name selects the default model, so a null stream is never
        /// returned. Example: "pulsed_v2_100mm" becomes "PULSED_V2_100MM", matches the
        /// Pulsed_V2_100mm branch, and yields xTrans -60, yTrans -93, rotation 0 and scale 1.
        /// </summary>
        public static System.IO.Stream GetData(string model, out float xTrans, out float yTrans, out float rotation, out float scale)
        {
            // Null here means no branch has matched yet; the check after the chain relies on it to
            // decide whether to load the default model.
            System.IO.Stream stream = null;
            // The compiler requires every out parameter to be assigned, so the outputs start at
            // zero. Every path below overwrites all four, either in a matching branch or in the
            // default block, so these zeros never reach the caller.
            xTrans = 0;
            yTrans = 0;
            scale = 0;
            rotation = 0;
            // A null name is turned into an empty string so that ToUpper cannot throw; the empty
            // string equals none of the keys and therefore ends in the default model.
            if ((model == null))
            {
                model = "";
            }
            // Upper-casing makes the match ignore case, so "2d_mp_163mm", "2D_MP_163mm" and
            // "2D_MP_163MM" all pick the same resource. Every key below must be written in upper
            // case, since a key containing lower-case letters could never equal the upper-cased
            // input.
            string str = model.ToUpper();
            // Each test compares the whole string, so keys that share a prefix, such as
            // "D33_2D_HPS" and "D33_2D_HPS_F254_MM_110MM_1064", never shadow one another, and
            // reordering the branches would not change which one matches.
            if ((str == "2D_MP_163MM"))
            {
                // The three 2D_MP entries and the three Pulsed_V2 entries all use this placement:
                // xTrans -60, yTrans -93, scale 1 and rotation 0.
                xTrans = -60F;
                yTrans = -93F;
                scale = 1F;
                // These six are the only entries with rotation 0; every other matching entry and
                // the default use 90.
                rotation = 0F;
                // The resource property keeps the lower-case "mm" of the stored resource name;
                // only the key compared against the input is upper case.
                stream = GetStream(Resources._2D_MP_163mm);
            }
            else
            {
                if ((str == "2D_MP_254MM"))
                {
                    xTrans = -60F;
                    yTrans = -93F;
                    scale = 1F;
                    rotation = 0F;
                    stream = GetStream(Resources._2D_MP_254mm);
                }
                else
                {
                    if ((str == "2D_MP_330MM"))
                    {
                        xTrans = -60F;
                        yTrans = -93F;
                        scale = 1F;
                        rotation = 0F;
                        stream = GetStream(Resources._2D_MP_330mm);
                    }
                    else
                    {
                        // The Pulsed_V2 keys for 100, 163 and 254 MM repeat the 2D_MP placement
                        // exactly. Placement is written out per branch, so changing one group's
                        // offsets means editing each of its branches.
                        if ((str == "PULSED_V2_100MM"))
                        {
                            xTrans = -60F;
                            yTrans = -93F;
                            scale = 1F;
                            rotation = 0F;
                            stream = GetStream(Resources.Pulsed_V2_100mm);
                        }
                        else
                        {
                            if ((str == "PULSED_V2_163MM"))
                            {
                                xTrans = -60F;
                                yTrans = -93F;
                                scale = 1F;
                                rotation = 0F;
                                stream = GetStream(Resources.Pulsed_V2_163mm);
                            }
                            else
                            {
                                if ((str == "PULSED_V2_254MM"))
                                {
                                    xTrans = -60F;
                                    yTrans = -93F;
                                    scale = 1F;
                                    rotation = 0F;
                                    stream = GetStream(Resources.Pulsed_V2_254mm);
                                }
                                else
                                {
                                    // The 2D_HP entries for 254, 415 and 510 MM share xTrans
                                    // -141.5, yTrans 133.5, scale 1 and rotation 90. From here on
                                    // every matching entry uses rotation 90 and scale 1, and only
                                    // the translation varies.
                                    if ((str == "2D_HP_254MM"))
                                    {
                                        xTrans = -141.5F;
                                        yTrans = 133.5F;
                                        scale = 1F;
                                        rotation = 90F;
                                        stream = GetStream(Resources._2D_HP_254mm);
                                    }
                                    else
                                    {
                                        if ((str == "2D_HP_415MM"))
                                        {
                                            xTrans = -141.5F;
                                            yTrans = 133.5F;
                                            scale = 1F;
                                            rotation = 90F;
                                            stream = GetStream(Resources._2D_HP_415mm);
                                        }
                                        else
                                        {
                                            if ((str == "2D_HP_510MM"))
                                            {
                                                xTrans = -141.5F;
                                                yTrans = 133.5F;
                                                scale = 1F;
                                                rotation = 90F;
                                                stream = GetStream(Resources._2D_HP_510mm);
                                            }
                                            else
                                            {
                                                // Unlike the other 2D_HP entries, this key uses
                                                // -122.5 and 114.1, close to the D20 entries further
                                                // down (-122.5, 114.2) rather than to the -141.5,
                                                // 133.5 of its group.
                                                if ((str == "2D_HP_260MM_20MM"))
                                                {
                                                    xTrans = -122.5F;
                                                    yTrans = 114.1F;
                                                    scale = 1F;
                                                    rotation = 90F;
                                                    stream = GetStream(Resources._2D_HP_260mm_20mm);
                                                }
                                                else
                                                {
                                                    // The bare D33_2D_HPS key matches only that exact
                                                    // string; longer names starting with it have their
                                                    // own branches below. Its yTrans of 134.5 is one
                                                    // above the 133.5 of the 2D_HP group, with the same
                                                    // xTrans.
                                                    if ((str == "D33_2D_HPS"))
                                                    {
                                                        xTrans = -141.5F;
                                                        yTrans = 134.5F;
                                                        scale = 1F;
                                                        rotation = 90F;
                                                        stream = GetStream(Resources.D33_2D_HPS);
                                                    }
                                                    else
                                                    {
                                                        // The D33 2D HPS keys with focal suffixes differ
                                                        // only slightly in xTrans: -141 for F254, and -141.1
                                                        // for F413, F510 and F500_SM, all with yTrans 134.5.
                                                        if ((str == "D33_2D_HPS_F254_MM_110MM_1064"))
                                                        {
                                                            xTrans = -141F;
                                                            yTrans = 134.5F;
                                                            scale = 1F;
                                                            rotation = 90F;
                                                            stream = GetStream(Resources.D33_2D_HPS_F254_MM_110mm_1064);
                                                        }
                                                        else
                                                        {
                                                            if ((str == "D33_2D_HPS_F413_MM_200MM_1064"))
                                                            {
                                                                xTrans = -141.1F;
                                                                yTrans = 134.5F;
                                                                scale = 1F;
                                                                rotation = 90F;
                                                                stream = GetStream(Resources.D33_2D_HPS_F413_MM_200mm_1064);
                                                            }
                                                            else
                                                            {
                                                                if ((str == "D33_2D_HPS_F510_MM_250MM_1064"))
                                                                {
                                                                    xTrans = -141.1F;
                                                                    yTrans = 134.5F;
                                                                    scale = 1F;
                                                                    rotation = 90F;
                                                                    stream = GetStream(Resources.D33_2D_HPS_F510_MM_250mm_1064);
                                                                }
                                                                else
                                                                {
                                                                    // F500_SM gets the same placement as F413_MM and
                                                                    // F510_MM even though its key says SM rather than
                                                                    // MM; values are set per key and are never derived
                                                                    // from parts of the name.
                                                                    if ((str == "D33_2D_HPS_F500_SM_250MM_1064"))
                                                                    {
                                                                        xTrans = -141.1F;
                                                                        yTrans = 134.5F;
                                                                        scale = 1F;
                                                                        rotation = 90F;
                                                                        stream = GetStream(Resources.D33_2D_HPS_F500_SM_250mm_1064);
                                                                    }
                                                                    else
                                                                    {
                                                                        // Both D20 keys, F260 and F500, use xTrans -122.5
                                                                        // and yTrans 114.2 with rotation 90 and scale 1.
                                                                        if ((str == "D20_2D_HPS_F260_SM_112MM_1064"))
                                                                        {
                                                                            xTrans = -122.5F;
                                                                            yTrans = 114.2F;
                                                                            scale = 1F;
                                                                            rotation = 90F;
                                                                            stream = GetStream(Resources.D20_2D_HPS_F260_SM_112mm_1064);
                                                                        }
                                                                        else
                                                                        {
                                                                            if ((str == "D20_2D_HPS_F500_SM_250MM_1064"))
                                                                            {
                                                                                xTrans = -122.5F;
                                                                                yTrans = 114.2F;
                                                                                scale = 1F;
                                                                                rotation = 90F;
                                                                                stream = GetStream(Resources.D20_2D_HPS_F500_SM_250mm_1064);
                                                                            }
                                                                            else
                                                                            {
                                                                                // F405_SM and F505_SM use yTrans 133.9 with xTrans
                                                                                // -141.4 and -143.9 respectively; -143.9 is the most
                                                                                // negative xTrans of any named entry.
                                                                                if ((str == "D33_2D_HPS_F405_SM_200MM_1064"))
                                                                                {
                                                                                    xTrans = -141.4F;
                                                                                    yTrans = 133.9F;
                                                                                    scale = 1F;
                                                                                    rotation = 90F;
                                                                                    stream = GetStream(Resources.D33_2D_HPS_F405_SM_200mm_1064);
                                                                                }
                                                                                else
                                                                                {
                                                                                    if ((str == "D33_2D_HPS_F505_SM_270MM_1064"))
                                                                                    {
                                                                                        xTrans = -143.9F;
                                                                                        yTrans = 133.9F;
                                                                                        scale = 1F;
                                                                                        rotation = 90F;
                                                                                        stream = GetStream(Resources.D33_2D_HPS_F505_SM_270mm_1064);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // The 2D and 3D keys differ only in that part of the
                                                                                        // name, so a 3D name selects its own resource even
                                                                                        // when its focal suffix matches a 2D key. Most 3D
                                                                                        // entries share xTrans -141.5 and yTrans 133.9;
                                                                                        // F505_MM is the exception with -143.5 and 134.
                                                                                        if ((str == "D33_3D_HPS_F254_MM_110MM_1064"))
                                                                                        {
                                                                                            xTrans = -141.5F;
                                                                                            yTrans = 133.9F;
                                                                                            scale = 1F;
                                                                                            rotation = 90F;
                                                                                            stream = GetStream(Resources.D33_3D_HPS_F254_MM_110mm_1064);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if ((str == "D33_3D_HPS_F405_MM_200MM_1064"))
                                                                                            {
                                                                                                xTrans = -141.5F;
                                                                                                yTrans = 133.9F;
                                                                                                scale = 1F;
                                                                                                rotation = 90F;
                                                                                                stream = GetStream(Resources.D33_3D_HPS_F405_MM_200mm_1064);
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if ((str == "D33_3D_HPS_F413_MM_200MM_1064"))
                                                                                                {
                                                                                                    xTrans = -141.5F;
                                                                                                    yTrans = 133.9F;
                                                                                                    scale = 1F;
                                                                                                    rotation = 90F;
                                                                                                    stream = GetStream(Resources.D33_3D_HPS_F413_MM_200mm_1064);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if ((str == "D33_3D_HPS_F500_MM_250MM_1064"))
                                                                                                    {
                                                                                                        xTrans = -141.5F;
                                                                                                        yTrans = 133.9F;
                                                                                                        scale = 1F;
                                                                                                        rotation = 90F;
                                                                                                        stream = GetStream(Resources.D33_3D_HPS_F500_MM_250mm_1064);
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if ((str == "D33_3D_HPS_F505_MM_270MM_1064"))
                                                                                                        {
                                                                                                            xTrans = -143.5F;
                                                                                                            yTrans = 134F;
                                                                                                            scale = 1F;
                                                                                                            rotation = 90F;
                                                                                                            stream = GetStream(Resources.D33_3D_HPS_F505_MM_270mm_1064);
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            // Last key in the chain; a name that fails this test
                                                                                                            // leaves stream null and goes to the default block.
                                                                                                            if ((str == "D33_3D_HPS_F510_MM_250MM_1064"))
                                                                                                            {
                                                                                                                xTrans = -141.5F;
                                                                                                                yTrans = 133.9F;
                                                                                                                scale = 1F;
                                                                                                                rotation = 90F;
                                                                                                                stream = GetStream(Resources.D33_3D_HPS_F510_MM_250mm_1064);
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached with stream still null for every name not listed above, including null,
            // empty, and names with extra spaces, since the input is never trimmed.
            if ((stream == null))
            {
                // Default placement for the ScannerModel resource: xTrans -165.48, yTrans 129.5
                // and rotation 90, set only here and used only when no key matched.
                xTrans = -165.48F;
                yTrans = 129.5F;
                // Scale 30 is the only scale other than 1 anywhere in the method, so it is the one
                // output that always sets the default model apart from a matched one.
                scale = 30F;
                rotation = 90F;
                // The default model is wrapped the same way as a matched one, so the returned
                // stream carries no sign of whether the name was recognised; only the output
                // values differ.
                stream = GetStream(Resources.ScannerModel);
            }
            // The stream starts at position 0 and is created anew on each call; the method keeps
            // no reference to it, so disposing it is up to the caller.
            return stream;
        }
        
        /// <summary>
        /// Wraps the resource bytes in a MemoryStream that reads directly from the given array.
        /// Passing false for writable makes Write and SetLength throw NotSupportedException, so the
        /// model data cannot be changed through the returned stream.
        /// </summary>
        private static System.IO.Stream GetStream(byte[] data)
        {
            return new MemoryStream(data, false);
        }
    }
}

using System;

namespace Examples
{
    /// <summary>022 HeadModelsData: the model stream and its placement for a head model name.</summary>
    public static class HeadModelsDataExample
    {
        public static void Run(string[] args)
        {
            foreach (string model in args.Length > 0 ? args : new[] { "2D_MP_163mm", "D33_3D_HPS_F510_MM_250mm_1064", "unknown head" })
            {
                float x, y, rotation, scale;
                using (var stream = HeadModelsData.HeadModelsData.GetData(model, out x, out y, out rotation, out scale))
                {
                    Console.WriteLine("{0}: {1} bytes, placed at ({2}, {3}), rotated {4}, scale {5}", model, stream.Length, x, y, rotation, scale);
                }
            }
        }
    }
}

using System.Collections.Generic;
using System.IO;
using ZeroConfNetwork;

namespace ZenroFen.Model
{
    /// <summary>
    /// The packages installed on a controller, read from its RPM list (one package a line, "Done." closes it).
    /// </summary>
    public class RpmData : ControllerConfiguration
    {
        public List<string> PackageVersions { get; private set; } = new List<string>();

        public RpmData(ZeroConfDeviceInfo laserInfo) : base(laserInfo)
        {
        }

        /// <summary>
        /// Reads the RPM list.
        /// </summary>
        /// <returns>true when there was no list to read.</returns>
        public bool ParseRpmData(MemoryStream stream)
        {
            PackageVersions = new List<string>();
            if (stream == null)
            {
                return true;
            }

            stream.Position = 0;
            using (StreamReader sr = new StreamReader(stream))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine().Trim();
                    if (!string.IsNullOrEmpty(line) && !line.Equals("Done."))
                    {
                        PackageVersions.Add(line);
                    }
                }
            }

            return false;
        }
    }
}

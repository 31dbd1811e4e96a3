using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using NLog;
using ZeroConfNetwork;

namespace ZenroFen.Model
{
    /// <summary>
    /// The software versions of a controller, read from its part record (XML, one element per part
    /// with Part, Version and Description given as attributes or child elements).
    /// </summary>
    public class VersionData : ControllerConfiguration
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public List<VersionDataItem> VersionInfo { get; private set; } = new List<VersionDataItem>();

        public VersionData(ZeroConfDeviceInfo laserInfo) : base(laserInfo)
        {
        }

        /// <summary>
        /// Reads the part record.
        /// </summary>
        /// <returns>true when the record could not be read.</returns>
        public bool ParseVersionData(MemoryStream stream)
        {
            VersionInfo = new List<VersionDataItem>();
            if (stream == null)
            {
                return true;
            }

            try
            {
                stream.Position = 0;
                XDocument document = XDocument.Load(stream);
                foreach (XElement element in document.Descendants())
                {
                    string part = Field(element, "Part");
                    if (part != null)
                    {
                        VersionInfo.Add(new VersionDataItem { Part = part, Version = Field(element, "Version") ?? string.Empty, Description = Field(element, "Description") ?? string.Empty });
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(PrependHostInfo(e));
                return true;
            }

            return false;
        }

        private static string Field(XElement element, string name)
        {
            return element.Attribute(name)?.Value ?? element.Element(name)?.Value.Trim();
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using ZeroConfNetwork;

namespace ZenroFen.Model
{
    /// <summary>
    /// The controllers seen on the network (by Zeroconf) and those only known by their files on this PC.
    /// </summary>
    public class Controllers
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private const string controllerFilesOnPcFolder = @"C:\ProgramData\ZALMETO\ScanPack\";
        private const string dotLocal = ".local";

        public List<ControllerEnvironment> AllControllers { get; private set; } = new List<ControllerEnvironment>();
        public List<ControllerEnvironment> DisconnectedControllers { get; private set; } = new List<ControllerEnvironment>();

        /// <summary>
        /// Finds the visible controllers and gathers their versions, file names, web page information and files on this PC.
        /// </summary>
        public void FindAllControllers(string directory)
        {
            ZeroConf zeroConf = new ZeroConf(new LoggingWindowNLogAdapter(logger));
            zeroConf.GetBonjourInfo();
            AllControllers = (zeroConf.ZeroConfDevices ?? new List<ZeroConfDeviceInfo>()).Select(x => new ControllerEnvironment(x)).ToList();
            logger.Info($"Visible controllers: {AllControllers.Count}");

            EvrariaControllerEnvironment.Parallelize(null, AllControllers, o => o?.Name, ce =>
            {
                ce.GetVersionInfo(directory);
                ce.GetAllFiles(directory);
                ce.GetWebPageInfo();
                ce.GetAllLaserFilesOnPc();
            });
        }

        /// <summary>
        /// Finds the controllers that have files on this PC but are not visible now.
        /// </summary>
        public void FindAllDisconnectedControllers()
        {
            DisconnectedControllers = new List<ControllerEnvironment>();
            try
            {
                foreach (string folder in Directory.GetDirectories(controllerFilesOnPcFolder, "*" + dotLocal))
                {
                    string id = Path.GetFileName(folder);
                    id = id.Substring(0, id.Length - dotLocal.Length);
                    if (!AllControllers.Any(x => string.Equals(x.Name, id, StringComparison.OrdinalIgnoreCase)))
                    {
                        ControllerEnvironment controllerEnvironment = new ControllerEnvironment(new ZeroConfDeviceInfo(id));
                        controllerEnvironment.GetAllLaserFilesOnPc();
                        DisconnectedControllers.Add(controllerEnvironment);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
    }
}

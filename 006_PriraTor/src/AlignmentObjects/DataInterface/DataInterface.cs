/*
 * Holds the configuration the alignment code reads. CameraProperties holds camera settings with
 * their defaults, and AOConfiguration bundles them with scanner settings and transforms. The
 * DataInterface singleton keeps that configuration together with the static company and product
 * names used for path creation and the image database. Configuration stays null until Initialize
 * or its setter assigns it. Initialize overwrites each name only when a non-empty one is supplied
 * and then marks the instance Initialized. CameraProperties also keeps one process-wide ArenaNET
 * system object, opened on first read, and DataInterface exposes a static event that is raised
 * when an alignment object is edited.
 */
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.EVRARIACommon;
using PriraTor.EVRARIACommon.Events;
using System;
using System.ComponentModel;
using System.Drawing;

namespace PriraTor.AlignmentObjects.DataInterface
{
    /// <summary>
    /// Camera related preferences operated on by the <see cref="DataInterface"/>
    /// </summary>
    public class CameraProperties
    {
        /// <summary>
        /// The shared camera system, opened on first use
        /// </summary>
        public static object CameraSystemObject
        {
            get
            {
                // Opened on the first read and reused afterwards. Assigning null makes the next
                // read open a new system.
                if (_cameraSystemObject == null)
                {
                    _cameraSystemObject = ArenaNET.Arena.OpenSystem();
                }
                return _cameraSystemObject;
            }
            set
            {
                _cameraSystemObject = value;
            }
        }

        public CameraTypes CameraType { get; set; }

        public string IPAddress { get; set; }

        public int Binning { get; set; }

        public bool HardwareTrigger { get; set; }

        public bool FlipVertical { get; set; }

        public bool FlipHorizontal { get; set; }

        public SizeF FOV { get; set; }

        public SizeF Pixels { get; set; }

        public float CameraRotation { get; set; }

        /// <summary>
        /// Static, so every CameraProperties instance shares one system object.
        /// </summary>
        private static object _cameraSystemObject { get; set; }

        public string ConnectedCameraModelName { get; set; }

        public bool CalibrationMode { get; set; }

        public float CalibratedMaxFOVWidthMm { get; set; }

        public float CalibratedMaxFOVHeightMm { get; set; }

        public int UserCropWidthPx { get; set; }

        public int UserCropHeightPx { get; set; }

        public SizeF Scale { get; set; } = new SizeF(1f, 1f);

        public SizeF Offset { get; set; } = new SizeF(0f, 0f);

        public double Gain { get; set; } = 128d;

        public double ExposureTime { get; set; } = 6000d;

        public float PrimaryTriggerDelay { get; set; } = 0.02f;

        public float ScanTriggerDelay { get; set; } = 0.1f;

        public float LiveViewTriggerDelay { get; set; } = 0.2f;

        public float MaxDBSizeGB { get; set; } = 1f;

        public uint CameraCaptureTimeoutMs { get; set; } = 5000u;

        /// <summary>
        /// Scan captures get a longer default timeout (20000 ms) than ordinary captures (5000 ms).
        /// </summary>
        public uint CameraCaptureScanTimeoutMs { get; set; } = 20000u;
    }

    /// <summary>
    /// Configuration passed to the <see cref="DataInterface"/>
    /// </summary>
    public class AOConfiguration : DisposeBase
    {
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CameraProperties CameraProperties { get; set; }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ScannerProperties ScannerProperties { get; set; }

        public BindableTransform[] Transforms { get; set; }
    }

    /// <summary>
    /// Shared access point to the alignment configuration
    /// </summary>
    public class DataInterface : Singleton<DataInterface>
    {
        /// <summary>
        /// Internal backing delegate, so code in this assembly can raise the event. It is null
        /// while nobody is subscribed, so callers raising it have to check before invoking.
        /// </summary>
        internal static GenericDelegate<string> alignmentObjectEdited;

        public AOConfiguration Configuration { get; set; }

        internal bool Initialized { get; set; }

        public static string CompanyNameForAccessiblePathCreationAndImageDatabasePath { get; set; }

        public static string ProductNameForAccessiblePathCreationAndImageDatabasePath { get; set; }

        /// <summary>
        /// Raised when an alignment object has been edited
        /// </summary>
        public static event GenericDelegate<string> AlignmentObjectEdited
        {
            add
            {
                alignmentObjectEdited += value;
            }
            remove
            {
                alignmentObjectEdited -= value;
            }
        }

        /// <summary>
        /// The names are static, so every construction resets them to these defaults and overwrites
        /// any values set earlier.
        /// </summary>
        public DataInterface()
        {
            CompanyNameForAccessiblePathCreationAndImageDatabasePath = "ZALMETO";
            ProductNameForAccessiblePathCreationAndImageDatabasePath = "EVRARIAScan";
        }

        /// <summary>
        /// Runs the action only when the argument is not empty
        /// </summary>
        private void ConditionallySet(string argumentToProcess, Action act)
        {
            // A null or empty argument, or a null action, skips the call. This is why Initialize
            // never clears a name.
            if (!string.IsNullOrEmpty(argumentToProcess) && act != null)
            {
                act.Invoke();
            }
        }

        /// <summary>
        /// Stores the configuration and, when supplied, the company and product names
        /// </summary>
        public bool Initialize(AOConfiguration config, string companyName = null, string productName = null)
        {
            // result is never set to false, so Initialize always returns true.
            bool result = true;

            ConditionallySet(companyName, () =>
            {
                CompanyNameForAccessiblePathCreationAndImageDatabasePath = companyName;
            });
            ConditionallySet(productName, () =>
            {
                ProductNameForAccessiblePathCreationAndImageDatabasePath = productName;
            });

            // config is stored as given, including null.
            Configuration = config;
            Initialized = true;

            return result;
        }
    }
}

/*
 * Base for all sensor components, which feed images into the alignment chain. Primary execution
 * has two paths: with DatabaseOverrideEnabled it reports a stored override bitmap through
 * ImageCaptured, or an error result when none is set; otherwise it queues scanner commands once
 * until the queued flag is reset. Subclasses call this first and return early under an override. A
 * static checkerboard image sized to the camera marks invalid output and is shared by every
 * sensor; it is built when the type initializes and rebuilt only when the camera pixel size
 * changes.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    /// <summary>
    /// A component that represents the concept of a sensor.
    /// </summary>
    [Serializable]
    public abstract class SensorComponent : AlignmentComponent, IInputEntity, IDeserializationCallback
    {
        /// <summary>
        /// Fallback size for the invalid-image checkerboard when the capture controller reports no
        /// camera pixel size.
        /// </summary>
        private const int InvalidBitmapInfoWidthDefault = 1440;
        private const int InvalidBitmapInfoHeightDefault = 1080;
        /// <summary>
        /// Edge length in pixels of each checkerboard square.
        /// </summary>
        private const int InvalidBitmapInfoCheckerTileSize = 32;
        internal const uint FrameUnset = 0;

        /// <summary>
        /// Shared by all sensor instances; replaced and disposed by BuildInvalidBitmapInfo when the
        /// camera size changes.
        /// </summary>
        private static BitmapInfo _invalidBitmapInfo;
        /// <summary>
        /// Size the shared image was last built for, compared to skip a rebuild.
        /// </summary>
        private static System.Drawing.Size _invalidBitmapInfoBuiltSize;
        /// <summary>
        /// Guards against queuing scanner commands twice in one run; cleared by
        /// ResetSensorCommandsQueued and after deserialization.
        /// </summary>
        [NonSerialized] protected bool sensorCommandsQueued;
        internal static BitmapInfo InvalidBitmapInfo => _invalidBitmapInfo;

        /// <summary>
        /// The attribute targets the backing field, so a deserialized sensor always starts with the
        /// override off.
        /// </summary>
        [field: NonSerialized]
        public bool DatabaseOverrideEnabled { get; set; }

        /// <summary>
        /// Set through SetNextBitmapInfoOverride; not serialized, so it is lost on save and load.
        /// </summary>
        [Browsable(false)]
        [field: NonSerialized]
        public BitmapInfo DBBitmapOverride { get; set; }

        /// <summary>
        /// Serialized with the component, but DuplicateComponent clears it on the copy.
        /// </summary>
        [Browsable(false)]
        public BitmapInfo MasterImage { get; set; }

        /// <summary>
        /// Gets or sets whether to overrite the the sensors output with the MasterImage.
        /// </summary>
        public bool OverrideWithMasterImage { get; set; }

        /// <summary>
        /// Runs once before first use of the type, so the invalid image exists before any sensor
        /// executes; it depends on the DataCaptureController singleton being reachable at that
        /// point.
        /// </summary>
        static SensorComponent()
        {
            BuildInvalidBitmapInfo();
        }

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public SensorComponent() : base()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">name for the alignment component.</param>
        public SensorComponent(string name)
            : base(name)
        {
            Initialize();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name for the component</param>
        /// <param name="guid">guid for the component.</param>
        public SensorComponent(string name, Guid guid)
            : base(name, guid)
        {
            Initialize();
        }

        /// <summary>
        /// Shared by all three constructors so every sensor starts with nothing queued and with the
        /// Sensor component type.
        /// </summary>
        private void Initialize()
        {
            sensorCommandsQueued = false;
            ComponentType = AlignmentComponentTypes.Sensor;
        }

        /// <summary>
        /// Stores a clone, so later changes to the caller's bitmap do not reach the override; null
        /// clears it.
        /// </summary>
        public void SetNextBitmapInfoOverride(BitmapInfo bitmapInfo)
        {
            if (bitmapInfo != null)
            {
                DBBitmapOverride = bitmapInfo.Clone();
            }
            else
            {
                DBBitmapOverride = null;
            }
        }

        /// <summary>
        /// Under an override, a stored bitmap is reported as a successful capture; with none, the
        /// result carries VISION_NO_DB_MATCH, a null image and the override-failed message. Either
        /// way the method returns before any scanner commands are queued.
        /// </summary>
        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, System.Threading.CancellationToken cancellationToken)
        {
            if (DatabaseOverrideEnabled)
            {
                if (DBBitmapOverride != null)
                {
                    ImageCaptured(DBBitmapOverride);
                }
                else
                {
                    ProcessingComponentResults2DParameters parameters = new ProcessingComponentResults2DParameters(
                        this,
                        inputResults.ToList(),
                        new Pose(0, 0, 0, 0, 0, 0),
                        null,
                        VISION_ECR.VISION_NO_DB_MATCH,
                        errorMessage: Properties.Resources.AOImageDatabase_DatabaseOverrideFailed);

                    ComponentResults = new ProcessingComponentResults2D(parameters);
                }

                return;
            }

            // Queues only when the flag is clear, so repeated executions in one run queue a single
            // set of commands.
            if (!sensorCommandsQueued)
            {
                QueueSensorScannerCommands();
            }
        }

        protected override void PreloadExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, System.Threading.CancellationToken cancellationToken)
        {
        }

        protected override bool ShouldRunPreload()
        {
            return false;
        }

        /// <summary>
        /// The base version only marks commands as queued; overrides that issue real commands rely
        /// on this call to set the flag.
        /// </summary>
        internal virtual void QueueSensorScannerCommands()
        {
            sensorCommandsQueued = true;
        }

        /// <summary>
        /// Default request has no points to check and false for its flag.
        /// </summary>
        protected internal virtual CanvasBoundsCheckRequest BuildBoundsCheckRequest()
        {
            return new CanvasBoundsCheckRequest(Array.Empty<Point3d>(), false);
        }

        /// <summary>
        /// Builds results from the component's InputResults property rather than an execution
        /// argument, with a zero pose and VISION_OK.
        /// </summary>
        internal virtual void ImageCaptured(BitmapInfo bitmapInfoToUse)
        {
            ProcessingComponentResults2DParameters parameters = new ProcessingComponentResults2DParameters(
                this,
                InputResults.ToList(),
                new Pose(0, 0, 0, 0, 0, 0),
                bitmapInfoToUse,
                VISION_ECR.VISION_OK,
                errorMessage: null);

            parameters.Bitmap = bitmapInfoToUse;
            ComponentResults = new ProcessingComponentResults2D(parameters);
        }

        public override void ResetComponentPrimaryExecution(bool fromUi = false)
        {
            base.ResetComponentPrimaryExecution(fromUi);
        }

        internal void ResetSensorCommandsQueued()
        {
            sensorCommandsQueued = false;
        }

        public override AlignmentComponent DuplicateComponent()
        {
            SensorComponent component = (SensorComponent)base.DuplicateComponent();
            component.MasterImage = null;
            return component;
        }

        /// <summary>
        /// Uses the camera pixel size when the controller reports one, otherwise 1440 by 1080. If
        /// an image already exists at that size it is kept; otherwise the old one is disposed
        /// before the new checkerboard replaces it.
        /// </summary>
        internal static void BuildInvalidBitmapInfo()
        {
            System.Drawing.Size? cameraPixelSize = Singleton<DataCaptureController>.Instance.CameraPixelSize;
            System.Drawing.Size size = cameraPixelSize ?? new System.Drawing.Size(InvalidBitmapInfoWidthDefault, InvalidBitmapInfoHeightDefault);

            if (_invalidBitmapInfo != null && _invalidBitmapInfoBuiltSize == size)
            {
                return;
            }

            _invalidBitmapInfo?.Dispose();
            _invalidBitmapInfo = new BitmapInfo(CreateInvalidCheckerboardMono8(size.Width, size.Height), size.Width, size.Height);
            _invalidBitmapInfoBuiltSize = size;
        }

        /// <summary>
        /// Builds a row-major Mono8 checkerboard of 32-pixel squares and throws for a zero or
        /// negative dimension. A square is white (255) when the sum of its tile indices is even:
        /// pixel (0,0) is white, while pixel (40,10) has xTile 1 and yTile 0, an odd sum, so it is
        /// black.
        /// </summary>
        private static byte[] CreateInvalidCheckerboardMono8(int width, int height)
        {
            if (width <= 0) throw new ArgumentOutOfRangeException(nameof(width));
            if (height <= 0) throw new ArgumentOutOfRangeException(nameof(height));

            // width times height bytes with no row padding, filled in order by the running index
            // i.
            byte[] data = new byte[width * height];
            int i = 0;
            for (int y = 0; y < height; y++)
            {
                int yTile = y / InvalidBitmapInfoCheckerTileSize;

                for (int x = 0; x < width; x++)
                {
                    int xTile = x / InvalidBitmapInfoCheckerTileSize;
                    bool isWhite = ((yTile + xTile) & 1) == 0;
                    data[i++] = isWhite ? (byte)255 : (byte)0;
                }
            }

            return data;
        }

        /// <summary>
        /// Runs after deserialization so a reloaded sensor is free to queue scanner commands again.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            sensorCommandsQueued = false;
        }
    }
}

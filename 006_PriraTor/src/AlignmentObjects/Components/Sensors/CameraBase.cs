/*
 * Defines the common shape of a camera sensor: abstract connect, capture, trigger, streaming and
 * capture-setting operations that each concrete camera supplies. It also holds shared
 * configuration, which Create validates and copies from a CameraProperties record. Connection
 * changes are reported through the CameraConnected and CameraDisconnected events, raised via
 * OnConnected and OnDisconnected. ImageCaptureSettings carries the gain and exposure values passed
 * by reference to SetImageCaptureSettings, with defaults of 20 and 5000.
 */
using System;
using System.Drawing;

using PriraTor.EVRARIACommon;
using PriraTor.EVRARIACommon.Events;
using PriraTor.AlignmentObjects.DataInterface;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    internal abstract class CameraBase : DisposeBase
    {
        public const string UnknownCameraFirmwareVersion = "Unknown";
        /// <summary>
        /// Only Create sets this to true, after validation passes; nothing here resets it.
        /// </summary>
        internal bool isCreated = false;
        public string IPAddress { get; set; }
        public int Binning { get; set; }
        public bool HardwareTrigger { get; set; }
        public bool FlipVertical { get; set; }
        public bool FlipHorizontal { get; set; }
        public bool CalibrationMode { get; set; }
        public SizeF FOVSize { get; set; }
        public Size? PixelSize { get; set; }
        public bool IsConnected { get; set; }

        public event GenericDelegate CameraConnected;
        public event GenericDelegate CameraDisconnected;

        public abstract bool Connect();
        public abstract bool Disconnect();

        public abstract Bitmap CaptureFrame();

        public abstract bool TriggerCapture();

        public abstract bool SetTriggerSource(bool hardwareTrigger);

        public abstract bool StartLiveStream();

        public abstract bool SetSingleFrameAcquisitionMode(bool singleFrame);

        public abstract bool StopLiveStream(bool hardwareTrigger);

        public abstract bool SetImageCaptureSettings(ref ImageCaptureSettings imageCaptureSettings);
        public abstract void GetImageCaptureSettingsMinAndMax(out double gainMin, out double gainMax, out double expMin, out double expMax);

		public abstract bool SetBufferHandlingMode(BufferHandlingMode bufferHandlingMode);

		/// <summary>
		/// Throws ArgumentException for a null or empty IP address or a binning of zero or less,
		/// before any property changes, so a failed call leaves the earlier settings in place.
		/// Otherwise it copies the settings and returns true. PixelSize and IsConnected are not
		/// touched.
		/// </summary>
		public virtual bool Create(CameraProperties cp)
        {
            bool result = true;

            // some common tests
            if (string.IsNullOrEmpty(cp.IPAddress))
            {
                throw new ArgumentException("IPAddress");
            }

            if (cp.Binning <= 0)
            {
                throw new ArgumentException("Binning");
            }

            IPAddress = cp.IPAddress;
            Binning = cp.Binning;
            HardwareTrigger = cp.HardwareTrigger;
            FlipVertical = cp.FlipVertical;
            FlipHorizontal = cp.FlipHorizontal;
            FOVSize = cp.FOV;
            CalibrationMode = cp.CalibrationMode;

            isCreated = true;

            return result;        
        }

        internal void OnConnected()
        {
            // With no subscribers the event is null, so raising it is skipped.
            if (CameraConnected != null)
            {
                CameraConnected();
            }
        }

        internal void OnDisconnected()
        {
            if (CameraDisconnected != null)
            {
                CameraDisconnected();
            }
        }

        /// <summary>
        /// By default this just reports the IsConnected flag; a derived camera can override it to
        /// ask the device itself.
        /// </summary>
        public virtual bool IsPhysicallyConnected()
        {
            return IsConnected;
        }

        public abstract string GetFirmwareVersion();

        internal abstract Version MinimumCameraFirmwareVersion { get; }

        internal Bitmap LastCapturedFrame { get; set; }

        /// <summary>
        /// This is a public delegate field rather than an event, so any caller can replace or
        /// invoke it directly, unlike CameraConnected and CameraDisconnected.
        /// </summary>
        public EVRARIACommon.Events.GenericDelegate<PriraTor.AlignmentObjects.AlignmentComponentResults.BitmapInfo, bool> CameraImageCapturedEvent;
    }

    [Serializable]
    public class ImageCaptureSettings
    {
        [DisplayNameLocalizedML(typeof(Properties.Resources), "ImageCaptureSettingsGain"), DescriptionLocalizedML(typeof(Properties.Resources), "ImageCaptureSettingsGainDescription")]
        public double Gain { get; set; } = 20;

        [DisplayNameLocalizedML(typeof(Properties.Resources), "ImageCaptureSettingsExposureTime"), DescriptionLocalizedML(typeof(Properties.Resources), "ImageCaptureSettingsExposureTimeDescription")]
        public double ExposureTime { get; set; } = 5000;
    }
}

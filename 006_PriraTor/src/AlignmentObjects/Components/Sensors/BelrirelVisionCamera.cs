using ArenaNET;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
  internal class BelrirelVisionCamera : CameraBase
  {
    #region Static Fields/Properties

    private struct CapturedFrameData
    {
      public byte[] PixelData;       // Pooled buffer; null if IsIncomplete is true.
      public bool IsIncomplete;
    }

    private const string MinimumTRICameraFirmwareVersionStr = "1.127.0.0";

    private const string MinimumTRXCameraFirmwareVersionStr = "1.28.0.0";
    private const int ReceiveBufferTimeoutMs = 200;

    private const int BufferStreams = 100;

    // GigE Vision-over-RDMA device model for which the GigE TL Feature
    // 'GenDCStreamingStatus' is present and the DeviceStreamProtocol
    // must be selected before starting a stream.
    private const string ModelTRX051SM = "TRX051S-M";

    // Fixed camera ROI for TRX051S-M (Sony IMX273) reported by manufacturer.
    // Values below are in sensor pixels at binning=1; ConfigureCameraROI scales by binning.
    private const int ROI_TRX051SM_OffsetX = 320;
    private const int ROI_TRX051SM_OffsetY = 352;
    private const int ROI_TRX051SM_Width = 1792;
    private const int ROI_TRX051SM_Height = 1344;

    #endregion Static Fields/Properties

    #region Private Fields

    private IDevice device;
    // Model name of the physically connected camera (e.g., "TRX.S051C").
    // Populated from the GigE Vision discovery record ModelName field.
    private string connectedModelName;

    private AutoResetEvent waitCompleteEvent;
    private Thread receiveBufferThread;
    private Thread processingThread;
    private volatile bool liveStreamMode;
    private bool keepRunning = true;
    // Reentrancy guard for Disconnect(). Disconnect can be invoked from multiple threads
    // concurrently; Arena.CloseSystem and two-phase teardown must only run once.
    private int disconnectInProgress;

    private ConcurrentQueue<CapturedFrameData> captureQueue;

    // Pool of reusable pixel buffers. Each capture rents a buffer from the pool (or allocates if empty),
    // copies the GenICam stream buffer data into it, re-queues the stream buffer immediately, and enqueues
    // the pooled buffer for background processing. Buffers come back to the pool through ReturnToPool()
    // when the BitmapInfo built on them releases them. This keeps stream buffers moving and lets us avoid
    // per-frame allocations.
    private const int PixelBufferPoolCapacity = 3;
    private readonly byte[][] pixelBufferPool = new byte[PixelBufferPoolCapacity][];
    private int expectedPixelBufferSize;
    private Action<byte[]> returnToPoolCallback;

    // Camera pixel dimensions (after user crop applied)
    private int cameraPixelWidth;
    private int cameraPixelHeight;

    // Full sensor dimensions (before user crop, captured during ConfigureCameraROI)
    private int fullSensorPixelWidth;
    private int fullSensorPixelHeight;

    #endregion Private Fields

    #region Constructors

    public BelrirelVisionCamera()
    {
    }

    #endregion Constructors

    /// <summary>
    /// Wire up the two threads in capture mode (receive buffer + processing) that feed
    /// CameraImageCaptured.
    /// </summary>
    private void StartCaptureThreads()
    {
      keepRunning = true;
      receiveBufferThread = new Thread(this.ReceiveBufferThread)
      {
        IsBackground = true,
        Name = "BelrirelVisionCamera Receive Buffer Thread"
      };
      receiveBufferThread.Start();

      processingThread = new Thread(this.ProcessCaptureQueue)
      {
        IsBackground = true,
        Name = "BelrirelVisionCamera Processing Thread"
      };
      processingThread.Start();
    }

    #region Overrides of CameraBase

    public override Bitmap CaptureFrame()
    {
      waitCompleteEvent = new AutoResetEvent(false);

      waitCompleteEvent.Reset();
      if (!TriggerCapture())
      {
        waitCompleteEvent = null;
        return null;
      }

      waitCompleteEvent.WaitOne();
      waitCompleteEvent = null;

      return LastCapturedFrame;
    }

    public override bool TriggerCapture()
    {
      try
      {
        IBoolean trigArmed = (IBoolean)device.NodeMap.GetNode("TriggerArmed");
        SpinWait sw = new SpinWait();
        while (!trigArmed.Value)
          sw.SpinOnce();

        ICommand trigSoftware = (ICommand)device.NodeMap.GetNode("TriggerSoftware");
        trigSoftware.Execute();
        return true;
      }
      catch (ArenaNET.TimeoutException)
        {
            Disconnect();
            return false;
        }
    }

    /// <summary>
    /// This thread only polls the GenICam stream, copies pixel data into a pool buffer,
    /// re-queues the stream buffer immediately, and hands the work to the processing thread.
    /// Keeping this thread free of AlignmentProcessing lets it re-queue buffers as fast as the
    /// camera produces them, so its fixed buffer pool never runs dry.
    /// </summary>
    private void ReceiveBufferThread()
    {
      while (keepRunning)
      {
        IBuffer buf = null;
        try
        {
          if (!TryGetBuffer(out buf))
          {
            Thread.Sleep(1);
            continue;
          }

          bool isIncomplete = buf.IsIncomplete;
          byte[] pooledBuffer = null;
          if (!isIncomplete)
          {
            int length = buf.DataArray.Length;
            pooledBuffer = RentFromPool(length);
            System.Buffer.BlockCopy(buf.DataArray, 0, pooledBuffer, 0, length);
          }

          device.RequeueBuffer(buf);
          buf = null;

          captureQueue.Enqueue(new CapturedFrameData { PixelData = pooledBuffer, IsIncomplete = isIncomplete });
        }
        finally
        {
          if (buf != null)
          {
            device.RequeueBuffer(buf);
            buf = null;
          }
        }
      }
    }

    /// <summary>
    /// Dedicated thread that owns the expensive per-frame work: BitmapInfo construction and the
    /// raise of CameraImageCaptured. The BitmapInfo hands its pixel buffer back to the pool
    /// through the return-to-pool callback when it releases it.
    /// </summary>
    private void ProcessCaptureQueue()
    {
      while (keepRunning)
      {
        if (captureQueue.TryDequeue(out CapturedFrameData frameData))
        {
          if (liveStreamMode)
          {
            // In live stream, only the most recent frame matters. Newer frames may have
            // been enqueued while we were off doing BitmapInfo / event-subscriber work, so
            // drain the queue and return buffers directly to the pool (no BitmapInfo alloc).
            while (captureQueue.TryDequeue(out CapturedFrameData newerFrame))
            {
              ReturnFrameDataToPool(frameData);
              frameData = newerFrame;
            }
          }

          BitmapInfo capturedFrame = null;
          if (!frameData.IsIncomplete && frameData.PixelData != null)
          {
            capturedFrame = new BitmapInfo(
              frameData.PixelData,
              cameraPixelWidth,
              cameraPixelHeight,
              BindableTransform.IDENTITY_TRANSFORM,
              true,
              returnToPoolCallback);
          }

          CameraImageCapturedEvent?.Invoke(capturedFrame, frameData.IsIncomplete);
          waitCompleteEvent?.Set();
        }
        else
        {
          Thread.Sleep(1);
        }
      }
    }

    private void ReturnFrameDataToPool(CapturedFrameData frameData)
    {
      if (frameData.PixelData != null)
        ReturnToPool(frameData.PixelData);
    }

    /// <summary>
    /// Attempts to dequeue a stream buffer with a bounded timeout.
    /// Returns false on timeout or when <see cref="keepRunning"/> has been cleared,
    /// which lets the caller's polling loop progress to its effective exit condition.
    /// </summary>
    private bool TryGetBuffer(out IBuffer buf)
    {
      if (!keepRunning || device == null)
      {
        buf = null;
        return false;
      }
        
      try
      {
        buf = device.GetBuffer(ReceiveBufferTimeoutMs);
        return true;
      }
      catch (ArenaNET.TimeoutException)
      {
        buf = null;
        return false;
      }
      catch (ArenaNET.InvalidArgumentException)
      {
        // Device was closed/torn down via CloseAndDestroy between our check and the call.
        // Getting here means the device is already gone — any ongoing Disconnect() is fine,
        // but if we're here it means a Close happened without going through Disconnect;
        // just bail out of the loop so the thread can exit cleanly.
        buf = null;
        keepRunning = false;
        return false;
      }
    }

    #region Get/Set

    public override string GetFirmwareVersion()
    {
      if (device == null)
        return UnknownCameraFirmwareVersion;

      if (device.NodeMap.GetNode("DeviceFirmwareVersion") is IString firmwareVersion
        && firmwareVersion.IsReadable)
      {
        return firmwareVersion.Value;
      }

      return UnknownCameraFirmwareVersion;
    }

    internal override Version MinimumCameraFirmwareVersion
    {
      get
      {
        if(this.connectedModelName == ModelTRX051SM)
        {
          return new Version(MinimumTRXCameraFirmwareVersionStr);
        }
        else
        {
          return new Version(MinimumTRICameraFirmwareVersionStr);
        }
      }
    }

    #endregion Get/Set

    public override bool Connect()
    {
      if (!isCreated)
        return false;

      if (IsConnected)
        return true;

      bool returnValue = false;
      try
      {
        ISystem system = DataInterface.CameraProperties.CameraSystemObject as ISystem;
        if (system == null)
          return false;

        system.UpdateDevices(100);
        IDeviceInfo deviceInfo = system.Devices.FirstOrDefault(d => d.IpAddressStr == IPAddress);

        // Repair the IP if the camera's DHCP address is off the adapter's subnet.
        deviceInfo = EnsureDeviceReachable(system, deviceInfo);
        if (deviceInfo != null)
        {
          // Capture the physical camera's model BEFORE creating the device. Use the GigE Vision
          // discovery record's ModelName — this queries the physical camera, not any node map,
          // so it's valid for cameras of every model type (e.g., TRX.S051C, TRX051S-M).
          // This must happen before CreateDevice because ConfigureCameraROI requires to know
          // what the camera is in order to set the correct ROI for the camera
          connectedModelName = deviceInfo.ModelName;

          Singleton<DataInterface.DataInterface>.Instance.Configuration
            .CameraProperties.ConnectedCameraModelName = connectedModelName;

          device = system.CreateDevice(deviceInfo);
          if (!device.IsConnected)
          {
            CloseAndDestroy();
            device = null;
            return false;
          }
          Configure();
          IsConnected = true;
          device.StartStream(BufferStreams);
          // Partial GetBuffer() for cameras in a 'no ready' state following Configure 
          keepRunning = true;
          WarmUpCapture();

          captureQueue = new ConcurrentQueue<CapturedFrameData>();
          StartCaptureThreads();

          OnConnected();

          returnValue = true;
        }
        else
        {
          device = null;
          returnValue = false;
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine($"BelrirelVisionCamera.Connect failed: {ex}");
        Disconnect();
        if (!IsConnected && device != null)
        {
          CloseAndDestroy();
          device = null;
        }
        returnValue = false;
      }

      return returnValue;
    }

    /// <summary>
    /// Trigger the camera once and discard the first frame
    /// </summary>
    private void WarmUpCapture()
    {
      try
      {
        // Ensure trigger source would be software
        SetEnum(device.NodeMap, "TriggerSource", "Software");

        // Software-trigger a single frame to wake the device out of its 'no ready' state.
        IBoolean trigArmed = (IBoolean)device.NodeMap.GetNode("TriggerArmed");
        SpinWait sw = new SpinWait();
        while (!trigArmed.Value) { sw.SpinOnce(); }
        ICommand trigSoftware = (ICommand)device.NodeMap.GetNode("TriggerSoftware");
        trigSoftware.Execute();

        if (TryGetBuffer(out IBuffer staleBuf))
        {
          // Drop the first post-wake frame without reading it.
          device.RequeueBuffer(staleBuf);
        }

        // Revert to the configured trigger source.
        SetTriggerSource(Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.HardwareTrigger);
      }
      catch (Exception) { /* warmup is best-effort; continue on any failure */ }
    }

    public override bool Disconnect()
    {
      // Reentrancy guard. Several callers can race here: the master's Connect-timeout handler,
      // the camera's own receive thread after detecting device loss in TryGetBuffer, and any
      // manual disconnect command. Arena.CloseSystem must only run once, and the
      // threads joined here must not be joined concurrently. CompareExchange gives the winner
      // exclusive ownership of the teardown; losers wait for completion and then return.
      if (Interlocked.CompareExchange(ref disconnectInProgress, 1, 0) != 0)
      {
        // Another Disconnect is already running. Wait until it finishes so the caller
        // observes a consistent post-disconnect state, then return without double-closing.
        while (Volatile.Read(ref disconnectInProgress) == 1)
          Thread.Sleep(10);
        return true;
      }

      try
      {
        if (!IsConnected)
          return true;

        keepRunning = false;

        receiveBufferThread?.Join();
        processingThread?.Join();

        if (device != null && IsDeviceAlive())
        {
          // StopStream can throw a LogicalErrorException when the device
          // has already been lost.
          try { device.StopStream(); } catch (ArenaNET.LogicalErrorException) { }
          ResetCameraROIToFullSensor();
        }

        CloseAndDestroy();

        IsConnected = false;
        device = null;

        OnDisconnected();
        return true;
      }
      finally
      {
        Volatile.Write(ref disconnectInProgress, 0);
      }
    }

    private void CloseAndDestroy()
    {
      if (DataInterface.CameraProperties.CameraSystemObject != null)
      {
        try
        {
          ISystem system = DataInterface.CameraProperties.CameraSystemObject as ISystem;
          if (system != null)
          {
            if (device != null)
            {
              system.DestroyDevice(device);
            }
            ArenaNET.Arena.CloseSystem(system);
          }
          DataInterface.CameraProperties.CameraSystemObject = null;
        }
        catch (Exception)
        {
        }

      }
    }

    private IDeviceInfo EnsureDeviceReachable(ISystem system, IDeviceInfo di)
    {
      if (di == null)
        return null;

      if (IsDeviceOnLocalSubnet(di))
        return di;

      // The camera's IP landed on a different subnet than any local adapter.
      // Re-IP the camera onto an unused address in the adapter's subnet,
      // then re-enumerate to pick up the new IpAddressStr for CreateDevice.
      ulong forcedIp, forcedMask, forcedGateway;
      long deviceMac = di.MacAddress;

      if (!TryComputeForceIpTarget(di, out forcedIp, out forcedMask, out forcedGateway))
        return di;

      try
      {
        system.ForceIp((ulong)deviceMac, forcedIp, forcedMask, forcedGateway);
      }
      catch (Exception)
      {
        return di;
      }

      for (int attempt = 0; attempt < 5; attempt++)
      {
        system.UpdateDevices(500);
        IDeviceInfo current = system.Devices.FirstOrDefault(d => d.MacAddress == deviceMac);
        if (current != null && IsDeviceOnLocalSubnet(current))
          return current;
        Thread.Sleep(ReceiveBufferTimeoutMs);
      }

      return system.Devices.FirstOrDefault(d => d.MacAddress == deviceMac) ?? di;
    }

    private static bool IsDeviceOnLocalSubnet(IDeviceInfo di)
    {
      IPAddress deviceAddr;
      if (!System.Net.IPAddress.TryParse(di.IpAddressStr, out deviceAddr))
        return false;

      uint deviceU = ToUInt32(deviceAddr);

      foreach (UnicastIPAddressInformation info in EnumerateLocalIPv4Unicast())
      {
        uint mask = ToUInt32(info.IPv4Mask);
        if (mask == 0)
          continue;
        if ((ToUInt32(info.Address) & mask) == (deviceU & mask))
          return true;
      }
      return false;
    }

    private static bool TryComputeForceIpTarget(
      IDeviceInfo di,
      out ulong forcedIp,
      out ulong forcedMask,
      out ulong forcedGateway)
    {
      forcedIp = 0;
      forcedMask = 0;
      forcedGateway = 0;

      IPAddress devAddr;
      uint deviceU = System.Net.IPAddress.TryParse(di.IpAddressStr, out devAddr) ? ToUInt32(devAddr) : 0u;

      foreach (UnicastIPAddressInformation info in EnumerateLocalIPv4Unicast())
      {
        uint mask = ToUInt32(info.IPv4Mask);
        if (mask == 0)
          continue;

        uint adapterU = ToUInt32(info.Address);
        uint networkBase = adapterU & mask;
        // Reuse the device's host bits if they fit inside our subnet; otherwise the adapter's neighbour address.
        uint candidate = networkBase | (deviceU & ~mask);
        uint broadcast = networkBase | ~mask;
        if (candidate == networkBase || candidate == broadcast || candidate == adapterU || (deviceU & ~mask) == 0)
          candidate = networkBase | ((adapterU & ~mask) ^ 1);
        if (candidate == adapterU || candidate == networkBase || candidate == broadcast)
          continue;

        forcedIp = candidate;
        forcedMask = mask;
        // Leave the gateway unset; the camera only talks on-link.
        forcedGateway = 0u;
        return true;
      }
      return false;
    }

    private static IEnumerable<UnicastIPAddressInformation> EnumerateLocalIPv4Unicast()
    {
      foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
      {
        if (nic.OperationalStatus != OperationalStatus.Up)
          continue;
        if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
          continue;

        foreach (UnicastIPAddressInformation info in nic.GetIPProperties().UnicastAddresses)
        {
          if (info.Address.AddressFamily != AddressFamily.InterNetwork)
            continue;
          yield return info;
        }
      }
    }

    private static uint ToUInt32(IPAddress address)
    {
      byte[] b = address.GetAddressBytes();
      if (b.Length != 4) return 0;
      return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | (uint)b[3];
    }

    private void Configure()
    {
      INodeMap nodeMap = device.NodeMap;
      INodeMap streamMap = device.TLStreamNodeMap;

      SetBool(streamMap, "StreamAutoNegotiatePacketSize", true);
      SetBool(streamMap, "StreamPacketResendEnable", true);

      bool modeSettingStatus = SetEnum(streamMap, "StreamBufferHandlingMode", "OldestFirst");
      if (!modeSettingStatus)
        Debugger.Break();

      // Required for cameras that run at 100G to prevent link throughput from saturating
      SetEnum(nodeMap, "DeviceLinkThroughputLimitMode", "On");

      // back to default stuff
      SetEnum(nodeMap, "PixelFormat", "Mono8");

      // Defaulting acquisition mode to continuous
      SetEnum(nodeMap, "AcquisitionMode", "Continuous");
      SetEnum(nodeMap, "TriggerSelector", "FrameStart");
      SetEnum(nodeMap, "TriggerMode", "On");
      SetEnum(nodeMap, "TriggerSource", "Software");
      SetEnum(nodeMap, "TriggerActivation", "RisingEdge");
      SetEnum(nodeMap, "TriggerOverlap", "PreviousFrame");
      SetEnum(nodeMap, "TransferControlMode", "Automatic");
      SetEnum(nodeMap, "ExposureAuto", "Off");
      SetEnum(nodeMap, "GainAuto", "Off");
      SetBool(nodeMap, "ReverseX", Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.FlipHorizontal);
      SetBool(nodeMap, "ReverseY", Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.FlipVertical);

      // Hardware Binning
      SetEnum(nodeMap, "BinningSelector", "Digital");
      SetEnum(nodeMap, "BinningVerticalMode", "Average");
      SetEnum(nodeMap, "BinningHorizontalMode", "Average");
      SetInteger(nodeMap, "BinningVertical", Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Binning);
      SetInteger(nodeMap, "BinningHorizontal", Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Binning);

      // Save latency - QOL
      SetEnum(nodeMap, "ISPClockSpeed", "Fast"); // Default to fast ISP

      // Set the frame rate follower. Disabling causes the camera to return a new frame as soon as it is ready
      // This setting can lead to timeouts in MeasureFOVSpeed
      SetBool(nodeMap, "AcquisitionFrameRateEnable", false);

      // Configure AOI
      int binning = (int)(nodeMap.GetNode("BinningVertical") as IInteger).Value;
      ConfigureCameraROI(binning);
      RecordFovSize();

      // Set settings from current configuration
      SetImageCaptureSettings();

      // Configure front IO lines
      ConfigureIoLines();

      // Based on alignment configuration
      SetTriggerSource(Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.HardwareTrigger);

      // Required for cameras that run at 100G to prevent link throughput from saturating
      SetEnum(nodeMap, "DeviceLinkThroughputLimitMode", "On");
      SetInteger(nodeMap, "DeviceLinkThroughputLimit", 500_000_000L);

      // TRX051S-M
      if (this.connectedModelName == ModelTRX051SM)
      {
// Environment checks
// Implementation copied from Arena GigE Vision-over-RDMA.cs
INode streamingStatusNode = device.NodeMap.GetNode("GenDCStreamingStatus");
string streamingStatus = ((IEnumeration)streamingStatusNode).Entry.Symbolic;
if (streamingStatus == "On")
{
    SetEnum(device.TLDeviceNodeMap, "DeviceStreamProtocol", "GVRSP");
    device.NodeMap.InvalidateNodes();

    SetEnum(device.NodeMap, "TransportStreamProtocol", "RDMA");
}
else
{
    //Need to do this to disable GevSCBWR from attempting to grab the SBC value - Framework 3.81 bug
    SetEnum(device.TLDeviceNodeMap, "DeviceStreamProtocol", "Automatic");
    device.NodeMap.InvalidateNodes();
}

      }

      // Save the camera configuration if it is different from the factory defaults
      SaveCameraConfiguration();
    }

    private void ConfigureCameraROI(int binning)
    {
      INodeMap nodeMap = device.NodeMap;
      DataInterface.CameraProperties camProps = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties;

      // Reset the area of interest to maximum frame size
      SetInteger(nodeMap, "OffsetX", 0);
      SetInteger(nodeMap, "OffsetY", 0);
      SetIntegerToMax(nodeMap, "Width");
      SetIntegerToMax(nodeMap, "Height");

      // Capture full sensor dimensions (before user crop) for scaling calibrated FOV
      fullSensorPixelWidth = (int)((IInteger)nodeMap.GetNode("Width")).Value;
      fullSensorPixelHeight = (int)((IInteger)nodeMap.GetNode("Height")).Value;

      // If the user has defined a custom ROI, then apply it.
      if (this.CalibrationMode == false && camProps.UserCropWidthPx > 0)
      {
        int cropWidth = camProps.UserCropWidthPx / binning;
        int cropHeight = camProps.UserCropHeightPx / binning;

        // Clamp to sensor limits and minimum resolution
        cropWidth = Math.Max(128 / binning, Math.Min(cropWidth, fullSensorPixelWidth));
        cropHeight = Math.Max(128 / binning, Math.Min(cropHeight, fullSensorPixelHeight));

        // Center the crop on the sensor
        int offsetX = (fullSensorPixelWidth - cropWidth) / 2;
        int offsetY = (fullSensorPixelHeight - cropHeight) / 2;

        // Set offsets to zero first so Width/Height can be set without constraint violations
        SetInteger(nodeMap, "OffsetX", 0);
        SetInteger(nodeMap, "OffsetY", 0);

        // Now apply the cropped Width/Height and offsets
        SetInteger(nodeMap, "Width", cropWidth);
        SetInteger(nodeMap, "Height", cropHeight);
        SetInteger(nodeMap, "OffsetX", offsetX);
        SetInteger(nodeMap, "OffsetY", offsetY);
      }
      else if (this.CalibrationMode == false)
      {
        SetInteger(nodeMap, "OffsetX", 0);
        SetInteger(nodeMap, "OffsetY", 0);

        // TRX051S-M (Sony IMX273): use the manufacturer-reported fixed ROI rather than
        // the full-array default. Values are defined at binning=1 and scaled by the
        // active binning so the output image maintains the same magnification and FOV.
        // Applied after the OffsetX/OffsetY reset above to avoid an out-of-range transient
        // on Width/Height when the previous offset sits near the sensor edge.
        if (connectedModelName == ModelTRX051SM)
        {
          int roiWidth = ROI_TRX051SM_Width / binning;
          int roiHeight = ROI_TRX051SM_Height / binning;
          int roiOffsetX = ROI_TRX051SM_OffsetX / binning;
          int roiOffsetY = ROI_TRX051SM_OffsetY / binning;
          SetInteger(nodeMap, "Width", roiWidth);
          SetInteger(nodeMap, "Height", roiHeight);
          SetInteger(nodeMap, "OffsetX", roiOffsetX);
          SetInteger(nodeMap, "OffsetY", roiOffsetY);
        }
        else
        {
          SetIntegerToMax(nodeMap, "Width");
          SetIntegerToMax(nodeMap, "Height");
        }
      }
    }


    private static bool SetIntegerToMax(INodeMap map, string name)
    {
      try
      {
        if (map.GetNode(name) is not IInteger node)
        {
          return false;
        }

        long max = node.Max;
        long inc = node.Inc;

        // Some cameras advertise Max values that aren't aligned with Inc. Snap to the
        // largest aligned value so the value we write matches what the camera reports back.
        if (inc > 1)
        {
          long remainder = (max - node.Min) % inc;
          if (remainder != 0)
          {
            long aligned = max - remainder;
            Trace.WriteLine($"SetIntegerToMax {name}: reported Max={max} is not increment-aligned with Min={node.Min}, Inc={inc}; writing {aligned} instead.");
            max = aligned;
          }
        }

        node.Value = max;
        return true;
      }
      catch (ArenaNET.TimeoutException) { return false; }
    }

    // Force the camera back to full-sensor readout. Called from Disconnect so the next
    // session doesn't inherit a leftover non-zero OffsetX/OffsetY from a previous session.
    private void ResetCameraROIToFullSensor()
    {
      try
      {
        INodeMap nodeMap = device.NodeMap;
        SetInteger(nodeMap, "OffsetX", 0);
        SetInteger(nodeMap, "OffsetY", 0);
        SetIntegerToMax(nodeMap, "Width");
        SetIntegerToMax(nodeMap, "Height");

        // Persist the reset so the camera's saved user set matches the defaults.
        SaveCameraConfiguration();
      }
      catch (Exception ex)
      {
        Trace.WriteLine($"ResetCameraROIToFullSensor failed: {ex.Message}");
      }
    }

    private void ConfigureIoLines()
    {
      INodeMap map = device.NodeMap;

      // Configure the default strobes on/off (active low)
      SetEnum(map, "LineSelector", "Line1");
      SetEnum(map, "LineMode", "Output");
      SetEnum(map, "LineSource", "ExposureActive");
      SetBool(map, "LineInverter", true);

      // Configure the default trigger as hardware
      SetEnum(map, "LineSelector", "Line2");
      SetEnum(map, "LineMode", "Input");
      SetEnum(map, "TriggerSelector", "FrameStart");
      SetEnum(map, "TriggerMode", "On");
      SetEnum(map, "TriggerActivation", "RisingEdge");
    }

    /// <summary>
    /// Handles user set save commands to the belrirel camera
    /// and sets default user set to this as well to match
    /// other camera's behavior during a reset
    /// </summary>
    private void SaveCameraConfiguration()
    {
      var deviceLocal = device;
      if (deviceLocal == null)
        return;

      try
      {
        ICommand userSetSave = (ICommand)deviceLocal.NodeMap.GetNode("UserSetSave");

        // Save the device configuration to the user set
        SetEnum(deviceLocal.NodeMap, "UserSetSelector", "UserSet1");
        userSetSave.Execute();

        // Set the default user set as the user set that has been saved to
        SetEnum(deviceLocal.NodeMap, "UserSetDefault", "UserSet1");
        userSetSave.Execute();
      }
      catch (ArenaNET.TimeoutException) { }
      catch (ArenaNET.AccessException) { }
      catch (NullReferenceException) { }
    }

    private void RecordFovSize()
    {
      int width = (int)(device.NodeMap.GetNode("Width") as IInteger).Value;
      int height = (int)(device.NodeMap.GetNode("Height") as IInteger).Value;

      cameraPixelWidth = width;
      cameraPixelHeight = height;
      PixelSize = new Size(width, height);

      DataInterface.CameraProperties camProps = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties;

      // Prefer calibrated ground-truth FOV (set during calibration) scaled to the
      // current camera resolution.
      if (camProps.CalibratedMaxFOVWidthMm > 0f && camProps.CalibratedMaxFOVHeightMm > 0f
        && fullSensorPixelWidth > 0 && fullSensorPixelHeight > 0)
      {
        float unbinnedWidthMm = camProps.CalibratedMaxFOVWidthMm * width / fullSensorPixelWidth;
        float unbinnedHeightMm = camProps.CalibratedMaxFOVHeightMm * height / fullSensorPixelHeight;
        FOVSize = new SizeF(unbinnedWidthMm, unbinnedHeightMm);
      }
      else
      {
        // Fall back to the generic FOV from the camera model
        FOVSize = camProps.FOV;
      }

      expectedPixelBufferSize = width * height;
      for (int i = 0; i < PixelBufferPoolCapacity; i++)
        pixelBufferPool[i] = new byte[expectedPixelBufferSize];

      returnToPoolCallback = ReturnToPool;
    }

    private bool SetImageCaptureSettings()
    {
      ImageCaptureSettings imageCaptureSettings = new ImageCaptureSettings
      {
        ExposureTime = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.ExposureTime,
        Gain = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Gain
      };

      return SetImageCaptureSettings(ref imageCaptureSettings);
    }

    public override bool SetImageCaptureSettings(ref ImageCaptureSettings imageCaptureSettings)
    {
      if (SetFloat(device.NodeMap, "ExposureTime", imageCaptureSettings.ExposureTime, out double exp) == false)
      {
        Disconnect();
        return false;
      }
      imageCaptureSettings.ExposureTime = exp;

      if (SetFloat(device.NodeMap, "Gain", imageCaptureSettings.Gain, out double gain) == false)
      {
        Disconnect();
        return false;
      }
      imageCaptureSettings.Gain = gain;

      return true;
    }

    public override void GetImageCaptureSettingsMinAndMax(out double gainMin, out double gainMax, out double expMin, out double expMax)
    {
      IFloat exposureTimeNode = device.NodeMap.GetNode("ExposureTime") as IFloat;
      expMin = exposureTimeNode.Min;
      expMax = exposureTimeNode.Max;

      IFloat gainNode = device.NodeMap.GetNode("Gain") as IFloat;
      gainMin = gainNode.Min;
      gainMax = gainNode.Max;
    }

    public override bool SetTriggerSource(bool hardwareTrigger)
    {
      if (!IsDeviceAlive())
      {
        Disconnect();
        return false;
      }

      bool success;
      if (hardwareTrigger)
      {
        success = SetEnum(device.NodeMap, "TriggerSource", "Line2");
      }
      else
      {
        success = SetEnum(device.NodeMap, "TriggerSource", "Software");
      }

      if (!success)
      {
        Disconnect();
      }

      return success;
    }

    public override bool StartLiveStream()
    {
      if (!IsDeviceAlive())
      {
        Disconnect();
        return false;
      }

      if (!SetTriggerModeWithStoppedStream("Off"))
      {
        Disconnect();
        return false;
      }

      // Clear any stale frames queued before live streaming starts
      DrainCaptureQueue();
      liveStreamMode = true;
      return true;
    }

    public override bool SetSingleFrameAcquisitionMode(bool singleFrame)
    {
      if (!IsDeviceAlive())
      {
        Disconnect();
        return false;
      }

      if (!SetAcquisitionModeWithStoppedStream(singleFrame ? "SingleFrame" : "Continuous"))
      {
        Disconnect();
        return false;
      }

      return true;
    }

    public override bool StopLiveStream(bool hardwareTrigger)
    {
      liveStreamMode = false;

      if (!IsDeviceAlive())
      {
        Disconnect();
        return false;
      }

      bool isSuccessful = SetTriggerModeWithStoppedStream("On");
      if (isSuccessful)
        isSuccessful = SetTriggerSource(hardwareTrigger);

      if (!isSuccessful)
      {
        Disconnect();
        return false;
      }

      return true;
    }

    private bool SetAcquisitionModeWithStoppedStream(string acquisitionMode)
    {
      // GenICam only accepts edits on stopped streams, and the buffer-region copy thread must
      // not be running either. Pause both — we only shut them down here (not for the whole
      // Disconnect path), and restart capture mode below once the new mode is written.
      bool threadsWereRunning = false;
      if (keepRunning)
      {
        keepRunning = false;
        receiveBufferThread?.Join();
        processingThread?.Join();
        threadsWereRunning = true;
      }

      bool deviceStreamWasRunning = false;
      try
      {
        device.StopStream();
        deviceStreamWasRunning = true;
      }
      catch (ArenaNET.TimeoutException)
      {
        Disconnect();
        return false;
      }

      bool success = SetEnum(device.NodeMap, "AcquisitionMode", acquisitionMode);

      if (deviceStreamWasRunning)
      {
        try
        {
          device.StartStream(BufferStreams);
        }
        catch (ArenaNET.TimeoutException)
        {
          Disconnect();
          return false;
        }
      }

      if (threadsWereRunning)
      {
        captureQueue ??= new ConcurrentQueue<CapturedFrameData>();
        StartCaptureThreads();
      }

      return success;
    }

    private bool SetTriggerModeWithStoppedStream(string triggerMode)
    {
      // GenICam only accepts edits on stopped streams, and the buffer-region copy thread must
      // not be running either. Pause both — we only shut them down here (not for the whole
      // Disconnect path), and restart capture mode below once the new mode is written.
      bool threadsWereRunning = false;
      if (keepRunning)
      {
        keepRunning = false;
        receiveBufferThread?.Join();
        processingThread?.Join();
        threadsWereRunning = true;
      }

      bool deviceStreamWasRunning = false;
      try
      {
        device.StopStream();
        deviceStreamWasRunning = true;
      }
      catch (ArenaNET.TimeoutException)
      {
        Disconnect();
        return false;
      }

      bool success = SetEnum(device.NodeMap, "TriggerMode", triggerMode);

      if (deviceStreamWasRunning)
      {
        try
        {
          device.StartStream(BufferStreams);
        }
        catch (ArenaNET.TimeoutException)
        {
          Disconnect();
          return false;
        }
      }

      if (threadsWereRunning)
      {
        captureQueue ??= new ConcurrentQueue<CapturedFrameData>();
        StartCaptureThreads();
      }

      return success;
    }

    private void DrainCaptureQueue()
    {
      if (captureQueue == null)
        return;
      while (captureQueue.TryDequeue(out CapturedFrameData frameData))
        ReturnFrameDataToPool(frameData);
    }

    public override bool SetBufferHandlingMode(BufferHandlingMode bufferHandlingMode)
    {
      if (device == null)
      {
        return false;
      }
      if (!IsConnected)
      {
        return false;
      }
      if (!IsDeviceAlive())
      {
        Disconnect();
        return false;
      }

      // Pause both threads before StopStream so neither touches the stream
      // while the buffer handling mode is switched.
      bool threadsWereRunning = false;
      if (keepRunning)
      {
        keepRunning = false;
        receiveBufferThread?.Join();
        processingThread?.Join();
        threadsWereRunning = true;
      }

      bool deviceStreamWasRunning = false;
      try
      {
        device.StopStream();
        deviceStreamWasRunning = true;
      }
      catch (ArenaNET.TimeoutException)
      {
        Disconnect();
        return false;
      }

      bool success;
      switch (bufferHandlingMode)
      {
        case BufferHandlingMode.NewestOnly:
          success = SetEnum(device.TLStreamNodeMap, "StreamBufferHandlingMode", "NewestOnly");
          break;
        case BufferHandlingMode.OldestFirst:
          success = SetEnum(device.TLStreamNodeMap, "StreamBufferHandlingMode", "OldestFirst");
          break;
        default:
          throw EnumHelper.GetEnumNotHandledException(bufferHandlingMode);
      }

      if (!success)
      {
        Disconnect();
        return false;
      }

      if (deviceStreamWasRunning)
      {
        try
        {
          device.StartStream(BufferStreams);
        }
        catch (ArenaNET.TimeoutException)
        {
            Disconnect();
            return false;
        }
      }

      if (threadsWereRunning)
      {
        captureQueue ??= new ConcurrentQueue<CapturedFrameData>();
        StartCaptureThreads();
      }

      return true;
    }

    /// <summary>
    /// Rent a previously-returned buffer of exactly the required size from the pool.
    /// If the pool is empty or the camera mode changed between frames, fall back to allocating.
    /// Thread-safe: callers may be on the receive-buffer thread or a BitmapInfo-release thread.
    /// </summary>
    private byte[] RentFromPool(int requiredSize)
    {
      for (int i = 0; i < PixelBufferPoolCapacity; i++)
      {
        // Atomic exchange-with-null: whoever pulls a non-null out of a slot now owns it.
        // Using Interlocked rather than a lock gives fall-through allocation on contention
        // (so the receive thread never blocks on a busy Release) without any locking
        // cost on the hot path.
        var buf = System.Threading.Interlocked.Exchange(ref pixelBufferPool[i], null);
        if (buf != null && buf.Length == requiredSize)
          return buf;
      }
      return new byte[requiredSize];
    }

    /// <summary>
    /// Return a pool buffer for reuse. Discards it silently if it doesn't match the current
    /// expected size (camera mode changed mid-flight) or if every slot is already taken.
    /// Uses the same exchange-with-null protocol as RentFromPool to avoid locking.
    /// </summary>
    private void ReturnToPool(byte[] buf)
    {
      if (buf.Length != expectedPixelBufferSize)
        return;
      for (int i = 0; i < PixelBufferPoolCapacity; i++)
      {
        if (System.Threading.Interlocked.CompareExchange(ref pixelBufferPool[i], buf, null) == null)
          return;
      }
    }

    #region IDisposable Support (Dispose pattern)

    protected override void Dispose(bool disposing)
    {
      PerformDispose(
        disposing,
        () => { },
        () => base.Dispose(disposing),
        () =>
        {
          if (IsConnected)
            Disconnect();
        });
    }

    #endregion IDisposable Support

    #endregion Overrides of CameraBase

    #region Helpers

    private static bool SetEnum(INodeMap map, string name, string entry)
    {
      try
      {
        (map.GetNode(name) as IEnumeration).FromString(entry);
        return true;
      }
      catch (ArenaNET.TimeoutException)
      {
        return false;
      }
      catch (ArenaNET.AccessException)
      {
        return false;
      }
      catch (ArenaNET.InvalidArgumentException)
      {
        return false;
      }
    }

    private static bool SetBool(INodeMap map, string name, bool val)
    {
      try
      {
        (map.GetNode(name) as IBoolean).Value = val;
        return true;
      }
      catch (ArenaNET.TimeoutException)
      {
        return false;
      }
      catch (ArenaNET.AccessException)
      {
        return false;
      }
    }

    private static bool SetFloat(INodeMap map, string name, double val, out double updated)
    {
      updated = val;
      try
      {
        var node = map.GetNode(name) as IFloat;
        double clamped = Math.Max(node.Min, Math.Min(node.Max, val)); // Caping user set values to prevent out of bounds writes.
        node.Value = clamped; // Sometimes throws Arena.LogicalErrorException "SetValue: Node locked.
        updated = node.Value;
        return true;
      }
      catch (ArenaNET.TimeoutException)
      {
        return false;
      }
      catch (ArenaNET.AccessException)
      {
        return false;
      }
    }

    private static bool SetInteger(INodeMap map, string name, long val)
    {
      try
      {
        var node = map.GetNode(name) as IInteger;
        // Snap the requested value onto the camera's increment grid so the pushed value
        // matches what the camera will actually apply. Doing this in the helper keeps every
        // caller aligned.
        long inc = node.Inc;
        if (inc > 1)
          val = ((val - node.Min) / inc) * inc + node.Min;
        long clamped = Math.Max(node.Min, Math.Min(node.Max, val)); // Caping user set values to prevent out of bounds writes.
        node.Value = clamped;
        return true;
      }
      catch (ArenaNET.TimeoutException)
      {
        return false;
      }
    }

    private static bool GetInteger(INodeMap map, string name, out long value)
    {
      try
      {
        var node = map.GetNode(name) as IInteger;
        value = node.Value;
        return true;
      }
      catch (ArenaNET.TimeoutException)
      {
        value = 0;
        return false;
      }
    }

    // Used by capture commands to determine if the camera needs to be re-connected
    // before attempting a capture.
    public override bool IsPhysicallyConnected()
    {
      return IsDeviceAlive();
    }

    // Probes whether the underlying hardware transport is still reachable. Reading a trivial
    // node triggers any marshaling exceptions, and IDevice.IsConnected catches the rest.
    private bool IsDeviceAlive()
    {
      try
      {
        _ = device.NodeMap;
        return device != null && device.IsConnected;
      }
      catch
      {
        return false;
      }
    }
    #endregion
  }
}

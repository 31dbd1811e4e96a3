using System;
using ArenaNET;
using Xunit;

namespace Tests.ArenaNETTests
{
    /// <summary>Node settings and stream buffers through the wrapper, on the one camera of this machine.</summary>
    [Collection("Camera")]
    public class CameraDeviceTests
    {
        private static void WithDevice(Action<IDevice> body)
        {
            ISystem system = ArenaNET.Arena.OpenSystem();
            IDevice device = null;
            try
            {
                system.UpdateDevices(100);
                device = system.CreateDevice(system.Devices[0]);
                body(device);
            }
            finally
            {
                if (device != null)
                {
                    system.DestroyDevice(device);
                }
                ArenaNET.Arena.CloseSystem(system);
            }
        }

        [Fact]
        public void NodesKeepValuesWithinTheirRules()
        {
            WithDevice(device =>
            {
                INodeMap map = device.NodeMap;
                ((IInteger)map.GetNode("BinningHorizontal")).Value = 1;
                var offsetX = (IInteger)map.GetNode("OffsetX");
                var width = (IInteger)map.GetNode("Width");
                offsetX.Value = 0;
                width.Value = 1024;
                Assert.Equal(1024, ((IInteger)device.NodeMap.GetNode("Width")).Value);
                Assert.Equal(width.Max - 1024, offsetX.Max);
                Assert.Throws<OutOfRangeException>(() => width.Value = 1001);
                Assert.Throws<OutOfRangeException>(() => width.Value = width.Max + width.Inc);

                var triggerMode = (IEnumeration)map.GetNode("TriggerMode");
                triggerMode.FromString("On");
                Assert.Equal("On", triggerMode.Entry.Symbolic);
                Assert.Throws<InvalidArgumentException>(() => triggerMode.FromString("Sometimes"));

                var exposure = (IFloat)map.GetNode("ExposureTime");
                exposure.Value = 2500.5;
                Assert.Equal(2500.5, exposure.Value);
                Assert.Throws<OutOfRangeException>(() => exposure.Value = exposure.Max * 2);

                var resend = (IBoolean)device.TLStreamNodeMap.GetNode("StreamPacketResendEnable");
                resend.Value = true;
                Assert.True(resend.Value);

                var firmware = (IString)map.GetNode("DeviceFirmwareVersion");
                Assert.True(firmware.IsReadable);
                Assert.False(firmware.IsWritable);
                Assert.Throws<AccessException>(() => firmware.Value = "0.0");
                Assert.Null(map.GetNode("NoSuchNode"));
            });
        }

        [Fact]
        public void SoftwareTriggerYieldsFramesOfTheConfiguredSize()
        {
            WithDevice(device =>
            {
                INodeMap map = device.NodeMap;
                ((IInteger)map.GetNode("OffsetX")).Value = 0;
                ((IInteger)map.GetNode("OffsetY")).Value = 0;
                ((IInteger)map.GetNode("Width")).Value = 128;
                ((IInteger)map.GetNode("Height")).Value = 64;
                ((IEnumeration)map.GetNode("PixelFormat")).FromString("Mono8");
                ((IEnumeration)map.GetNode("TriggerMode")).FromString("On");
                ((IEnumeration)map.GetNode("TriggerSource")).FromString("Software");
                device.StartStream(4);
                try
                {
                    Assert.Throws<ArenaNET.TimeoutException>(() => device.GetBuffer(50));
                    Assert.Throws<AccessException>(() => ((IInteger)map.GetNode("Width")).Value = 256);
                    Assert.True(((IBoolean)map.GetNode("TriggerArmed")).Value);

                    ((ICommand)map.GetNode("TriggerSoftware")).Execute();
                    IBuffer first = device.GetBuffer(1000);
                    Assert.False(first.IsIncomplete);
                    Assert.Equal(128 * 64, first.DataArray.Length);
                    ulong firstId = first.FrameId;
                    device.RequeueBuffer(first);

                    ((IEnumeration)map.GetNode("TriggerMode")).FromString("Off");
                    IBuffer next = device.GetBuffer(1000);
                    Assert.True(next.FrameId > firstId);
                    device.RequeueBuffer(next);
                }
                finally
                {
                    device.StopStream();
                }
            });
        }
    }
}

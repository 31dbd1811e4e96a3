using System;
using System.Linq;
using ArenaNET;

namespace Examples
{
    /// <summary>019 ArenaNET: open the camera system, find the device, set nodes, stream and get buffers.</summary>
    public static class ArenaNETExample
    {
        public static void Run(string[] args)
        {
            ISystem system = ArenaNET.Arena.OpenSystem();
            system.UpdateDevices(100);
            IDeviceInfo info = system.Devices.First();
            Console.WriteLine("device {0} at {1}, MAC {2:X12}", info.ModelName, info.IpAddressStr, info.MacAddress);
            IDevice device = system.CreateDevice(info);

            INodeMap map = device.NodeMap;
            ((IInteger)map.GetNode("Width")).Value = args.Length > 0 ? long.Parse(args[0]) : 640;
            ((IInteger)map.GetNode("Height")).Value = args.Length > 1 ? long.Parse(args[1]) : 480;
            ((IFloat)map.GetNode("ExposureTime")).Value = 5000;
            ((IEnumeration)map.GetNode("TriggerMode")).FromString("On");
            ((IEnumeration)map.GetNode("TriggerSource")).FromString("Software");
            ((IEnumeration)device.TLStreamNodeMap.GetNode("StreamBufferHandlingMode")).FromString("OldestFirst");
            Console.WriteLine("firmware {0}, trigger {1}", ((IString)map.GetNode("DeviceFirmwareVersion")).Value, ((IEnumeration)map.GetNode("TriggerMode")).Entry.Symbolic);

            device.StartStream(10);
            for (int i = 0; i < 3; i++)
            {
                ((ICommand)map.GetNode("TriggerSoftware")).Execute();
                IBuffer buffer = device.GetBuffer(2000);
                Console.WriteLine("frame {0}: {1} bytes, incomplete {2}", buffer.FrameId, buffer.DataArray.Length, buffer.IsIncomplete);
                device.RequeueBuffer(buffer);
            }
            device.StopStream();
            system.DestroyDevice(device);
            ArenaNET.Arena.CloseSystem(system);
        }
    }
}

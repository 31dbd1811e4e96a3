using System;
using System.Runtime.InteropServices;
using GenApi_3_3_BELRIREL;

/// <summary>
/// The native entry points of the camera SDK the wrapper calls (Arena_v140; libArena_v140.so),
/// and the translation of their error codes into the ArenaNET exceptions.
/// </summary>
internal static unsafe class NativeMethods
{
	private const string NativeLib = "Arena_v140";

	internal static void Check(int result)
	{
		if (result == 0)
		{
			return;
		}

		string message = new string(LastErrorMessage());
		switch (result)
		{
			case 1:
				throw new ArenaNET.TimeoutException(message);
			case 2:
				throw new ArenaNET.InvalidArgumentException(message);
			case 3:
				throw new ArenaNET.OutOfRangeException(message);
			case 4:
				throw new ArenaNET.AccessException(message);
			default:
				throw new ArenaNET.LogicalErrorException(message);
		}
	}

	[DllImport(NativeLib)] private static extern sbyte* LastErrorMessage();

	[DllImport(NativeLib)] internal static extern void ConcatGcStrings(GenICam_3_3_BELRIREL.gcstring* target, GenICam_3_3_BELRIREL.gcstring* source);
	[DllImport(NativeLib)] internal static extern void FreeGcString(GenICam_3_3_BELRIREL.gcstring* target);
	[DllImport(NativeLib)] internal static extern void AssignDe(std.NativeBlock32* target, std.NativeBlock32* source);
	[DllImport(NativeLib)] internal static extern void FreeDe(std.NativeBlock32* target);
	[DllImport(NativeLib)] internal static extern void CopyDeviceInfo(Arena.DeviceInfo* target, Arena.DeviceInfo* source);
	[DllImport(NativeLib)] internal static extern void FreeDeviceInfo(Arena.DeviceInfo* target);
	[DllImport(NativeLib)] internal static extern void CopyInterfaceInfo(Arena.InterfaceInfo* target, Arena.InterfaceInfo* source);
	[DllImport(NativeLib)] internal static extern void FreeInterfaceInfo(Arena.InterfaceInfo* target);
	[DllImport(NativeLib)] internal static extern void AssignExceptionPtr(std.exception_ptr* target, std.exception_ptr* source);
	[DllImport(NativeLib)] internal static extern void FreeExceptionPtr(std.exception_ptr* target);
	[DllImport(NativeLib)] internal static extern void ReleaseImage(Arena.IImage* image);
	[DllImport(NativeLib)] internal static extern void FreeMemory(void* p);

	[DllImport(NativeLib)] internal static extern Arena.ISystem* OpenSystem();
	[DllImport(NativeLib)] internal static extern void CloseSystem(Arena.ISystem* system);
	[DllImport(NativeLib)] internal static extern int UpdateDevices(Arena.ISystem* system, ulong timeout);
	[DllImport(NativeLib)] internal static extern int GetDeviceCount(Arena.ISystem* system);
	[DllImport(NativeLib)] internal static extern Arena.DeviceInfo* GetDeviceInfo(Arena.ISystem* system, int index);
	[DllImport(NativeLib)] internal static extern int ForceIp(Arena.ISystem* system, ulong mac, ulong ip, ulong mask, ulong gateway);
	[DllImport(NativeLib)] internal static extern int CreateDevice(Arena.ISystem* system, Arena.DeviceInfo* deviceInfo, Arena.IDevice** device);
	[DllImport(NativeLib)] internal static extern int DestroyDevice(Arena.ISystem* system, Arena.IDevice* device);

	[DllImport(NativeLib)] internal static extern sbyte* DeviceInfoIpAddress(Arena.DeviceInfo* deviceInfo);
	[DllImport(NativeLib)] internal static extern sbyte* DeviceInfoModelName(Arena.DeviceInfo* deviceInfo);
	[DllImport(NativeLib)] internal static extern long DeviceInfoMacAddress(Arena.DeviceInfo* deviceInfo);

	[DllImport(NativeLib)] internal static extern int IsConnected(Arena.IDevice* device);
	[DllImport(NativeLib)] internal static extern INodeMap* GetNodeMap(Arena.IDevice* device, int which);
	[DllImport(NativeLib)] internal static extern int StartStream(Arena.IDevice* device, ulong count);
	[DllImport(NativeLib)] internal static extern int StopStream(Arena.IDevice* device);
	[DllImport(NativeLib)] internal static extern int GetBuffer(Arena.IDevice* device, ulong timeout, Arena.IBuffer** buffer);
	[DllImport(NativeLib)] internal static extern int RequeueBuffer(Arena.IDevice* device, Arena.IBuffer* buffer);

	[DllImport(NativeLib)] internal static extern IBase* GetNode(INodeMap* nodeMap, string name);
	[DllImport(NativeLib)] internal static extern int InvalidateNodes(INodeMap* nodeMap);
	[DllImport(NativeLib)] internal static extern _EInterfaceType NodeInterfaceType(IBase* node);
	[DllImport(NativeLib)] internal static extern _EAccessMode NodeAccessMode(IBase* node);
	[DllImport(NativeLib)] internal static extern int GetIntegerValue(IBase* node, long* value);
	[DllImport(NativeLib)] internal static extern int GetIntegerInfo(IBase* node, long* min, long* max, long* inc);
	[DllImport(NativeLib)] internal static extern int SetIntegerValue(IBase* node, long value);
	[DllImport(NativeLib)] internal static extern int GetFloatValue(IBase* node, double* value);
	[DllImport(NativeLib)] internal static extern int GetFloatInfo(IBase* node, double* min, double* max);
	[DllImport(NativeLib)] internal static extern int SetFloatValue(IBase* node, double value);
	[DllImport(NativeLib)] internal static extern int GetBooleanValue(IBase* node, int* value);
	[DllImport(NativeLib)] internal static extern int SetBooleanValue(IBase* node, int value);
	[DllImport(NativeLib)] internal static extern sbyte* GetStringValue(IBase* node);
	[DllImport(NativeLib)] internal static extern int SetStringValue(IBase* node, string value);
	[DllImport(NativeLib)] internal static extern IBase* GetEnumEntry(IBase* node);
	[DllImport(NativeLib)] internal static extern sbyte* GetEnumEntrySymbolic(IBase* entry);
	[DllImport(NativeLib)] internal static extern int SetEnumValue(IBase* node, string entry);
	[DllImport(NativeLib)] internal static extern int ExecuteCommand(IBase* node);
	[DllImport(NativeLib)] internal static extern int IsCommandDone(IBase* node);

	[DllImport(NativeLib)] internal static extern byte* BufferData(Arena.IBuffer* buffer);
	[DllImport(NativeLib)] internal static extern uint BufferSize(Arena.IBuffer* buffer);
	[DllImport(NativeLib)] internal static extern int BufferIsIncomplete(Arena.IBuffer* buffer);
	[DllImport(NativeLib)] internal static extern ulong BufferFrameId(Arena.IBuffer* buffer);
	[DllImport(NativeLib)] internal static extern ulong BufferTimestamp(Arena.IBuffer* buffer);
	[DllImport(NativeLib)] internal static extern ulong BufferPixelFormat(Arena.IBuffer* buffer);
}

/*
 * Wraps raw pointers to native GenApi nodes, Arena devices, node maps and info records in managed
 * classes whose members forward each read, write or action to a NativeMethods entry and pass the
 * returned status through NativeMethods.Check. NodeMapRefClass.GetNode ties the node classes
 * together: it looks a node up by name, asks native code for the node's interface type and builds
 * the matching wrapper, or a plain ValueNode for other types. Wrappers keep only the pointer and
 * cache no values, so every property read is a fresh native call. Fixed-size sequential structs
 * reserve opaque blocks of native memory, and a few of them route copy and release to native
 * calls. ModuleUninitializer collects event handlers and runs them when the app domain unloads or
 * the process exits.
 */
using System.Runtime.InteropServices;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;
namespace ArenaNET
{
internal partial class StringNode : ValueNode, IString
{
  /// <summary>
  /// Hands the node pointer to ValueNode and does nothing else; GetNode only builds this wrapper
  /// after checking that the pointer is not null.
  /// </summary>
  public unsafe StringNode (GenApi_3_3_BELRIREL.IBase *pBase)
    : base (pBase)
  {
  }

  public unsafe String Value
  {
    // Each read calls native code and copies the returned character data into a new managed
    // string, up to its terminating null, so nothing is cached between reads.
    get { return new String (NativeMethods.GetStringValue (m_pBase)); }
    // The managed string goes to native code as is, and the returned status goes through Check,
    // which decides how a failed write is reported.
    set { NativeMethods.Check (NativeMethods.SetStringValue (m_pBase, value)); }
  }

  private void DisposeManaged ()
  {
  }

  /// <summary>
  /// With disposing true, DisposeManaged runs and ValueNode's Dispose(true) still runs from the
  /// finally block even if that step throws. With false, the finalizer path, only DisposeNative
  /// runs before ValueNode's Dispose(false). The same shape repeats in each node wrapper below.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        try
        {
          DisposeManaged ();
        }
        finally
        {
          base.Dispose (true);
        }
      }
      else
      {
        try
        {
          DisposeNative ();
        }
        finally
        {
          base.Dispose (false);
        }
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }
}
}
namespace ArenaNET
{
internal partial class Integer : ValueNode, IInteger
{
  /// <summary>
  /// Like the other node wrappers, this keeps the pointer through ValueNode and does no validation
  /// of the node's type; GetNode picks this class only for intfIInteger nodes.
  /// </summary>
  public unsafe Integer (GenApi_3_3_BELRIREL.IBase *pBase)
    : base (pBase)
  {
  }

  public unsafe Int64 Value
  {
    get
    {
      long value;
      // The native call writes the value through the local's address. Check sees the status before
      // the value is returned, so a failure is handled before the caller gets the number.
      NativeMethods.Check (NativeMethods.GetIntegerValue (m_pBase, &value));
      return value;
    }
    // Whether an out-of-range value is clamped or rejected is decided natively; the status is only
    // forwarded to Check.
    set { NativeMethods.Check (NativeMethods.SetIntegerValue (m_pBase, value)); }
  }

  public unsafe Int64 Min
  {
    get
    {
      long min, max, inc;
      // Min, Max and Inc each fetch all three limits in one native call and keep only one, so
      // reading all three costs three calls. For example, a range 0..4095 with step 1 gives Min 0,
      // Max 4095 and Inc 1.
      NativeMethods.Check (NativeMethods.GetIntegerInfo (m_pBase, &min, &max, &inc));
      return min;
    }
  }

  public unsafe Int64 Max
  {
    get
    {
      long min, max, inc;
      // Same three-value fetch as Min; only max is returned, and min and inc are discarded.
      NativeMethods.Check (NativeMethods.GetIntegerInfo (m_pBase, &min, &max, &inc));
      return max;
    }
  }

  public unsafe Int64 Inc
  {
    get
    {
      long min, max, inc;
      // Inc is the step that valid values must follow from Min; with Min 0 and Inc 4, the values
      // 0, 4, 8 and so on are on that grid.
      NativeMethods.Check (NativeMethods.GetIntegerInfo (m_pBase, &min, &max, &inc));
      return inc;
    }
  }

  private void DisposeManaged ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        try
        {
          DisposeManaged ();
        }
        finally
        {
          base.Dispose (true);
        }
      }
      else
      {
        try
        {
          DisposeNative ();
        }
        finally
        {
          base.Dispose (false);
        }
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }
}
}
namespace ArenaNET
{
internal partial class Float : ValueNode, IFloat
{
  public unsafe Float (GenApi_3_3_BELRIREL.IBase *pBase)
    : base (pBase)
  {
  }

  public unsafe Double Value
  {
    get
    {
      double value;
      // Same pattern as Integer.Value: the native side writes the double through the local's
      // address, and Check runs before the value is returned.
      NativeMethods.Check (NativeMethods.GetFloatValue (m_pBase, &value));
      return value;
    }
    set { NativeMethods.Check (NativeMethods.SetFloatValue (m_pBase, value)); }
  }

  public unsafe Double Min
  {
    get
    {
      double min, max;
      // Floats report only a range and no step, so one native call fills both bounds and each
      // property keeps one of them.
      NativeMethods.Check (NativeMethods.GetFloatInfo (m_pBase, &min, &max));
      return min;
    }
  }

  public unsafe Double Max
  {
    get
    {
      double min, max;
      NativeMethods.Check (NativeMethods.GetFloatInfo (m_pBase, &min, &max));
      return max;
    }
  }

  private void DisposeManaged ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        try
        {
          DisposeManaged ();
        }
        finally
        {
          base.Dispose (true);
        }
      }
      else
      {
        try
        {
          DisposeNative ();
        }
        finally
        {
          base.Dispose (false);
        }
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }
}
}
namespace ArenaNET
{
internal partial class Command : ValueNode, ICommand
{
  public unsafe Command (GenApi_3_3_BELRIREL.IBase *pBase)
    : base (pBase)
  {
  }

  public unsafe void Execute ()
  {
    // The command is started natively; the return of Execute says nothing about completion, which
    // IsDone reports.
    NativeMethods.Check (NativeMethods.ExecuteCommand (m_pBase));
  }

  public unsafe bool IsDone
  {
    // Native code returns an integer flag, and any nonzero value counts as done, so 0 gives false
    // and 1 or 2 give true.
    get { return NativeMethods.IsCommandDone (m_pBase) != 0; }
  }

  private void DisposeManaged ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        try
        {
          DisposeManaged ();
        }
        finally
        {
          base.Dispose (true);
        }
      }
      else
      {
        try
        {
          DisposeNative ();
        }
        finally
        {
          base.Dispose (false);
        }
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }
}
}
namespace ArenaNET
{
internal partial class Category : ValueNode, ICategory
{
  public unsafe Category (GenApi_3_3_BELRIREL.IBase *pBase)
    : base (pBase)
  {
  }

  public List<IValue> Features
  {
    // Every read throws NotSupportedException, so callers cannot list a category's features
    // through this wrapper.
    get { throw new NotSupportedException ("Category features"); }
  }

  private void DisposeManaged ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        try
        {
          DisposeManaged ();
        }
        finally
        {
          base.Dispose (true);
        }
      }
      else
      {
        try
        {
          DisposeNative ();
        }
        finally
        {
          base.Dispose (false);
        }
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }
}
}
namespace ArenaNET
{
internal partial class EnumEntry : ValueNode, IEnumEntry
{
  /// <summary>
  /// GetNode builds this wrapper for intfIEnumEntry nodes, and Enumeration.Entry builds it for the
  /// current entry.
  /// </summary>
  public unsafe EnumEntry (GenApi_3_3_BELRIREL.IBase *pBase)
    : base (pBase)
  {
  }

  public unsafe String Symbolic
  {
    // The symbolic name is copied into a new managed string on each read.
    get { return new String (NativeMethods.GetEnumEntrySymbolic (m_pBase)); }
  }

  private void DisposeManaged ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        try
        {
          DisposeManaged ();
        }
        finally
        {
          base.Dispose (true);
        }
      }
      else
      {
        try
        {
          DisposeNative ();
        }
        finally
        {
          base.Dispose (false);
        }
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }
}
}
namespace ArenaNET
{
internal partial class Enumeration : ValueNode, IEnumeration
{
  public unsafe Enumeration (GenApi_3_3_BELRIREL.IBase *pBase)
    : base (pBase)
  {
  }

  public unsafe IEnumEntry Entry
  {
    // Each read asks native code for the current entry and wraps it in a new EnumEntry, so two
    // reads give two distinct wrapper objects.
    get { return new EnumEntry (NativeMethods.GetEnumEntry (m_pBase)); }
  }

  public unsafe void FromString (String value)
  {
    // The value is chosen by its symbolic name string, and native code resolves the name to an
    // entry; the status goes through Check.
    NativeMethods.Check (NativeMethods.SetEnumValue (m_pBase, value));
  }

  private void DisposeManaged ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        try
        {
          DisposeManaged ();
        }
        finally
        {
          base.Dispose (true);
        }
      }
      else
      {
        try
        {
          DisposeNative ();
        }
        finally
        {
          base.Dispose (false);
        }
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }
}
}
namespace ArenaNET
{
internal partial class Port : Base, IPort
{
  /// <summary>
  /// Derives from Base rather than ValueNode, so a port exposes no value members of its own in this
  /// class.
  /// </summary>
  public unsafe Port (GenApi_3_3_BELRIREL.IBase *pBase)
    : base (pBase)
  {
  }

  private void DisposeManaged ()
  {
  }

  /// <summary>
  /// Same dispose shape as the value nodes, but it forwards to Base.Dispose.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected override void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        try
        {
          DisposeManaged ();
        }
        finally
        {
          base.Dispose (true);
        }
      }
      else
      {
        try
        {
          DisposeNative ();
        }
        finally
        {
          base.Dispose (false);
        }
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }
}
}
namespace std
{
/// <summary>
/// Size 32 makes the struct occupy 32 bytes even though only one 8-byte field is declared; managed
/// code never reads the remaining bytes, and only native calls interpret the block.
/// </summary>
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct NativeBlock32
{
  /// <summary>
  /// This field only anchors the layout; it is never read or written in managed code.
  /// </summary>
  private long data;

  [SpecialName]
  public static unsafe void CopyBlock32 (NativeBlock32 *target, NativeBlock32 *source)
  {
    // Copying is delegated to native code with target first and source second, so the native side
    // decides how the contents are duplicated.
    NativeMethods.AssignDe (target, source);
  }

  [SpecialName]
  public static unsafe void ReleaseBlock32 (NativeBlock32 *target)
  {
    // Releases whatever the block holds through native code; the struct memory itself belongs to
    // whoever allocated it.
    NativeMethods.FreeDe (target);
  }
}
}
namespace ArenaNET
{
internal partial class Device : IDevice, IDisposable
{
  /// <summary>
  /// Raw native device pointer shared with GetCore and every NativeMethods call in this class.
  /// </summary>
  private unsafe global::Arena.IDevice *m_pDevice;

  /// <summary>
  /// Maps managed callback delegates to native pointer values; each Device starts with its own
  /// empty map.
  /// </summary>
  private Dictionary<IDevice.del, IntPtr> m_cbDict;

  /// <summary>
  /// Stores the pointer without calling native code, so an invalid pointer shows up only at the
  /// first member that uses it.
  /// </summary>
  public unsafe Device (global::Arena.IDevice *pDevice)
  {
    this.m_pDevice = pDevice;
    this.m_cbDict = new Dictionary<IDevice.del, IntPtr> ();
  }

  /// <summary>
  /// Exposes the raw pointer to other wrappers that must pass this device back to native calls.
  /// </summary>
  public virtual unsafe global::Arena.IDevice *GetCore ()
  {
    return this.m_pDevice;
  }

  public unsafe INodeMap NodeMap
  {
    // The three node-map properties pass different selectors (0, 1, 2) to the same native call and
    // wrap the result in a new NodeMapRefClass on every read.
    get { return new NodeMapRefClass (NativeMethods.GetNodeMap (m_pDevice, 0)); }
  }

  public unsafe INodeMap TLStreamNodeMap
  {
    get { return new NodeMapRefClass (NativeMethods.GetNodeMap (m_pDevice, 1)); }
  }

  public unsafe INodeMap TLDeviceNodeMap
  {
    get { return new NodeMapRefClass (NativeMethods.GetNodeMap (m_pDevice, 2)); }
  }

  public unsafe bool IsConnected
  {
    // A nonzero native flag means connected; the value is queried again on every read.
    get { return NativeMethods.IsConnected (m_pDevice) != 0; }
  }

  public unsafe void StartStream (UInt64 numBuffers)
  {
    // The requested buffer count goes unchanged to native code, and its status goes through Check.
    NativeMethods.Check (NativeMethods.StartStream (m_pDevice, numBuffers));
  }

  public unsafe void StopStream ()
  {
    // Stopping is a separate native call; GetBuffer is meant to be used between StartStream and
    // StopStream.
    NativeMethods.Check (NativeMethods.StopStream (m_pDevice));
  }

  public unsafe IBuffer GetBuffer (UInt64 timeout)
  {
    global::Arena.IBuffer *pBuffer;
    // The timeout passes straight to native code, and the buffer pointer comes back through the
    // local's address. Check runs before the pointer is wrapped.
    NativeMethods.Check (NativeMethods.GetBuffer (m_pDevice, timeout, &pBuffer));
    // A new Buffer wraps the native pointer on each call; RequeueBuffer takes such a Buffer back.
    return new Buffer (pBuffer);
  }

  public unsafe void RequeueBuffer (IBuffer buffer)
  {
    // The cast means only this library's Buffer class is accepted; any other IBuffer
    // implementation throws InvalidCastException, and null throws when GetCore is called.
    NativeMethods.Check (NativeMethods.RequeueBuffer (m_pDevice, ((Buffer)buffer).GetCore ()));
  }

  // The device belongs to its system (DestroyDevice); nothing to release here.
  private void DisposeManaged ()
  {
  }

  private void DisposeNative ()
  {
  }

  /// <summary>
  /// There is no base class to forward to, so each branch runs a single step.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        DisposeManaged ();
      }
      else
      {
        DisposeNative ();
      }
    }
    finally
    {
    }
  }

  public void Dispose ()
  {
    // After Dispose(true), SuppressFinalize stops the runtime from queuing this object for
    // finalization, so the false branch does not also run for it.
    Dispose (true);
    GC.SuppressFinalize (this);
  }
}
}
namespace ArenaNET
{
internal partial class NodeMapRefClass : INodeMap, IDisposable
{
  /// <summary>
  /// Native node-map pointer that every lookup in this class goes through.
  /// </summary>
  private unsafe GenApi_3_3_BELRIREL.INodeMap *m_pNodeMap;

  public unsafe NodeMapRefClass (GenApi_3_3_BELRIREL.INodeMap *pNodeMap)
  {
    this.m_pNodeMap = pNodeMap;
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        DisposeManaged ();
      }
      else
      {
        DisposeNative ();
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }

  /// <summary>
  /// Returns the raw map pointer so other code can make native calls against this map.
  /// </summary>
  public virtual unsafe GenApi_3_3_BELRIREL.INodeMap *GetCore ()
  {
    return this.m_pNodeMap;
  }

  public unsafe INode GetNode (String name)
  {
    // The name goes to native code unchanged; an unknown name comes back as a null pointer.
    GenApi_3_3_BELRIREL.IBase *pNode = NativeMethods.GetNode (m_pNodeMap, name);
    if (pNode == null)
    {
      // A missing node gives null instead of an exception, so callers must test the result.
      return null;
    }

    // The native interface type picks the wrapper class. For example, a node reporting intfIFloat
    // becomes a Float, whose Value reads a double.
    switch (NativeMethods.NodeInterfaceType (pNode))
    {
      case GenApi_3_3_BELRIREL._EInterfaceType.intfIInteger:
        return new Integer (pNode);
      case GenApi_3_3_BELRIREL._EInterfaceType.intfIBoolean:
        return new Boolean (pNode);
      case GenApi_3_3_BELRIREL._EInterfaceType.intfICommand:
        return new Command (pNode);
      case GenApi_3_3_BELRIREL._EInterfaceType.intfIFloat:
        return new Float (pNode);
      case GenApi_3_3_BELRIREL._EInterfaceType.intfIString:
        return new StringNode (pNode);
      case GenApi_3_3_BELRIREL._EInterfaceType.intfIRegister:
        return new Register (pNode);
      case GenApi_3_3_BELRIREL._EInterfaceType.intfICategory:
        return new Category (pNode);
      case GenApi_3_3_BELRIREL._EInterfaceType.intfIEnumeration:
        return new Enumeration (pNode);
      case GenApi_3_3_BELRIREL._EInterfaceType.intfIEnumEntry:
        return new EnumEntry (pNode);
      case GenApi_3_3_BELRIREL._EInterfaceType.intfIPort:
        return new Port (pNode);
      default:
        // Any interface type not listed above still gets a usable ValueNode instead of an error.
        return new ValueNode (pNode);
    }
  }

  public unsafe void InvalidateNodes ()
  {
    // Native code drops the map's cached node values so the next reads fetch them again; the
    // status goes through Check.
    NativeMethods.Check (NativeMethods.InvalidateNodes (m_pNodeMap));
  }

  private void DisposeManaged ()
  {
  }

  public void Dispose ()
  {
    Dispose (true);
    GC.SuppressFinalize (this);
  }
}
}
namespace ArenaNET
{
internal partial class DeviceInfo : IDeviceInfo, IDisposable
{
  /// <summary>
  /// Pointer into a native device information record; the existing comment below says who owns it.
  /// </summary>
  private unsafe global::Arena.DeviceInfo *m_pDeviceInfo;

  public unsafe DeviceInfo (global::Arena.DeviceInfo *pDeviceInfo)
  {
    this.m_pDeviceInfo = pDeviceInfo;
  }

  public virtual unsafe global::Arena.DeviceInfo *GetCore ()
  {
    return this.m_pDeviceInfo;
  }

  public unsafe String IpAddressStr
  {
    // Builds a new managed string from the native text on each read.
    get { return new String (NativeMethods.DeviceInfoIpAddress (m_pDeviceInfo)); }
  }

  public unsafe String ModelName
  {
    get { return new String (NativeMethods.DeviceInfoModelName (m_pDeviceInfo)); }
  }

  public unsafe Int64 MacAddress
  {
    // The address comes back as a 64-bit integer, with no formatting on the managed side.
    get { return NativeMethods.DeviceInfoMacAddress (m_pDeviceInfo); }
  }

  // The device information belongs to the system's device list.
  private void DisposeManaged ()
  {
  }

  private void DisposeNative ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        DisposeManaged ();
      }
      else
      {
        DisposeNative ();
      }
    }
    finally
    {
    }
  }

  public void Dispose ()
  {
    Dispose (true);
    GC.SuppressFinalize (this);
  }
}
}
namespace Arena
{
/// <summary>
/// 16 bytes of opaque native storage; only the copy and release helpers below touch its contents.
/// </summary>
[NativeCppClass]
[StructLayout (LayoutKind.Sequential, Size = 16)]
internal struct DeviceInfo
{
  private long data;

  [SpecialName]
  public static unsafe void CopyDeviceInfo (DeviceInfo *target, DeviceInfo *source)
  {
    // Copying goes through native code so the native side controls how the record is duplicated.
    NativeMethods.CopyDeviceInfo (target, source);
  }

  [SpecialName]
  public static unsafe void ReleaseDeviceInfo (DeviceInfo *target)
  {
    // Frees whatever the record holds through native code.
    NativeMethods.FreeDeviceInfo (target);
  }
}
}
namespace ArenaNET
{
public partial class FeatureStream : IDisposable
{
  private unsafe global::Arena.FeatureStream *m_pFeatureStream;

  private void DisposeManaged ()
  {
  }

  private void DisposeNative ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        DisposeManaged ();
      }
      else
      {
        DisposeNative ();
      }
    }
    finally
    {
    }
  }

  public void Dispose ()
  {
    Dispose (true);
    GC.SuppressFinalize (this);
  }
}
}
namespace ArenaNET
{
internal partial class OverlayInfo : IOverlayInfo, IDisposable
{
  /// <summary>
  /// Stores the native overlay pointer as given, with no native call at construction.
  /// </summary>
  private unsafe global::Arena.OverlayInfo *m_pOverlayInfo;

  public unsafe OverlayInfo (global::Arena.OverlayInfo *pOverlayInfo)
  {
    this.m_pOverlayInfo = pOverlayInfo;
  }

  private void DisposeManaged ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        DisposeManaged ();
      }
      else
      {
        DisposeNative ();
      }
    }
    finally
    {
    }
  }

  private void DisposeNative ()
  {
  }

  public void Dispose ()
  {
    Dispose (true);
    GC.SuppressFinalize (this);
  }
}
}
namespace ArenaNET
{
public class ImageFactory : IDisposable
{
  /// <summary>
  /// Unlike the other wrappers, the disposing path runs DisposeManaged and then DisposeNative from
  /// a finally block, so the native step runs even if the managed one throws. The finalizer path
  /// runs only DisposeNative.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        try
        {
          DisposeManaged ();
        }
        finally
        {
          DisposeNative ();
        }
      }
      else
      {
        DisposeNative ();
      }
    }
    finally
    {
    }
  }

  private void DisposeManaged ()
  {
  }

  private void DisposeNative ()
  {
  }

  /// <summary>
  /// The private constructor means no code outside this class can create an ImageFactory.
  /// </summary>
  private ImageFactory ()
  {
  }

  public void Dispose ()
  {
    Dispose (true);
    GC.SuppressFinalize (this);
  }
}
}
namespace ArenaNET
{
internal partial class InterfaceInfo : IInterfaceInfo, IDisposable
{
  /// <summary>
  /// Holds an InterfaceInfo pointer, despite the field's name.
  /// </summary>
  private unsafe global::Arena.InterfaceInfo *m_pDeviceInfo;

  public unsafe InterfaceInfo (global::Arena.InterfaceInfo *pDeviceInfo)
  {
    this.m_pDeviceInfo = pDeviceInfo;
  }

  private void DisposeManaged ()
  {
  }

  private void DisposeNative ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        DisposeManaged ();
      }
      else
      {
        DisposeNative ();
      }
    }
    finally
    {
    }
  }

  public void Dispose ()
  {
    Dispose (true);
    GC.SuppressFinalize (this);
  }
}
}
namespace Arena
{
/// <summary>
/// Same 16-byte opaque pattern as Arena.DeviceInfo, with its own native copy and release calls.
/// </summary>
[NativeCppClass]
[StructLayout (LayoutKind.Sequential, Size = 16)]
internal struct InterfaceInfo
{
  private long data;

  [SpecialName]
  public static unsafe void CopyInterfaceInfo (InterfaceInfo *target, InterfaceInfo *source)
  {
    NativeMethods.CopyInterfaceInfo (target, source);
  }

  [SpecialName]
  public static unsafe void ReleaseInterfaceInfo (InterfaceInfo *target)
  {
    NativeMethods.FreeInterfaceInfo (target);
  }
}
}
namespace ArenaNET
{
public partial class Socket : IDisposable
{
  private unsafe global::Arena.Socket *m_pSocket;

  /// <summary>
  /// Stores the native socket pointer as given.
  /// </summary>
  public unsafe Socket (global::Arena.Socket *pSocket)
  {
    this.m_pSocket = pSocket;
  }

  private void DisposeManaged ()
  {
  }

  private void DisposeNative ()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose (bool disposing)
  {
    try
    {
      if (disposing)
      {
        DisposeManaged ();
      }
      else
      {
        DisposeNative ();
      }
    }
    finally
    {
    }
  }

  public void Dispose ()
  {
    Dispose (true);
    GC.SuppressFinalize (this);
  }
}
}
namespace std
{
/// <summary>
/// 16 bytes of native storage that only the two helpers below operate on.
/// </summary>
[NativeCppClass]
[StructLayout (LayoutKind.Sequential, Size = 16)]
internal struct exception_ptr
{
  private long data;

  [SpecialName]
  public static unsafe void CopyExceptionPtr (exception_ptr *target, exception_ptr *source)
  {
    // Assignment goes through native code with target first and source second.
    NativeMethods.AssignExceptionPtr (target, source);
  }

  [SpecialName]
  public static unsafe void ReleaseExceptionPtr (exception_ptr *target)
  {
    // Releases what the block holds through native code.
    NativeMethods.FreeExceptionPtr (target);
  }
}
}
namespace ArenaNET
{
internal class ManagedGlobalsDisconnect
{
  /// <summary>
  /// Static, so every caller in the process shares the same map of ISystem.del delegates to native
  /// pointer values.
  /// </summary>
  public static Dictionary<ISystem.del, IntPtr> g_ddcbDict = new Dictionary<ISystem.del, IntPtr> ();

  public ManagedGlobalsDisconnect ()
  {
  }
}
}
/// <summary>
/// The blocks from here on reserve sizes from 35 to 99 bytes with one long field each; the Size
/// value alone sets how much memory each one occupies.
/// </summary>
[StructLayout (LayoutKind.Sequential, Size = 35)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock35
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct NativeBlock36
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 37)]
[NativeCppClass]
internal struct NativeBlock37
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 38)]
[NativeCppClass]
internal struct NativeBlock38
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 39)]
[NativeCppClass]
internal struct NativeBlock39
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct NativeBlock40
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 41)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock41
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 42)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock42
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 43)]
[NativeCppClass]
internal struct NativeBlock43
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 44)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock44
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 45)]
[NativeCppClass]
internal struct NativeBlock45
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 46)]
[NativeCppClass]
internal struct NativeBlock46
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 47)]
[NativeCppClass]
internal struct NativeBlock47
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct NativeBlock48
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 49)]
[NativeCppClass]
internal struct NativeBlock49
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 50)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock50
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 51)]
[NativeCppClass]
internal struct NativeBlock51
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct NativeBlock52
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 53)]
[NativeCppClass]
internal struct NativeBlock53
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 54)]
[NativeCppClass]
internal struct NativeBlock54
{
  private long data;
}
/// <summary>
/// Same opaque pattern; sizes are not contiguous, and only the listed sizes exist as types.
/// </summary>
[StructLayout (LayoutKind.Sequential, Size = 56)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock56
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 57)]
[NativeCppClass]
internal struct NativeBlock57
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 58)]
[NativeCppClass]
internal struct NativeBlock58
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 60)]
[NativeCppClass]
internal struct NativeBlock60
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 61)]
[NativeCppClass]
internal struct NativeBlock61
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 62)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock62
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 64)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock64
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 65)]
[NativeCppClass]
internal struct NativeBlock65
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 66)]
[NativeCppClass]
internal struct NativeBlock66
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 67)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock67
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 68)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock68
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 85)]
[NativeCppClass]
internal struct NativeBlock85
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 86)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock86
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 87)]
[NativeCppClass]
internal struct NativeBlock87
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 88)]
[NativeCppClass]
internal struct NativeBlock88
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 89)]
[NativeCppClass]
internal struct NativeBlock89
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 90)]
[NativeCppClass]
internal struct NativeBlock90
{
  private long data;
}
[StructLayout (LayoutKind.Sequential, Size = 92)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock92
{
  private long data;
}
[UnsafeValueType]
[StructLayout (LayoutKind.Sequential, Size = 99)]
[NativeCppClass]
internal struct NativeBlock99
{
  private long data;
}
/// <summary>
/// The int-based blocks reserve their size around one 4-byte field and, unlike the long-based ones,
/// carry no UnsafeValueType attribute.
/// </summary>
[StructLayout (LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct NativeIntBlockA20
{
  private int data;
}
[StructLayout (LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct NativeIntBlock44
{
  private int data;
}
/// <summary>
/// Same 20-byte size as NativeIntBlockA20, but a separate type, so the two cannot be used in place
/// of each other.
/// </summary>
[StructLayout (LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct NativeIntBlockB20
{
  private int data;
}
[StructLayout (LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct NativeIntBlock28
{
  private int data;
}
[StructLayout (LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct NativeIntBlock36
{
  private int data;
}
namespace b
{
/// <summary>
/// Process-wide singleton stack of cleanup handlers. Handlers are pushed by AddHandler and run by
/// SingletonDomainUnload, and both take the same lock.
/// </summary>
internal class ModuleUninitializer : Stack
{
  /// <summary>
  /// Created once in the static constructor and never replaced.
  /// </summary>
  internal static ModuleUninitializer _ModuleUninitializer;

  /// <summary>
  /// Guards the stack so that adding a handler and running the handlers never interleave.
  /// </summary>
  private static object @lock;

  [SecuritySafeCritical]
  internal void AddHandler (EventHandler handler)
  {
    bool lockTaken = false;
    // Marks a constrained region so the finally block can run to completion, which matters because
    // it releases the lock.
    RuntimeHelpers.PrepareConstrainedRegions ();
    try
    {
      // The ref flag is set only when the lock is actually acquired, so the finally block releases
      // it only in that case.
      Monitor.Enter (ModuleUninitializer.@lock, ref lockTaken);
      // Prepares the handler ahead of time so it can be invoked during unload without further
      // preparation.
      RuntimeHelpers.PrepareDelegate (handler);
      this.Push (handler);
    }
    finally
    {
      if (lockTaken)
      {
        Monitor.Exit (ModuleUninitializer.@lock);
      }
    }
  }

  [SecurityCritical]
  static ModuleUninitializer ()
  {
    // The lock object is created before the instance, so it exists before AddHandler can first be
    // called.
    ModuleUninitializer.@lock = new object ();
    ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer ();
  }

  [SecuritySafeCritical]
  private ModuleUninitializer ()
  {
    // One delegate is subscribed to both events, so the same handlers run whether the app domain
    // unloads or the process exits.
    EventHandler eventHandler = new EventHandler (this.SingletonDomainUnload);
    AppDomain.CurrentDomain.DomainUnload += eventHandler;
    AppDomain.CurrentDomain.ProcessExit += eventHandler;
  }

  [SecurityCritical]
  [PrePrepareMethod]
  private void SingletonDomainUnload (object source, EventArgs arguments)
  {
    bool lockTaken = false;
    RuntimeHelpers.PrepareConstrainedRegions ();
    try
    {
      Monitor.Enter (ModuleUninitializer.@lock, ref lockTaken);
      // A Stack enumerates from the top down, so the most recently added handler runs first. For
      // example, handlers added as A and then B run as B and then A.
      IEnumerator enumerator = this.GetEnumerator ();
      if (enumerator != null)
      {
        try
        {
          // Enumeration does not pop, so the handlers stay on the stack after they run.
          while (enumerator.MoveNext ())
          {
            EventHandler eventHandler = (EventHandler)enumerator.Current;
            // If a handler throws, the loop stops and later handlers do not run; the finally
            // blocks still dispose the enumerator and release the lock.
            eventHandler.Invoke (source, arguments);
          }
        }
        finally
        {
          IDisposable disposable = enumerator as IDisposable;
          if (disposable != null)
          {
            disposable.Dispose ();
          }
        }
      }
    }
    finally
    {
      if (lockTaken)
      {
        Monitor.Exit (ModuleUninitializer.@lock);
      }
    }
  }
}
}
namespace b
{
/// <summary>
/// Marked serializable, with the protected constructor rebuilding an instance from serialized data.
/// </summary>
[Serializable]
internal class OpenMPWithMultipleAppdomainsException : Exception
{
  protected OpenMPWithMultipleAppdomainsException (SerializationInfo info, StreamingContext context)
    : base (info, context)
  {
  }

  /// <summary>
  /// Carries no message or inner exception of its own.
  /// </summary>
  public OpenMPWithMultipleAppdomainsException ()
  {
  }
}
}

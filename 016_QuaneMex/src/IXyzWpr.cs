/*
 * COM interop interface that reads or writes six double components together, extending
 * ICartesianFormat; the runtime forwards each call to the underlying COM object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex {
  [Guid("A47A5884-056D-11D0-8901-0020AF68F0A3")]
  [TypeLibType(4176)]
  [ComImport]
  public interface IXyzWpr : ICartesianFormat {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(307)]
    void GetAll(out double X, out double Y, out double Z, out double W, out double P, out double R);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(308)]
    void SetAll([In] double X, [In] double Y, [In] double Z, [In] double W, [In] double P, [In] double R);
  }
}

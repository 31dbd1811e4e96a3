using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// FrameHeader occupies 44 bytes even though it declares only one 4-byte int. Sequential layout
/// with an explicit Size pads the rest, so sizeof and marshalling both report 44. Changing Size
/// changes every offset where this struct is embedded.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct FrameHeader
{
    /// <summary>
    /// This field gives the struct 4-byte alignment. Switching it to long would raise the alignment
    /// to 8 and could round the size or shift neighbouring fields in a containing layout.
    /// </summary>
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct FrameTrailer
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 60)]
[NativeCppClass]
internal struct ChunkHeader
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 76)]
[NativeCppClass]
internal struct ImageDescriptor
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct RegionInfo
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 84)]
[NativeCppClass]
internal struct ImageHeader
{
    private int _data;
}

/// <summary>
/// The long field gives 8-byte alignment, and the total is pinned at 64 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct EHExceptionRecord
{
    private long _data;

    /// <summary>
    /// A nested declaration only scopes the type name. It is not a field, so EHExceptionRecord
    /// stays 64 bytes and does not grow by these 32.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [CLSCompliant(false)]
    public struct EHParameters
    {
        private long _data;
    }
}

/// <summary>
/// Here Size equals the width of the int field, so the struct is exactly one 4-byte value with no
/// padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HDC__
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
    private int _data;
}

/// <summary>
/// An 8-byte struct whose single long gives it 8-byte alignment and no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICLRRuntimeHost
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICorRuntimeHost
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IUnknown
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _Collvec
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct _Ctypevec
{
    private long _data;
}

/// <summary>
/// UnsafeValueType marks the struct as possibly holding an unmanaged array that can overflow. The
/// runtime then places locals of this type with buffer-overrun protection in mind.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
[UnsafeValueType]
[NativeCppClass]
internal struct _Cvtvec
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct _EVENT_DATA_DESCRIPTOR
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct _EVENT_DESCRIPTOR
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
    private long _data;
}

/// <summary>
/// The size is 16 bytes with only 4-byte alignment from the int field, so it can sit at any 4-byte
/// boundary inside a larger layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct _GUID
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _Mbstatet
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct _SECURITY_ATTRIBUTES
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
internal struct _TP_CALLBACK_ENVIRON_V3
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct __crt_locale_data_public
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct __crt_locale_pointers
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct __s_GUID
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct __std_exception_data
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct __std_type_info_data
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _iobuf
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct _ldiv_t
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct _lldiv_t
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[UnsafeValueType]
[NativeCppClass]
internal struct _s__CatchableType
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[UnsafeValueType]
[NativeCppClass]
internal struct _s__RTTIBaseClassDescriptor2
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct _s__RTTIClassHierarchyDescriptor
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct _s__RTTICompleteObjectLocator2
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct _s__ThrowInfo
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
[UnsafeValueType]
internal struct _stat64i32
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct HandleRecord
{
    private long _data;
}

/// <summary>
/// At 152 bytes, lconv is the largest struct declared here. 152 is a multiple of 8, so its
/// long-based alignment adds no extra padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 152)]
[NativeCppClass]
internal struct lconv
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct tagMSG
{
    private long _data;
}

/// <summary>
/// The two nested unions below are type declarations, not fields, so tagPROPVARIANT itself stays
/// exactly 24 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct tagPROPVARIANT
{
    private long _data;

    /// <summary>
    /// Explicit layout with FieldOffset(0) places a field at the start. Any further field also
    /// given offset 0 would overlap it, which is how this struct behaves as a union.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct PropValueUnion
    {
        [FieldOffset(0)]
        private long _data;

        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClass]
        internal struct PropValueBody
        {
            private long _data;

            /// <summary>
            /// This is a 16-byte explicit-layout core nested two levels down. Like its parents, it
            /// adds no size to the types that enclose it.
            /// </summary>
            [StructLayout(LayoutKind.Explicit, Size = 16)]
            [NativeCppClass]
            internal struct PropValueCore
            {
                [FieldOffset(0)]
                private long _data;
            }
        }
    }

    /// <summary>
    /// PropAltUnion repeats the shape of PropValueUnion: 24 bytes, explicit layout and a nested
    /// 24-byte body holding a 16-byte core.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct PropAltUnion
    {
        [FieldOffset(0)]
        private long _data;

        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClass]
        internal struct PropAltBody
        {
            private long _data;

            [StructLayout(LayoutKind.Explicit, Size = 16)]
            [NativeCppClass]
            internal struct PropAltCore
            {
                [FieldOffset(0)]
                private long _data;
            }
        }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct tagRECT
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
[UnsafeValueType]
internal struct tagTEXTMETRICA
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 60)]
[UnsafeValueType]
[NativeCppClass]
internal struct tagTEXTMETRICW
{
    private int _data;
}

/// <summary>
/// tagVARIANT nests three union types, A, B and C, that have the same shape. None of them is a
/// field, so the outer struct remains 24 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct tagVARIANT
{
    private long _data;

    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct VariantUnionA
    {
        [FieldOffset(0)]
        private long _data;

        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClass]
        internal struct VariantBodyA
        {
            private long _data;

            [StructLayout(LayoutKind.Explicit, Size = 16)]
            [NativeCppClass]
            internal struct VariantCoreA
            {
                /// <summary>
                /// The core is 16 bytes with its field at offset 0, and it contains a further
                /// 16-byte sequential leaf type.
                /// </summary>
                [FieldOffset(0)]
                private long _data;

                [StructLayout(LayoutKind.Sequential, Size = 16)]
                [NativeCppClass]
                internal struct VariantLeafA
                {
                    private long _data;
                }
            }
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct VariantUnionB
    {
        [FieldOffset(0)]
        private long _data;

        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClass]
        internal struct VariantBodyB
        {
            private long _data;

            [StructLayout(LayoutKind.Explicit, Size = 16)]
            [NativeCppClass]
            internal struct VariantCoreB
            {
                [FieldOffset(0)]
                private long _data;

                [StructLayout(LayoutKind.Sequential, Size = 16)]
                [NativeCppClass]
                internal struct VariantLeafB
                {
                    private long _data;
                }
            }
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct VariantUnionC
    {
        [FieldOffset(0)]
        private long _data;

        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClass]
        internal struct VariantBodyC
        {
            private long _data;

            [StructLayout(LayoutKind.Explicit, Size = 16)]
            [NativeCppClass]
            internal struct VariantCoreC
            {
                [FieldOffset(0)]
                private long _data;

                [StructLayout(LayoutKind.Sequential, Size = 16)]
                [NativeCppClass]
                internal struct VariantLeafC
                {
                    private long _data;
                }
            }
        }
    }
}

/// <summary>
/// type_info is 24 bytes with 8-byte alignment and carries UnsafeValueType.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[UnsafeValueType]
[NativeCppClass]
internal struct type_info
{
    private long _data;
}

namespace b
{
    /// <summary>
    /// The single-letter namespaces b, c, d and e each hold one opaque struct, and all of them use
    /// 8-byte alignment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct LanguageSupport
    {
        private long _data;
    }
}

namespace c
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct DeviceDisconnectCallback
    {
        private long _data;
    }
}

namespace d
{
    /// <summary>
    /// At 40 bytes, ArenaCallback is larger than the 24-byte callback structs in namespaces c and
    /// e.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct ArenaCallback
    {
        private long _data;
    }
}

namespace e
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct ImageCallback
    {
        private long _data;
    }
}

namespace Arena
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct FeatureStream
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IBuffer
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IChunkData
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ICompressedImage
    {
        private long _data;
    }

    /// <summary>
    /// IDevice, OverlayInfo and Socket are public, so they are visible outside the assembly. Every
    /// other struct in this namespace is internal.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    public struct IDevice
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IDisconnectCallback
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IImage
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IImageCallback
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ISystem
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct OverlayInfo
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    public struct Socket
    {
        private long _data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct UserSuppliedBuffer
    {
        private long _data;
    }

    /// <summary>
    /// With implicit values 0 to 2, these members line up with the first three members of
    /// ArenaNET.EBayerAlgorithm.
    /// </summary>
    internal enum _EBayerAlgorithm
    {
        DirectionalInterpolation,
        AdaptiveHomogeneityDirected,
        DirectionalFilter
    }

    /// <summary>
    /// The implicit values are 0, 1 and 2, so the default value of this enum is
    /// PixelEndiannessUnknown.
    /// </summary>
    internal enum _EPixelEndianness
    {
        PixelEndiannessUnknown,
        PixelEndiannessLittle,
        PixelEndiannessBig
    }

    /// <summary>
    /// Explicit values are needed here because the numbers are sparse. There is no member for 0, so
    /// default(_EBufferPayloadType) does not name any declared member.
    /// </summary>
    internal enum _EBufferPayloadType
    {
        BufferPayloadTypeImage = 1,
        BufferPayloadTypeChunkData = 4,
        BufferPayloadTypeImageExtendedChunk = 16385,
        BufferPayloadTypeCompressedImage = 1001,
        BufferPayloadTypeCompressedImageExtendedChunk = 1002
    }
}

namespace ArenaNET
{
    /// <summary>
    /// The implicit values run from NI = 0 to Unknown = 5, so a zero-initialised value reads as NI.
    /// </summary>
    public enum EAccessMode
    {
        NI,
        NA,
        WO,
        RO,
        RW,
        Unknown
    }

    /// <summary>
    /// _UndefinedAlgorithm takes the value 3, which has no counterpart in the internal
    /// _EBayerAlgorithm. Casting 3 back would give an unnamed value there.
    /// </summary>
    public enum EBayerAlgorithm
    {
        DirectionalInterpolation,
        AdaptiveHomogeneityDirected,
        DirectionalFilter,
        _UndefinedAlgorithm
    }

    /// <summary>
    /// The members are declared out of numeric order, but every value is explicit, so the order
    /// does not matter. ImageExtendedChunk is still 16385. Unknown = 1003 is one past
    /// CompressedImageExtendedChunk and does not exist in the internal payload enum.
    /// </summary>
    public enum EBufferPayloadType
    {
        Image = 1,
        ImageExtendedChunk = 16385,
        ChunkData = 4,
        CompressedImage = 1001,
        CompressedImageExtendedChunk = 1002,
        Unknown = 1003
    }

    /// <summary>
    /// The implicit values are 0 to 3, with NoCache as the default and Unknown as 3.
    /// </summary>
    public enum ECachingMode
    {
        NoCache,
        WriteThrough,
        WriteAround,
        Unknown
    }

    /// <summary>
    /// fnAutomatic is 0 and Unknown is 3.
    /// </summary>
    public enum EDisplayNotation
    {
        fnAutomatic,
        fnFixed,
        fnScientific,
        Unknown
    }

    /// <summary>
    /// noIncrement is 0, so a zero-initialised EIncMode reads as noIncrement rather than Unknown.
    /// </summary>
    public enum EIncMode
    {
        noIncrement,
        fixedIncrement,
        listIncrement,
        Unknown
    }

    /// <summary>
    /// There are thirteen members numbered 0 to 12, so Unknown is 12. Inserting a member before it
    /// would renumber Unknown and every member after the insertion point.
    /// </summary>
    public enum EInterfaceType
    {
        intfIValue,
        intfIBase,
        intfIInteger,
        intfIBoolean,
        intfICommand,
        intfIFloat,
        intfIString,
        intfIRegister,
        intfICategory,
        intfIEnumeration,
        intfIEnumEntry,
        intfIPort,
        Unknown
    }

    /// <summary>
    /// The first six members carry explicit hex values 0 to 5. Unknown has no initialiser, so it
    /// takes the next number, 6.
    /// </summary>
    public enum ELinkType
    {
        ctParentNodes = 0x00,
        ctReadingChildren = 0x01,
        ctWritingChildren = 0x02,
        ctInvalidatingChildren = 0x03,
        ctDependingNodes = 0x04,
        ctTerminalNodes = 0x05,
        Unknown
    }

    /// <summary>
    /// Custom is 0, Standard is 1 and Unknown is 2.
    /// </summary>
    public enum ENameSpace
    {
        Custom,
        Standard,
        Unknown
    }
}

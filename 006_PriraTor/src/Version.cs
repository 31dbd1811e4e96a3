/*
 * Declares the build version string and a set of shared option types. These cover barcode kinds,
 * optimization choice, fill type and direction, HersheyFont faces, arc size and sweep, length
 * units, wrap types, sort orders, laser enable state, wobble shapes, calibration kind, and an
 * internal fill code. The Flags enums give one bit per input, output, status, error or wait-event
 * signal, so values combine with OR and are tested with AND. ScannerInfo pairs a scanner name with
 * its ConnectionStatus.
 */
namespace PriraTor
{
    public static class VersionInfo
    {
        public const string Version = "1.0.17.482";
    }

    public enum BarcodeType
    {
        /// <summary>
        /// Values are explicit and not in declaration order: DataMatrix is 0 and therefore the
        /// default, while QRCode is 1.
        /// </summary>
        QRCode = 1,
        DataMatrix = 0,
        Code39 = 2,
        Code128 = 3
    }

    public enum Optimization
    {
        Speed,
        Quality,
        Default
    }

    public enum FillType
    {
        Orthogonal,
        IsoGrid,
        EdgeToEdge
    }

    public enum FillDirection
    {
        UniDirection,
        BiDirection
    }
    public enum HersheyFont
    {
        Sans,
        SansBold,
        Serif,
        SerifItalic,
        SerifBold,
        SerifBoldItalic,
        Cyrillic,
        Script,
        ScriptBold,
        GothicEnglish,
        GothicGerman,
        GothicItalian,
        SerifSymbol,
        SerifSymbolBold,
        SansSymbol,
        Glyph
    }

    public enum ArcSize
    {
        Small,
        Large
    }

    public enum ArcSweep
    {
        Negative,
        Positive
    }

    public enum Units
    {
        /// <summary>
        /// Explicit numbers that are not ordered by unit size: Inches is 1 and Millimeters is 2.
        /// </summary>
        Meters = 0,
        Inches = 1,
        Millimeters = 2,
        Microns = 3
    }

    public enum WrapType
    {
        Equirectangular,
        Mercator,
        Isotropic,
        Stereographic,
        Linear
    }

    /// <summary>
    /// A default ScannerInfo has a null name and ConnectionStatus 0, which matches neither
    /// Available nor Busy.
    /// </summary>
    public struct ScannerInfo
    {
        public string name;
        public ConnectionStatus ConnectionStatus;
    }
    public enum ConnectionStatus
    {
        Available = 1,
        Busy = 2
    }

    public enum SortType
    {
        Polyline,
        StartProximity,
        LinkSize
    }

    public enum LaserAction
    {
        Enable,
        Disable
    }

    /// <summary>
    /// The numbering follows a pattern. Values 0 to 5 are vector fills and 6 to 11 point fills.
    /// Each pair is uni then bi direction, and the pairs go square grid, iso grid, edge to edge.
    /// For example, PointsBiDirectionalIsoGrid is 6 + 2 + 1 = 9.
    /// </summary>
    internal enum eFillType
    {
        VectorsUniDirectionalSquareGrid = 0,
        VectorsBiDirectionalSquareGrid = 1,
        VectorsUniDirectionalIsoGrid = 2,
        VectorsBiDirectionalIsoGrid = 3,
        VectorsUniDirectionalEdgeToEdge = 4,
        VectorsBiDirectionalEdgeToEdge = 5,
        PointsUniDirectionalSquareGrid = 6,
        PointsBiDirectionalSquareGrid = 7,
        PointsUniDirectionalIsoGrid = 8,
        PointsBiDirectionalIsoGrid = 9,
        PointsUniDirectionalEdgeToEdge = 10,
        PointsBiDirectionalEdgeToEdge = 11,
    }

    public enum WobbleType
    {
        Off,
        Circle,
        Line,
        Eight,
        Infinity,
        Snowman,
        Ellipse
    }

    public enum CalibrationType
    {
        Laser,        
        Guide
    }

    /// <summary>
    /// Each member is one bit, so one value can hold several; StartBit | GPI0 is 4 | 256 = 260.
    /// </summary>
    [System.Flags]
    public enum InputSignalBits : uint
    {
        StartBit = (1 << 2),
        EnableBit = (1 << 3),
        GPI0 = (1 << 8),
        GPI1 = (1 << 9),
        GPI2 = (1 << 10),
        GPI3 = (1 << 11),
    }

    [System.Flags]
    public enum OutputSignalBits : uint
    {
        /// <summary>
        /// ReadyBit, ActiveBit and ErrorBit take bits 0 to 2, with values 1, 2 and 4.
        /// </summary>
        ReadyBit = (1 << 0),
        ActiveBit = (1 << 1),
        ErrorBit = (1 << 2),
    }

    [System.Flags]
    public enum LaserStatusBits : uint
    {
        Bit0 = (1 << 0),
        Bit1 = (1 << 1),
        Bit2 = (1 << 2),
        Bit3 = (1 << 3),
    }

    /// <summary>
    /// Cmd is bit 2, the FIFO bits are 3 and 4, and the servo bits are 8 to 10; a value of 0x300
    /// means XServo and YServo are both set.
    /// </summary>
    [System.Flags]
    public enum ErrorBits : uint
    {
            Cmd = (1 << 2),
            FifoUnderrun = (1 << 3),
            FifoOverrun = (1 << 4),
            XServo = (1 << 8),
            YServo = (1 << 9),
            ZServo = (1 << 10),
    }

    /// <summary>
    /// StartBit and GPI0 to GPI3 use the same bit positions as in InputSignalBits, so those bits
    /// line up between the two enums.
    /// </summary>
    [System.Flags]
    public enum WaitEvent : uint
    {
        StartBit = (1 << 2),
        GPI0 = (1 << 8),
        GPI1 = (1 << 9),
        GPI2 = (1 << 10),
        GPI3 = (1 << 11),
        SOFT = (1 << 6),
        GROUP = (1 << 7),
        InViewX = (1 << 16),
        InViewY = (1 << 17),
        InViewZ = (1 << 18),
        EncodResetA = (1 << 20),
        EncodResetB = (1 << 21),
        EncodResetC = (1 << 22),
        MoveDoneA = (1 << 24),
        MoveDoneB = (1 << 25),
        MoveDoneC = (1 << 26),
        /// <summary>
        /// Declared out of bit order: CoordinateDone is bit 19, between InViewZ at 18 and
        /// EncodResetA at 20.
        /// </summary>
        CoordinateDone = (1 << 19),
        PolygonAtSpeed = (1 << 30),
        PolygonPllLocked = (1 << 29),
        /// <summary>
        /// Bit 28; the highest member is PolygonAtSpeed at bit 30, which fits within the uint base
        /// type.
        /// </summary>
        RasterDone = (1 << 28)
    }
}

/*
 * Stand-in for the VisionPro core types (namespace Cognex.VisionPro): images, the 2D linear
 * transform, shapes and graphics, the tool base, the serializer and the licence check.
 * Written from what the suite calls. The transform maths and the serializer do their real work;
 * CogLicense refuses every feature (no licence can be had here).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Cognex.VisionPro.Implementation;

namespace Cognex.VisionPro
{
    public enum CogLicenseConstants { CoreSDK, PatMax, PatQuick, Caliper, Blob, ImageProcessing }

    public enum CogColorConstants { None, Black, White, Red, Green, Blue, Yellow, Cyan, Magenta, Orange, DarkGreen, DarkRed, Grey }

    public enum CogStandardCursorConstants { Default, PointingHand, HandPointing, Cross, ManipulableGraphic }

    public enum CogImageDataModeConstants { Read, ReadWrite, Write }

    public enum CogCompositeShapeCompositionModeConstants { OneInsideAll, AllInsideAll, Union }

    /// <summary>Licence check: no VisionPro licence exists on this machine, so every feature is refused.</summary>
    public static class CogLicense
    {
        public static bool IsLicenseEnabled(CogLicenseConstants feature) => false;
    }

    /// <summary>Saves and loads tools and results with the .NET binary formatter.</summary>
    public static class CogSerializer
    {
        public static void SaveObjectToStream(object obj, Stream stream) => new BinaryFormatter().Serialize(stream, obj);

        public static object LoadObjectFromStream(Stream stream) => new BinaryFormatter().Deserialize(stream);
    }

    public interface ICogImage
    {
        int Width { get; }
        int Height { get; }
        CogTransform2DLinear PixelFromRootTransform { get; }
        string SelectedSpaceName { get; set; }
        Bitmap ToBitmap();
    }

    public interface ICogRegion { }

    public interface ICogGraphic
    {
        CogColorConstants Color { get; set; }
    }

    public interface ICogGraphicInteractive : ICogGraphic
    {
        int LineWidthInScreenPixels { get; set; }
        CogStandardCursorConstants MouseCursor { get; set; }
    }

    public interface ICogGraphicParentChild : ICogGraphicInteractive
    {
        ICogGraphicParentChild Parent { get; set; }
    }

    public interface ICogImagesEqual { }

    /// <summary>Pixel memory of an image, pinned while in use.</summary>
    public class CogImage8PixelMemory : IDisposable
    {
        private readonly System.Runtime.InteropServices.GCHandle _handle;

        internal CogImage8PixelMemory(byte[] pixels, int stride)
        {
            _handle = System.Runtime.InteropServices.GCHandle.Alloc(pixels, System.Runtime.InteropServices.GCHandleType.Pinned);
            Stride = stride;
        }

        public IntPtr Scan0 => _handle.AddrOfPinnedObject();
        public int Stride { get; }

        public void Dispose() { if (_handle.IsAllocated) _handle.Free(); }
    }

    /// <summary>An 8-bit grey image held as a row-major byte array.</summary>
    [Serializable]
    public class CogImage8Grey : CogObjectBase, ICogImage
    {
        public CogImage8Grey() : this(0, 0) { }

        public CogImage8Grey(int width, int height)
        {
            Width = width;
            Height = height;
            Pixels = new byte[width * height];
        }

        public CogImage8Grey(Bitmap bitmap) : this(bitmap.Width, bitmap.Height)
        {
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    Pixels[y * Width + x] = (byte)((c.R * 299 + c.G * 587 + c.B * 114) / 1000);
                }
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] Pixels { get; private set; }
        public CogTransform2DLinear PixelFromRootTransform { get; set; } = new CogTransform2DLinear();
        public string SelectedSpaceName { get; set; } = ".";

        public CogImage8PixelMemory Get8GreyPixelMemory(CogImageDataModeConstants mode, int x, int y, int width, int height) =>
            new CogImage8PixelMemory(Pixels, Width);

        public byte GetPixel(int x, int y) => Pixels[y * Width + x];

        public CogImage8Grey Copy()
        {
            var copy = (CogImage8Grey)MemberwiseClone();
            copy.Pixels = (byte[])Pixels.Clone();
            copy.PixelFromRootTransform = PixelFromRootTransform.Copy();
            return copy;
        }

        public Bitmap ToBitmap()
        {
            var bmp = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1));
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                {
                    int v = Pixels[y * Width + x];
                    bmp.SetPixel(x, y, Color.FromArgb(v, v, v));
                }
            return bmp;
        }
    }

    /// <summary>
    /// A 2D linear transform: scaling, aspect, rotation, skew and translation, kept as the matrix
    /// [a b tx; c d ty] that maps (x, y) to (a x + b y + tx, c x + d y + ty).
    /// </summary>
    [Serializable]
    public class CogTransform2DLinear : CogObjectBase
    {
        private double _a = 1, _b, _c, _d = 1;

        public double TranslationX { get; set; }
        public double TranslationY { get; set; }

        public double Rotation
        {
            get => Math.Atan2(_c, _a);
            set => SetScalingAspectRotationSkew(Scaling, 1, value, 0);
        }

        public double Scaling
        {
            get => Math.Sqrt(Math.Abs(_a * _d - _b * _c));
            set => SetScalingAspectRotationSkew(value, 1, Rotation, 0);
        }

        public double Skew => Math.Atan2(-_b, _d) - Rotation;

        public void SetScalingAspectRotationSkew(double scaling, double aspect, double rotation, double skew)
        {
            _a = scaling * Math.Cos(rotation);
            _c = scaling * Math.Sin(rotation);
            _b = -scaling * aspect * Math.Sin(rotation + skew);
            _d = scaling * aspect * Math.Cos(rotation + skew);
        }

        public void MapPoint(double x, double y, out double mappedX, out double mappedY)
        {
            mappedX = _a * x + _b * y + TranslationX;
            mappedY = _c * x + _d * y + TranslationY;
        }

        /// <summary>Returns this ∘ other (other applied first).</summary>
        public CogTransform2DLinear Compose(CogTransform2DLinear other)
        {
            var r = new CogTransform2DLinear
            {
                _a = _a * other._a + _b * other._c,
                _b = _a * other._b + _b * other._d,
                _c = _c * other._a + _d * other._c,
                _d = _c * other._b + _d * other._d,
            };
            MapPoint(other.TranslationX, other.TranslationY, out double tx, out double ty);
            r.TranslationX = tx;
            r.TranslationY = ty;
            return r;
        }

        public CogTransform2DLinear Invert()
        {
            double det = _a * _d - _b * _c;
            var r = new CogTransform2DLinear { _a = _d / det, _b = -_b / det, _c = -_c / det, _d = _a / det };
            r.TranslationX = -(r._a * TranslationX + r._b * TranslationY);
            r.TranslationY = -(r._c * TranslationX + r._d * TranslationY);
            return r;
        }

        public CogTransform2DLinear Copy() => (CogTransform2DLinear)MemberwiseClone();

        /// <summary>The element of the linear part at (row, column).</summary>
        public double GetMatrixElement(int row, int column) => row == 0 ? (column == 0 ? _a : _b) : (column == 0 ? _c : _d);

        public void GetMatrixElementsTranslation(out double a, out double b, out double c, out double d, out double tx, out double ty)
        {
            a = _a; b = _b; c = _c; d = _d; tx = TranslationX; ty = TranslationY;
        }

        public void SetMatrixElementsTranslation(double a, double b, double c, double d, double tx, double ty)
        {
            _a = a; _b = b; _c = c; _d = d; TranslationX = tx; TranslationY = ty;
        }
    }

    /// <summary>Base of the graphic shapes: colour, line width, cursor, parent.</summary>
    [Serializable]
    public abstract class CogShapeBase : CogObjectBase, ICogGraphicParentChild
    {
        public CogColorConstants Color { get; set; } = CogColorConstants.Green;
        public int LineWidthInScreenPixels { get; set; } = 1;
        public CogStandardCursorConstants MouseCursor { get; set; }
        public ICogGraphicParentChild Parent { get; set; }
        public string TipText { get; set; }
        public bool Interactive { get; set; }
        public int ID { get; set; }
        public string SelectedSpaceName { get; set; } = ".";
    }

    [Serializable]
    public class CogLineSegment : CogShapeBase
    {
        public double StartX { get; set; }
        public double StartY { get; set; }
        public double EndX { get; set; }
        public double EndY { get; set; }
        public double Length => Math.Sqrt((EndX - StartX) * (EndX - StartX) + (EndY - StartY) * (EndY - StartY));
        public double Rotation => Math.Atan2(EndY - StartY, EndX - StartX);
        public double MidpointX => (StartX + EndX) / 2;
        public double MidpointY => (StartY + EndY) / 2;

        public void SetStartEnd(double startX, double startY, double endX, double endY)
        {
            StartX = startX; StartY = startY; EndX = endX; EndY = endY;
        }
    }

    [Serializable]
    public class CogCircle : CogShapeBase, ICogRegion
    {
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double Radius { get; set; }
    }

    [Serializable]
    public class CogCircularArc : CogShapeBase
    {
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double Radius { get; set; }
        public double AngleStart { get; set; }
        public double AngleSpan { get; set; } = 2 * Math.PI;
    }

    [Serializable]
    public class CogEllipse : CogShapeBase, ICogRegion
    {
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public double Rotation { get; set; }
    }

    [Serializable]
    public class CogEllipticalArc : CogShapeBase
    {
        private double _rotation;

        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public double Rotation
        {
            get => _rotation;
            set { _rotation = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>Raised when the arc's rotation is set.</summary>
        [field: NonSerialized]
        public event EventHandler Changed;
        public double AngleStart { get; set; }
        public double AngleSpan { get; set; } = 2 * Math.PI;
    }

    [Serializable]
    public class CogRectangle : CogShapeBase, ICogRegion
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double CenterX => X + Width / 2;
        public double CenterY => Y + Height / 2;
    }

    [Serializable]
    public class CogRectangleAffine : CogShapeBase, ICogRegion
    {
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double SideXLength { get; set; }
        public double SideYLength { get; set; }
        public double Rotation { get; set; }
        public double Skew { get; set; }
    }

    [Serializable]
    public class CogPointMarker : CogShapeBase
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>A list of graphics.</summary>
    [Serializable]
    public class CogGraphicCollection : CollectionBase
    {
        public void Add(ICogGraphic graphic) => List.Add(graphic);
        public ICogGraphic this[int index] => (ICogGraphic)List[index];
    }

    /// <summary>A shape made of child shapes.</summary>
    [Serializable]
    public class CogCompositeShape : CogShapeBase, ICogRegion
    {
        public List<ICogGraphicParentChild> Shapes { get; } = new List<ICogGraphicParentChild>();
        public CogCompositeShapeCompositionModeConstants CompositionMode { get; set; }
    }

    public enum CogToolResultConstants { Accept, Warning, Reject, Error }
}

namespace Cognex.VisionPro
{
    /// <summary>A read-only list of tool results (a results object is itself a VisionPro object).</summary>
    [Serializable]
    public class CogResultsCollection<T> : CogObjectBase, ICollection, IEnumerable<T>
    {
        protected readonly List<T> Items = new List<T>();

        public int Count => Items.Count;
        public T this[int index] => Items[index];
        public bool IsSynchronized => false;
        public object SyncRoot => this;

        public void CopyTo(Array array, int index) => ((ICollection)Items).CopyTo(array, index);
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }
}

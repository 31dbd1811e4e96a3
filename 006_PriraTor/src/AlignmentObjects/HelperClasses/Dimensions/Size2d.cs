using PriraTor.EVRARIACommon;
using System;
using System.Xml.Serialization;
using ScanPackHelper;
using devDept.Geometry;

namespace PriraTor.AlignmentObjects.HelperClasses.Dimensions
{
    /// <summary>
    /// A 2-dimensional size
    /// </summary>
    [Serializable]
    public class Size2d : ISize
    {
        private double _width;
        private double _height;

        private const double Epsilon = 0.0001;

        [field: NonSerialized]
		public event EventHandler WidthChanged;

		[field: NonSerialized]
        public event EventHandler HeightChanged;

        // <summary>
        // Gets or sets width of the region
        // </summary>
        public double Width
        {
            get
            {
                return _width;
            }

            set
            {
                if (value < 0.0d)
                {
                    throw new ArgumentException(Properties.Resources.NegativeValuesNotAllowed);
                }

                // Epslion is used to avoid having a slightly changed value due to floating point calculations
                if (_width != value && Math.Abs(_width - value) > Epsilon)
                {                  
                    _width = value;

                    WidthChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        // <summary>
        // Gets or sets height of the region
        // </summary>
        public double Height
        {
            get
            {
                return _height;
            }

            set
            {
                if (value < 0.0d)
                {
                    throw new ArgumentException(Properties.Resources.NegativeValuesNotAllowed);
                }

                // Epslion is used to avoid having a slightly changed value due to floating point calculations
                if (_height != value && Math.Abs(_height - value) > Epsilon)
                {             
                    _height = value;

                    HeightChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public Size2d(double width, double height)
        {
            Width = width;
            Height = height;
        }

        internal void SetSize(double width, double height, Transformation xform)
        {
            var transformedSize = HelperMethods.TransformSizeWithoutRotation(new System.Drawing.SizeF((float)width, (float)height), xform, false);
            Width = Math.Round(transformedSize.Width, 4);

            Height = Math.Round(transformedSize.Height, 4);
        }        
    }
}

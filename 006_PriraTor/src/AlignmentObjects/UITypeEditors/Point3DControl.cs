/*
 * Edits a 3D point through three NumericUpDown boxes and keeps a held Point_3d_type in step with
 * them. Setting Point3D fills the boxes, and each box's ValueChanged copies its axis into the held
 * point and raises PointUpdated with it. Radio buttons and Increment set one shared step for all
 * three boxes, and Reset zeroes them through the same change path.
 */
using PriraTor.EVRARIACommon.Events;
using ScanPackHelper;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.UITypeEditors
{
    public partial class Point3DControl : UserControl
    {
        /// <summary>
        /// Point shown in the boxes; the value-changed handlers write into it and pass it to
        /// PointUpdated handlers.
        /// </summary>
        private Point_3d_type point;

        public event GenericDelegate<Point_3d_type> PointUpdated;

        public Point3DControl()
        {
            this.InitializeComponent();
            // The constructor overrides the designer settings: the step of 10 becomes 1, the same
            // step as the initially checked "1" button, and the ±1000 range becomes decimal's full
            // range.
            this.Increment = 1;
            point = new Point_3d_type();

            X.Increment = 1m;
            Y.Increment = 1m;
            Z.Increment = 1m;

            X.DecimalPlaces = 2;
            Y.DecimalPlaces = 2;
            Z.DecimalPlaces = 2;

            X.Maximum = decimal.MaxValue;
            Y.Maximum = decimal.MaxValue;
            Z.Maximum = decimal.MaxValue;
            X.Minimum = decimal.MinValue;
            Y.Minimum = decimal.MinValue;
            Z.Minimum = decimal.MinValue;
        }

        [Browsable(true)]
        [Editor(typeof(Point3DUITypeEditor), typeof(UITypeEditor))]
        public Point_3d_type Point3D
        {
            get { return point; }
            set
            {
                // The point is stored first, so each ValueChanged this raises carries all the new
                // coordinates, and one assignment can fire PointUpdated up to three times. A NaN,
                // infinite or out-of-range float makes the decimal cast throw.
                point = value;
                X.Value = (decimal)point.x;
                Y.Value = (decimal)point.y;
                Z.Value = (decimal)point.z;
            }
        }

        /// <summary>
        /// The getter reads only X's step; the setter ignores zero and negative values and keeps
        /// the old step.
        /// </summary>
        public float Increment
        {
            get
            {
                return (float)X.Increment;
            }
            set
            {
                if (value > 0)
                {
                    Y.Increment = Z.Increment = X.Increment = (decimal)value;
                }
            }

        }

        private void X_ValueChanged(object sender, EventArgs e)
        {
            point.x = (float)X.Value;
            if (PointUpdated != null)
            {
                // Raised only when a handler is attached.
                EventHelper.AsyncFire(PointUpdated, point);
            }
        }

        private void Y_ValueChanged(object sender, EventArgs e)
        {
            point.y = (float)Y.Value;
            if (PointUpdated != null)
            {
                EventHelper.AsyncFire(PointUpdated, point);
            }
        }

        private void Z_ValueChanged(object sender, EventArgs e)
        {
            point.z = (float)Z.Value;
            if (PointUpdated != null)
            {
                EventHelper.AsyncFire(PointUpdated, point);
            }
        }

        /// <summary>
        /// Selecting all text on entry and on click lets a typed number replace the old one instead
        /// of being inserted into it.
        /// </summary>
        private void X_Enter(object sender, EventArgs e)
        {
            X.Select(0, X.Text.Length);
        }

        private void Y_Enter(object sender, EventArgs e)
        {
            Y.Select(0, Y.Text.Length);
        }

        private void Z_Enter(object sender, EventArgs e)
        {
            Z.Select(0, Z.Text.Length);
        }
        private void X_Click(object sender, EventArgs e)
        {
            X.Select(0, X.Text.Length);
        }

        private void Y_Click(object sender, EventArgs e)
        {
            Y.Select(0, Y.Text.Length);
        }

        private void Z_Click(object sender, EventArgs e)
        {
            Z.Select(0, Z.Text.Length);
        }

        /// <summary>
        /// Runs whether the button became checked or unchecked, since Checked is not tested.
        /// </summary>
        private void radioButtonZeroPointZeroOne_CheckedChanged(object sender, EventArgs e)
        {
            X.Increment = 0.01m;
            Y.Increment = 0.01m;
            Z.Increment = 0.01m;
        }

        private void radioButton1ZerpoPointOne_CheckedChanged(object sender, EventArgs e)
        {
            X.Increment = 0.1m;
            Y.Increment = 0.1m;
            Z.Increment = 0.1m;
        }

        private void radioButtonOne_CheckedChanged(object sender, EventArgs e)
        {
            X.Increment = 1m;
            Y.Increment = 1m;
            Z.Increment = 1m;
        }

        private void radioButtonTen_CheckedChanged(object sender, EventArgs e)
        {
            X.Increment = 10m;
            Y.Increment = 10m;
            Z.Increment = 10m;
        }

        private void radioButtonHundred_CheckedChanged(object sender, EventArgs e)
        {
            X.Increment = 100m;
            Y.Increment = 100m;
            Z.Increment = 100m;
        }

        private void evrariaScanButtonReset_Click(object sender, EventArgs e)
        {
            // Each assignment goes through the ValueChanged handlers, so the held point is zeroed
            // and PointUpdated fires once per axis that was not already zero.
            X.Value = 0m;
            Y.Value = 0m;
            Z.Value = 0m;
        }
    }
}

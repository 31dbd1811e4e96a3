/*
 * Stand-in for Cognex.VisionPro.Display: the display control showing an image with static and
 * interactive graphics, and its content bitmap. Written from what the suite calls; the image and
 * the shapes (in image pixel coordinates) are drawn for real with System.Drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cognex.VisionPro.Display
{
    public enum CogDisplayContentBitmapConstants { Image }

    /// <summary>Graphics shown over the display's image, each under a group name.</summary>
    public class CogDisplayGraphics
    {
        private readonly Control _display;

        internal CogDisplayGraphics(Control display) => _display = display;

        internal List<ICogGraphic> Items { get; } = new List<ICogGraphic>();

        public void Add(ICogGraphic graphic, string groupName)
        {
            Items.Add(graphic);
            _display.Invalidate();
        }

        public void Add(ICogGraphicInteractive graphic, string groupName, bool checkForDuplicates)
        {
            if (!checkForDuplicates || !Items.Contains(graphic))
                Add(graphic, groupName);
        }
    }

    /// <summary>Shows an image at its pixel size with the static and interactive graphics over it.</summary>
    public class CogDisplay : Control
    {
        private ICogImage _image;

        public CogDisplay()
        {
            StaticGraphics = new CogDisplayGraphics(this);
            InteractiveGraphics = new CogDisplayGraphics(this);
            DoubleBuffered = true;
        }

        public ICogImage Image
        {
            get => _image;
            set { _image = value; Invalidate(); }
        }

        public CogDisplayGraphics StaticGraphics { get; }
        public CogDisplayGraphics InteractiveGraphics { get; }

        /// <summary>The image with all graphics drawn over it, at the image's size (the suite passes no other image and no size limit).</summary>
        public Bitmap CreateContentBitmap(CogDisplayContentBitmapConstants content, ICogImage image, int maxSize)
        {
            var bitmap = new Bitmap(Math.Max(_image?.Width ?? Width, 1), Math.Max(_image?.Height ?? Height, 1));
            using (var g = Graphics.FromImage(bitmap))
                Draw(g);
            return bitmap;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics);
        }

        private void Draw(Graphics g)
        {
            g.Clear(BackColor);
            if (_image != null)
                using (var bitmap = _image.ToBitmap())
                    g.DrawImageUnscaled(bitmap, 0, 0);
            foreach (var graphic in StaticGraphics.Items)
                DrawGraphic(g, graphic);
            foreach (var graphic in InteractiveGraphics.Items)
                DrawGraphic(g, graphic);
        }

        private static float Deg(double radians) => (float)(radians * 180 / Math.PI);

        private static void DrawGraphic(Graphics g, ICogGraphic graphic)
        {
            var color = Color.FromName(graphic.Color.ToString().Replace("Grey", "Gray"));
            using (var pen = new Pen(color, (graphic as ICogGraphicInteractive)?.LineWidthInScreenPixels ?? 1))
            {
                var state = g.Save();
                switch (graphic)
                {
                    case CogCompositeShape composite:
                        foreach (var child in composite.Shapes)
                            DrawGraphic(g, child);
                        break;
                    case CogLineSegment line:
                        g.DrawLine(pen, (float)line.StartX, (float)line.StartY, (float)line.EndX, (float)line.EndY);
                        break;
                    case CogRectangle rect:
                        g.DrawRectangle(pen, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
                        break;
                    case CogRectangleAffine affine:
                        g.TranslateTransform((float)affine.CenterX, (float)affine.CenterY);
                        g.RotateTransform(Deg(affine.Rotation));
                        g.MultiplyTransform(new System.Drawing.Drawing2D.Matrix(1, 0, -(float)Math.Tan(affine.Skew), 1, 0, 0));
                        g.DrawRectangle(pen, -(float)affine.SideXLength / 2, -(float)affine.SideYLength / 2, (float)affine.SideXLength, (float)affine.SideYLength);
                        break;
                    case CogCircle circle:
                        g.DrawEllipse(pen, (float)(circle.CenterX - circle.Radius), (float)(circle.CenterY - circle.Radius), (float)(2 * circle.Radius), (float)(2 * circle.Radius));
                        break;
                    case CogCircularArc arc:
                        g.DrawArc(pen, (float)(arc.CenterX - arc.Radius), (float)(arc.CenterY - arc.Radius), (float)(2 * arc.Radius), (float)(2 * arc.Radius), Deg(arc.AngleStart), Deg(arc.AngleSpan));
                        break;
                    case CogEllipse ellipse:
                        g.TranslateTransform((float)ellipse.CenterX, (float)ellipse.CenterY);
                        g.RotateTransform(Deg(ellipse.Rotation));
                        g.DrawEllipse(pen, -(float)ellipse.RadiusX, -(float)ellipse.RadiusY, (float)(2 * ellipse.RadiusX), (float)(2 * ellipse.RadiusY));
                        break;
                    case CogEllipticalArc arc:
                        g.TranslateTransform((float)arc.CenterX, (float)arc.CenterY);
                        g.RotateTransform(Deg(arc.Rotation));
                        g.DrawArc(pen, -(float)arc.RadiusX, -(float)arc.RadiusY, (float)(2 * arc.RadiusX), (float)(2 * arc.RadiusY), Deg(arc.AngleStart), Deg(arc.AngleSpan));
                        break;
                    case CogPointMarker marker:
                        g.DrawLine(pen, (float)marker.X - 3, (float)marker.Y, (float)marker.X + 3, (float)marker.Y);
                        g.DrawLine(pen, (float)marker.X, (float)marker.Y - 3, (float)marker.X, (float)marker.Y + 3);
                        break;
                }
                g.Restore(state);
            }
        }
    }
}

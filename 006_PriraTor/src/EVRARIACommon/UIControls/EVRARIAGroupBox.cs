using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PriraTor.EVRARIACommon.UIControls
{
    /// <summary>
    /// Group box drawn with a gradient header band, an optional gradient interior and a shadow
    /// </summary>
    public class EVRARIAGroupBox : GroupBox
    {
        public EVRARIAGroupBox()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        [Category("Appearance")]
        public bool TextCenterAlign { get; set; }

        [Category("Appearance")]
        public int BorderWidth { get; set; } = 1;

        [Category("Appearance")]
        public Color GradientTopColor { get; set; } = Color.FromArgb(230, 230, 230);

        [Category("Appearance")]
        public Color GradientBottomColor { get; set; } = Color.FromArgb(230, 230, 230);

        [Category("Appearance")]
        public Color InteriorTopColor { get; set; } = Color.White;

        [Category("Appearance")]
        public Color InteriorBottomColor { get; set; } = Color.FromArgb(220, 220, 220);

        [Category("Appearance")]
        public Color ShadowColor { get; set; } = Color.FromArgb(142, 143, 116);

        [Category("Appearance")]
        public Color FontColor { get; set; } = Color.Black;

        /// <summary>
        /// Fill the interior with the interior gradient instead of the back colour
        /// </summary>
        [Category("Appearance")]
        public bool DrawInteriorProp { get; set; }

        /// <summary>
        /// Children start below the header band
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                int header = HeaderHeight;
                return new Rectangle(BorderWidth + Padding.Left, header + Padding.Top,
                    System.Math.Max(0, Width - 2 * BorderWidth - Padding.Horizontal - 1),
                    System.Math.Max(0, Height - header - BorderWidth - Padding.Vertical - 1));
            }
        }

        private int HeaderHeight => Font.Height + 6;

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle all = new Rectangle(0, 0, Width - 2, Height - 2);
            if (all.Width <= 0 || all.Height <= 0)
            {
                return;
            }

            using (SolidBrush back = new SolidBrush(BackColor))
            {
                g.FillRectangle(back, ClientRectangle);
            }

            // Shadow one pixel to the lower right of the frame
            using (Pen shadow = new Pen(ShadowColor))
            {
                g.DrawRectangle(shadow, new Rectangle(1, 1, all.Width, all.Height));
            }

            if (DrawInteriorProp)
            {
                using (LinearGradientBrush interior = new LinearGradientBrush(all, InteriorTopColor, InteriorBottomColor, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(interior, all);
                }
            }

            Rectangle header = new Rectangle(0, 0, all.Width, HeaderHeight);
            using (LinearGradientBrush band = new LinearGradientBrush(header, GradientTopColor, GradientBottomColor, LinearGradientMode.Vertical))
            {
                g.FillRectangle(band, header);
            }

            using (Pen border = new Pen(GradientBottomColor, System.Math.Max(1, BorderWidth)) { Alignment = PenAlignment.Inset })
            {
                g.DrawRectangle(border, all);
            }

            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis |
                                    (TextCenterAlign ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            Rectangle textBounds = new Rectangle(BorderWidth + 4, 0, System.Math.Max(0, all.Width - 2 * BorderWidth - 8), HeaderHeight);
            TextRenderer.DrawText(g, Text, Font, textBounds, Enabled ? FontColor : SystemColors.GrayText, flags);
        }
    }
}

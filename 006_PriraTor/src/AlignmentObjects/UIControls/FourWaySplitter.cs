/*
 * Lays out four content panels in a two-by-two grid. The grid is split by a three-pixel horizontal
 * bar and a three-pixel vertical bar, with a 10 by 10 handle where they cross, and the user drags
 * the handle or either bar to move the split point. ResizePanels does all the layout: it clamps
 * the split point and recomputes every panel, bar and handle position in one pass. The mouse
 * handlers, the double-click and resize handlers and the two public presets only work out a split
 * point and pass it in. The three drag flags and lastMousePos are shared state, set on mouse down
 * and cleared together on mouse up. A nested designer makes the four panels usable as containers
 * in the forms designer.
 */
using PriraTor.AlignmentObjects.HelperClasses;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.UIControls
{
    using Point = System.Drawing.Point;

    [Designer(typeof(FourWaySplitterDesigner))]
    public class FourWaySplitter : UserControl
    {
        private Panel splitter; // Splitter control
        private Panel horizontalSplitter;
        private Panel verticalSplitter;
        /// <summary>
        /// Each mouse-down handler sets only the flag for the bar or handle that was pressed, and
        /// the shared mouse-up handler clears all three.
        /// </summary>
        private bool isDraggingCentral, isDraggingHorizontal, isDraggingVertical;
        /// <summary>
        /// Pointer position at mouse down, measured inside the pressed bar or handle rather than
        /// this control; since the pressed control moves with the split, moves compare against this
        /// fixed grab point.
        /// </summary>
        private Point lastMousePos;

        [Category("Panels"), Description("The top-left panel of the splitter.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel TopLeftPanel { get; private set; }

        [Category("Panels"), Description("The top-right panel of the splitter.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel TopRightPanel { get; private set; }

        [Category("Panels"), Description("The bottom-left panel of the splitter.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel BottomLeftPanel { get; private set; }

        [Category("Panels"), Description("The bottom-right panel of the splitter.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel BottomRightPanel { get; private set; }

        public FourWaySplitter()
        {
            InitializeComponents();
            DoubleBuffered = true; // Flicker reduction
            // At this point the control still has its construction-time size; the Resize handler
            // and OnLoad repeat the equal split once the real size is known.
            MakePanelsEqualSize();  // Ensures initial state
        }

        private void InitializeComponents()
        {
            TopLeftPanel = new DoubleBufferedPanel { BackColor = Color.White, Padding = new Padding(3, 3, 3, 3), Name = "TopLeftPanel" };
            TopRightPanel = new DoubleBufferedPanel { BackColor = Color.White, Padding = new Padding(3, 3, 3, 3), Name = "TopRightPanel" };
            BottomLeftPanel = new DoubleBufferedPanel { BackColor = Color.White, Padding = new Padding(3, 3, 3, 3), Name = "BottomLeftPanel" };
            BottomRightPanel = new DoubleBufferedPanel { BackColor = Color.White, Padding = new Padding(3, 3, 3, 3), Name = "BottomRightPanel" };

            horizontalSplitter = new DoubleBufferedPanel { BackColor = Color.White, Height = 3, Cursor = Cursors.HSplit, Name = "horizontalSplitter" };
            verticalSplitter = new DoubleBufferedPanel { BackColor = Color.White, Width = 3, Cursor = Cursors.VSplit, Name = "verticalSplitter" };
            splitter = new DoubleBufferedPanel { BackColor = Color.Gray, Size = new Size(10, 10), Cursor = Cursors.SizeAll, Name = "splitter" };

            Controls.AddRange(new Control[] { TopLeftPanel, TopRightPanel, BottomLeftPanel, BottomRightPanel, horizontalSplitter, verticalSplitter });
            // Added after the bars and raised to the front below, so the handle, which overlaps
            // both 3-pixel bars at their crossing, receives the clicks there.
            Controls.Add(splitter);

            splitter.MouseDown += Splitter_MouseDown;
            splitter.MouseMove += Splitter_MouseMove;
            splitter.MouseUp += Splitter_MouseUp;

            horizontalSplitter.MouseDown += HorizontalSplitter_MouseDown;
            horizontalSplitter.MouseMove += HorizontalSplitter_MouseMove;
            // All three share one mouse-up handler, so releasing over any of them ends whichever
            // drag is active.
            horizontalSplitter.MouseUp += Splitter_MouseUp;

            verticalSplitter.MouseDown += VerticalSplitter_MouseDown;
            verticalSplitter.MouseMove += VerticalSplitter_MouseMove;
            verticalSplitter.MouseUp += Splitter_MouseUp;

            // Every resize of the control puts the split back in the middle, so a position set by
            // dragging or by MakeVisualizationPanelExpand lasts only until the next resize.
            Resize += FourWaySplitter_Resize;

            // Attach Double-Click event for reset
            splitter.DoubleClick += Splitter_DoubleClick;

            splitter.BringToFront(); // Ensures splitter stays on top
        }

        private void Splitter_DoubleClick(object sender, EventArgs e)
        {
            MakePanelsEqualSize();  // Reset split view when double-clicked
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Outside the designer the layout is recomputed from the loaded size; in design mode
            // the designer's Initialize performs the equal split instead.
            if (!DesignMode)
            {
                MakePanelsEqualSize();
                PerformLayout();
            }
        }

        private void ResizePanels(int splitX, int splitY)
        {
            SuspendLayout();  // Prevents flickering during resizing
            TopLeftPanel.SuspendLayout();
            TopRightPanel.SuspendLayout();
            BottomLeftPanel.SuspendLayout();
            BottomRightPanel.SuspendLayout();

            // Keeps every panel at least 50 pixels wide and tall: with Width 400, splitX is
            // clamped into 50..347, so a drag to 380 stops at 347 and the right column stays 50
            // wide; below Width 103 the lower bound wins and splitX is 50.
            splitX = Math.Max(50, Math.Min(splitX, Width - 50 - verticalSplitter.Width));
            splitY = Math.Max(50, Math.Min(splitY, Height - 50 - horizontalSplitter.Height));

            // splitX and splitY are the left and top edges of the vertical and horizontal bars;
            // the right and bottom panels start just past a bar's thickness and take the remaining
            // width or height.
            TopLeftPanel.Bounds = new Rectangle(0, 0, splitX, splitY);
            TopRightPanel.Bounds = new Rectangle(splitX + verticalSplitter.Width, 0, Width - splitX - verticalSplitter.Width, splitY);
            BottomLeftPanel.Bounds = new Rectangle(0, splitY + horizontalSplitter.Height, splitX, Height - splitY - horizontalSplitter.Height);
            BottomRightPanel.Bounds = new Rectangle(splitX + verticalSplitter.Width, splitY + horizontalSplitter.Height, Width - splitX - verticalSplitter.Width, Height - splitY - horizontalSplitter.Height);

            horizontalSplitter.Bounds = new Rectangle(0, splitY, Width, horizontalSplitter.Height);
            verticalSplitter.Bounds = new Rectangle(splitX, 0, verticalSplitter.Width, Height);

            // Move splitter to the intersection of the splitters
            splitter.Location = new Point(splitX - splitter.Width / 2 + verticalSplitter.Width / 2,
                                          splitY - splitter.Height / 2 + horizontalSplitter.Height / 2);

            // Child layouts resume only after every bound is set, so docked content in each panel
            // lays out once against its final size.
            TopLeftPanel.ResumeLayout(true);
            TopRightPanel.ResumeLayout(true);
            BottomLeftPanel.ResumeLayout(true);
            BottomRightPanel.ResumeLayout(true);
            ResumeLayout(true);
        }

        public void MakePanelsEqualSize()
        {
            // With Width 403 and Height 303 this gives splitX 200 and splitY 150, so both columns
            // are 200 wide and both rows 150 tall.
            int splitX = (Width - verticalSplitter.Width) / 2;
            int splitY = (Height - horizontalSplitter.Height) / 2;
            ResizePanels(splitX, splitY);
        }

        public void MakeVisualizationPanelExpand()
        {
            // Asks for a split one twelfth of the way across and at full height, then lets
            // ResizePanels clamp it: with Width 603 and Height 403, splitX is 50 and splitY 400
            // clamps to 350, leaving the left column and the bottom row each 50 pixels.
            int splitX = (Width - verticalSplitter.Width) / 12; 
            int splitY = (Height - horizontalSplitter.Height) / 1;
            ResizePanels(splitX, splitY);
        }

        private void Splitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDraggingCentral = true;
                lastMousePos = e.Location;
            }
        }

        private void Splitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDraggingCentral)
            {
                // e.X - lastMousePos.X is how far the pointer has moved from the grab point inside
                // the handle, so adding it to splitter.Left gives the handle's new left edge.
                int splitX = splitter.Left + (e.X - lastMousePos.X);
                int splitY = splitter.Top + (e.Y - lastMousePos.Y);

                // Adjust split points to keep the splitter centered at the intersection
                splitX += splitter.Width / 2 - verticalSplitter.Width / 2;
                splitY += splitter.Height / 2 - horizontalSplitter.Height / 2;

                // Adding 4 (10/2 - 3/2 in integer division) cancels the 4-pixel offset
                // ResizePanels subtracts to centre the handle, so the handle lands where it was
                // dragged unless clamped.
                ResizePanels(splitX, splitY);
            }
        }

        private void HorizontalSplitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDraggingHorizontal = true;
                lastMousePos = e.Location;
            }
        }

        private void HorizontalSplitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDraggingHorizontal)
            {
                int splitY = horizontalSplitter.Top + (e.Y - lastMousePos.Y);
                // Only the row boundary moves; the column boundary is read back from
                // verticalSplitter.Left so ResizePanels keeps it where it is.
                ResizePanels(verticalSplitter.Left, splitY);
            }
        }

        private void VerticalSplitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDraggingVertical = true;
                lastMousePos = e.Location;
            }
        }

        private void VerticalSplitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDraggingVertical)
            {
                int splitX = verticalSplitter.Left + (e.X - lastMousePos.X);
                // Only the column boundary moves; the row boundary is read back from
                // horizontalSplitter.Top and passed through unchanged.
                ResizePanels(splitX, horizontalSplitter.Top);
            }
        }

        private void Splitter_MouseUp(object sender, MouseEventArgs e)
        {
            isDraggingCentral = false;
            isDraggingHorizontal = false;
            isDraggingVertical = false;
        }

        private void FourWaySplitter_Resize(object sender, EventArgs e)
        {
            MakePanelsEqualSize();
        }

        private class DoubleBufferedPanel : Panel
        {
            public DoubleBufferedPanel()
            {
                // The panels, both bars and the handle are all created as this type, so each
                // paints with double buffering and its own painting.
                DoubleBuffered = true;
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }
        }
    }

    /// <summary>
    /// Turns the four panels of a FourWaySplitter into design-time containers, each registered
    /// under its property name, and starts the control with an equal split.
    /// </summary>
    internal class FourWaySplitterDesigner : System.Windows.Forms.Design.ParentControlDesigner
    {
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

            var splitter = (FourWaySplitter)component;

            EnableDesignMode(splitter.TopLeftPanel, "TopLeftPanel");
            EnableDesignMode(splitter.TopRightPanel, "TopRightPanel");
            EnableDesignMode(splitter.BottomLeftPanel, "BottomLeftPanel");
            EnableDesignMode(splitter.BottomRightPanel, "BottomRightPanel");

            splitter.MakePanelsEqualSize();
        }

        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            base.PreFilterProperties(properties);
            // Replaces the descriptors of the four panel properties with ones marked for content
            // serialization, so the designer serializes what is inside each panel; the property
            // setters are private.
            properties["TopLeftPanel"] = TypeDescriptor.CreateProperty(typeof(FourWaySplitter), "TopLeftPanel", typeof(Panel), 
                new Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content) });
            properties["TopRightPanel"] = TypeDescriptor.CreateProperty(typeof(FourWaySplitter), "TopRightPanel", typeof(Panel), 
                new Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content) });
            properties["BottomLeftPanel"] = TypeDescriptor.CreateProperty(typeof(FourWaySplitter), "BottomLeftPanel", typeof(Panel), 
                new Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content) });
            properties["BottomRightPanel"] = TypeDescriptor.CreateProperty(typeof(FourWaySplitter), "BottomRightPanel", typeof(Panel), 
                new Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content) });
        }
    }
}

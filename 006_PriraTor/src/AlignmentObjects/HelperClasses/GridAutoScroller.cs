/*
 * Scrolls registered DataGridView controls one step per tick while scrolling is active. Each grid
 * has its own 100 ms WinForms timer, so ticks run on the UI thread. StartScrolling sets the step
 * and starts the timer, and StopScrolling halts it. A grid unregisters itself when disposed, which
 * stops and disposes its timer, and calls for an unregistered grid do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    // ---------------------------------
    // AUTO SCROLLER IMPLEMENTATION
    // ---------------------------------

    public class GridAutoScroller
    {
        private class ScrollContext
        {
            public Timer Timer;
            public DataGridView Grid;
            /// <summary>
            /// Rows moved per tick; 0 means idle.
            /// </summary>
            public int Direction; // -1 = up, 1 = down
        }

        private Dictionary<DataGridView, ScrollContext> scrollContexts =
            new Dictionary<DataGridView, ScrollContext>();

        public void RegisterGrid(DataGridView grid)
        {
            ScrollContext ctx = new ScrollContext
            {
                Grid = grid,
                Direction = 0,
                Timer = new Timer { Interval = 100 }
            };

            ctx.Timer.Tick += (s, e) => ScrollTick(ctx);

            scrollContexts[grid] = ctx;

            grid.Disposed += (s, e) => UnregisterGrid(grid);
        }

        public void StartScrolling(DataGridView grid, int direction)
        {
            if (scrollContexts.TryGetValue(grid, out ScrollContext ctx))
            {
                ctx.Direction = direction;
                ctx.Timer.Start();
            }
        }

        public void StopScrolling(DataGridView grid)
        {
            if (scrollContexts.TryGetValue(grid, out ScrollContext ctx))
            {
                ctx.Timer.Stop();
                // Resetting the step makes a tick that is still pending return at once.
                ctx.Direction = 0;
            }
        }

        public void UnregisterGrid(DataGridView grid)
        {
            if (scrollContexts.TryGetValue(grid, out ScrollContext ctx))
            {
                ctx.Timer.Stop();
                ctx.Timer.Dispose();
                scrollContexts.Remove(grid);
            }
        }

        /// <summary>
        /// Example: first displayed row 3 with step -1 moves to row 2; at row 0 it stays at 0, and
        /// at the last row it stays there. With no rows the index clamps to 0, and a failing setter
        /// is caught and ignored.
        /// </summary>
        private void ScrollTick(ScrollContext context)
        {
            if (context.Direction == 0)
            {
                return;
            }

            try
            {
                int newIndex = context.Grid.FirstDisplayedScrollingRowIndex + context.Direction;
                newIndex = Math.Max(0, Math.Min(context.Grid.RowCount - 1, newIndex));
                context.Grid.FirstDisplayedScrollingRowIndex = newIndex;
            }
            catch
            {
                // Ignore if invalid state (e.g. no rows)
            }
        }
    }
}

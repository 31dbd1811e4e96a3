using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.ImageDatabase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.UIControls
{
    using Point = System.Drawing.Point;

    /// <summary>
    /// Horizontal strip of the image database: the master images first, then one group of
    /// thumbnails per timestamp. A click selects a group; each group shows its last run status.
    /// </summary>
    public class ImageDatabaseStripControl : ScrollableControl
    {
        /// <summary>
        /// Run status shown as the back colour of a group
        /// </summary>
        public enum GroupRunStatus
        {
            Pass,
            Fail,
            Skipped
        }

        /// <summary>
        /// One drawn group (master images or one timestamp)
        /// </summary>
        private class StripGroup
        {
            public bool IsMaster;
            public DateTime Timestamp;
            public List<Bitmap> Thumbnails = new List<Bitmap>();
            public Rectangle Bounds;
        }

        private readonly List<StripGroup> _groups = new List<StripGroup>();
        private readonly Dictionary<DateTime, GroupRunStatus> _statuses = new Dictionary<DateTime, GroupRunStatus>();
        private DateTime? _selectedTimestamp;
        private bool _selectedIsMaster;

        public ImageDatabaseStripControl()
        {
            DoubleBuffered = true;
            AutoScroll = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        /// <summary>
        /// Raised when the selected group changes (by a click or by the selection properties)
        /// </summary>
        public event EventHandler SelectedGroupChanged;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AODatabase Database { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BitmapInfo[] MasterImages { get; set; }

        /// <summary>
        /// Timestamp groups can be picked by the user (the master images group always can)
        /// </summary>
        public bool AllowTimestampSelection { get; set; } = true;

        public bool ShowTimestamps { get; set; }

        public int ThumbnailHeight { get; set; } = 140;

        public int ThumbnailSpacing { get; set; } = 8;

        public int GroupSpacing { get; set; } = 24;

        public Padding GroupPadding { get; set; } = new Padding(6);

        public Color GroupBackColor { get; set; } = Color.WhiteSmoke;

        public Color GroupBorderColor { get; set; } = Color.Gainsboro;

        public Color MasterImagesBorderColor { get; set; } = Color.DarkGoldenrod;

        public Color SelectionBorderColor { get; set; } = Color.DodgerBlue;

        public Color SelectionMasterImagesBorderColor { get; set; } = Color.Gold;

        public Color PassBackColor { get; set; } = Color.FromArgb(64, 200, 64);

        public Color FailBackColor { get; set; } = Color.FromArgb(220, 64, 64);

        public Color SkippedBackColor { get; set; } = Color.FromArgb(135, 135, 135);

        /// <summary>
        /// Timestamp of the selected database group, null when none (or the master images) is selected
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime? SelectedTimestamp
        {
            get => _selectedTimestamp;
            set
            {
                if (_selectedTimestamp == value && !(value != null && _selectedIsMaster))
                {
                    return;
                }

                _selectedTimestamp = value;
                if (value != null)
                {
                    _selectedIsMaster = false;
                }

                OnSelectionChanged();
            }
        }

        /// <summary>
        /// The master images group is selected
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectedIsMaster
        {
            get => _selectedIsMaster;
            set
            {
                if (_selectedIsMaster == value)
                {
                    return;
                }

                _selectedIsMaster = value;
                if (value)
                {
                    _selectedTimestamp = null;
                }

                OnSelectionChanged();
            }
        }

        /// <summary>
        /// Rebuilds the groups from <see cref="MasterImages"/> and <see cref="Database"/>
        /// </summary>
        public void Rebind()
        {
            foreach (StripGroup group in _groups)
            {
                group.Thumbnails.ForEach(b => b.Dispose());
            }

            _groups.Clear();

            BitmapInfo[] masters = MasterImages?.Where(m => m != null && m.IsValid).ToArray();
            if (masters != null && masters.Length > 0)
            {
                StripGroup master = new StripGroup { IsMaster = true, Timestamp = DateTime.MinValue };
                master.Thumbnails.AddRange(masters.Select(MakeThumbnail));
                _groups.Add(master);
            }

            var byTime = Database?.ImageGroupsByTime;
            if (byTime != null)
            {
                foreach (var entry in byTime.ToList())
                {
                    StripGroup group = new StripGroup { Timestamp = entry.Key };
                    group.Thumbnails.AddRange(entry.Value
                        .Where(s => s?.BitmapInfo != null && s.BitmapInfo.IsValid)
                        .Select(s => MakeThumbnail(s.BitmapInfo)));
                    _groups.Add(group);
                }
            }

            if (_selectedTimestamp != null && !_groups.Any(g => !g.IsMaster && g.Timestamp == _selectedTimestamp.Value))
            {
                _selectedTimestamp = null;
            }

            LayoutGroups();
            Invalidate();
        }

        /// <summary>
        /// Records the run status of the group at <paramref name="timestamp"/>
        /// </summary>
        public void SetGroupStatus(DateTime timestamp, GroupRunStatus status)
        {
            _statuses[timestamp] = status;
            Invalidate();
        }

        public void ClearStatuses()
        {
            _statuses.Clear();
            Invalidate();
        }

        public void ClearAllStatuses()
        {
            ClearStatuses();
        }

        /// <summary>
        /// Removes the highlight without raising <see cref="SelectedGroupChanged"/>
        /// </summary>
        public void ClearSelection()
        {
            _selectedTimestamp = null;
            _selectedIsMaster = false;
            Invalidate();
        }

        private Bitmap MakeThumbnail(BitmapInfo info)
        {
            int height = Math.Max(1, ThumbnailHeight);
            int width = Math.Max(1, info.Width * height / Math.Max(1, info.Height));
            Bitmap thumbnail = new Bitmap(width, height);
            using (Bitmap source = info.GetGrayscaleBitmap())
            using (Graphics g = Graphics.FromImage(thumbnail))
            {
                g.DrawImage(source, 0, 0, width, height);
            }

            return thumbnail;
        }

        private int TextHeight => ShowTimestamps ? Font.Height + 2 : 0;

        private void LayoutGroups()
        {
            int x = GroupSpacing / 2;
            int height = GroupPadding.Vertical + ThumbnailHeight + TextHeight;
            foreach (StripGroup group in _groups)
            {
                int thumbs = group.Thumbnails.Sum(t => t.Width) + ThumbnailSpacing * Math.Max(0, group.Thumbnails.Count - 1);
                int width = GroupPadding.Horizontal + Math.Max(thumbs, ThumbnailHeight / 2);
                group.Bounds = new Rectangle(x, 4, width, height);
                x += width + GroupSpacing;
            }

            AutoScrollMinSize = new Size(x, height + 8);
        }

        private Color StatusColor(StripGroup group)
        {
            if (!_statuses.TryGetValue(group.Timestamp, out GroupRunStatus status))
            {
                return GroupBackColor;
            }

            switch (status)
            {
                case GroupRunStatus.Pass: return PassBackColor;
                case GroupRunStatus.Fail: return FailBackColor;
                default: return SkippedBackColor;
            }
        }

        private bool IsSelected(StripGroup group)
        {
            return group.IsMaster ? _selectedIsMaster : !_selectedIsMaster && _selectedTimestamp == group.Timestamp;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);

            foreach (StripGroup group in _groups)
            {
                using (SolidBrush back = new SolidBrush(StatusColor(group)))
                {
                    g.FillRectangle(back, group.Bounds);
                }

                int x = group.Bounds.X + GroupPadding.Left;
                int y = group.Bounds.Y + GroupPadding.Top;
                foreach (Bitmap thumbnail in group.Thumbnails)
                {
                    g.DrawImage(thumbnail, x, y, thumbnail.Width, thumbnail.Height);
                    x += thumbnail.Width + ThumbnailSpacing;
                }

                if (ShowTimestamps)
                {
                    string text = group.IsMaster ? "Master" : group.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    TextRenderer.DrawText(g, text, Font,
                        new Rectangle(group.Bounds.X, y + ThumbnailHeight, group.Bounds.Width, TextHeight),
                        ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
                }

                bool selected = IsSelected(group);
                Color border = group.IsMaster
                    ? (selected ? SelectionMasterImagesBorderColor : MasterImagesBorderColor)
                    : (selected ? SelectionBorderColor : GroupBorderColor);
                using (Pen pen = new Pen(border, selected ? 3 : 1))
                {
                    g.DrawRectangle(pen, group.Bounds);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Point p = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
            StripGroup hit = _groups.FirstOrDefault(g => g.Bounds.Contains(p));
            if (hit == null)
            {
                return;
            }

            if (hit.IsMaster)
            {
                SelectedIsMaster = true;
            }
            else if (AllowTimestampSelection)
            {
                SelectedTimestamp = hit.Timestamp;
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutGroups();
        }

        private void OnSelectionChanged()
        {
            StripGroup selected = _groups.FirstOrDefault(IsSelected);
            if (selected != null)
            {
                int left = selected.Bounds.X + AutoScrollPosition.X;
                if (left < 0 || left + selected.Bounds.Width > ClientSize.Width)
                {
                    AutoScrollPosition = new Point(Math.Max(0, selected.Bounds.X - GroupSpacing / 2), 0);
                }
            }

            Invalidate();
            SelectedGroupChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (StripGroup group in _groups)
                {
                    group.Thumbnails.ForEach(b => b.Dispose());
                }

                _groups.Clear();
            }

            base.Dispose(disposing);
        }
    }
}

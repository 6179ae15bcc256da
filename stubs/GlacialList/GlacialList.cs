// Stand-in for the GlacialList list control (GlacialComponents.Controls), which no package
// registry serves: a small working list with only the members that LantarioGlacialList and the
// example call.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GlacialComponents.Controls
{
    public enum GLControlStyles { Normal, SuperFlat }

    public enum GLGridLineStyles { gridNone, gridDashed, gridSolid }

    public class GLColumn
    {
        public string Text = "";
        public int Width = 100;
        public bool CheckBoxes;
    }

    public class GLSubItem
    {
        public string Text = "";
        public int Span = 1;
        public Font Font;
        public int ImageIndex = -1;
    }

    public class GLItem
    {
        public Font Font;
        public GLSubItemCollection SubItems = new GLSubItemCollection();
    }

    /// <summary>Sub-items of a row; reading past the end adds empty ones, one a column.</summary>
    public class GLSubItemCollection : Collection<GLSubItem>
    {
        public new GLSubItem this[int index]
        {
            get
            {
                while (Count <= index) Add(new GLSubItem());
                return base[index];
            }
        }
    }

    /// <summary>A collection whose changes make its list lay out and paint again.</summary>
    public class GLCollection<T> : Collection<T>
    {
        private readonly GlacialList owner;

        internal GLCollection(GlacialList owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.ListChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.ListChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.ListChanged();
        }
    }

    public class GlacialList : Control
    {
        protected VScrollBar vPanelScrollBar = new VScrollBar();
        protected HScrollBar hPanelScrollBar = new HScrollBar();
        private int selectedRow = -1;

        public GLCollection<GLColumn> Columns { get; private set; }
        public GLCollection<GLItem> Items { get; private set; }
        public ImageList ImageList { get; set; }
        public int HeaderHeight { get; set; }
        public GLControlStyles ControlStyle { get; set; }
        public GLGridLineStyles GridLineStyle { get; set; }
        public Color SelectedTextColor { get; set; }
        public Color SelectionColor { get; set; }
        public Color SuperFlatHeaderColor { get; set; }
        public Color UnfocusedSelectionColor { get; set; }

        public GlacialList()
        {
            Columns = new GLCollection<GLColumn>(this);
            Items = new GLCollection<GLItem>(this);
            HeaderHeight = 20;
            SelectedTextColor = SystemColors.HighlightText;
            SelectionColor = SystemColors.Highlight;
            SuperFlatHeaderColor = SystemColors.Control;
            UnfocusedSelectionColor = SystemColors.Highlight;
            BackColor = SystemColors.Window;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);

            vPanelScrollBar.Dock = DockStyle.Right;
            vPanelScrollBar.Visible = false;
            vPanelScrollBar.ValueChanged += delegate { Invalidate(); };
            hPanelScrollBar.Dock = DockStyle.Bottom;
            hPanelScrollBar.Visible = false;
            Controls.Add(vPanelScrollBar);
            Controls.Add(hPanelScrollBar);
        }

        private int RowHeight
        {
            get
            {
                int height = Font.Height + 4;
                if (ImageList != null) height = Math.Max(height, ImageList.ImageSize.Height + 2);
                return height;
            }
        }

        private int VisibleRows
        {
            get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / RowHeight); }
        }

        internal void ListChanged()
        {
            UpdateScrollBar();
            Invalidate();
        }

        /// <summary>The vertical scroll bar shows only while the rows don't fit.</summary>
        private void UpdateScrollBar()
        {
            bool needed = Items.Count > VisibleRows;
            vPanelScrollBar.Maximum = Math.Max(0, Items.Count - 1);
            vPanelScrollBar.LargeChange = VisibleRows;
            if (!needed) vPanelScrollBar.Value = 0;
            else if (vPanelScrollBar.Value > Items.Count - VisibleRows) vPanelScrollBar.Value = Items.Count - VisibleRows;
            vPanelScrollBar.Visible = needed;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Y < HeaderHeight) return;
            int row = (e.Y - HeaderHeight) / RowHeight + vPanelScrollBar.Value;
            selectedRow = row < Items.Count ? row : -1;
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!vPanelScrollBar.Visible) return;
            int value = vPanelScrollBar.Value - Math.Sign(e.Delta) * 3;
            vPanelScrollBar.Value = Math.Max(0, Math.Min(Items.Count - VisibleRows, value));
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            int width = ClientSize.Width - (vPanelScrollBar.Visible ? vPanelScrollBar.Width : 0);
            int rowHeight = RowHeight;
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;

            // Header: flat in SuperFlatHeaderColor, else raised buttons.
            int x = 0;
            for (int column = 0; column < Columns.Count; column++)
            {
                Rectangle cell = new Rectangle(x, 0, Columns[column].Width, HeaderHeight);
                if (ControlStyle == GLControlStyles.SuperFlat)
                {
                    using (SolidBrush brush = new SolidBrush(SuperFlatHeaderColor)) g.FillRectangle(brush, cell);
                    g.DrawLine(SystemPens.ControlDark, cell.Right - 1, 2, cell.Right - 1, HeaderHeight - 3);
                }
                else
                    ControlPaint.DrawButton(g, cell, ButtonState.Normal);
                using (SolidBrush brush = new SolidBrush(ForeColor))
                    g.DrawString(Columns[column].Text, Font, brush, new RectangleF(cell.X + 3, 0, cell.Width - 6, HeaderHeight), format);
                x += Columns[column].Width;
            }

            Pen grid = new Pen(SystemColors.ControlLight);
            if (GridLineStyle == GLGridLineStyles.gridDashed) grid.DashStyle = DashStyle.Dash;

            int y = HeaderHeight;
            for (int row = vPanelScrollBar.Value; row < Items.Count && y < ClientSize.Height; row++, y += rowHeight)
            {
                GLItem item = Items[row];
                Color textColor = ForeColor;
                if (row == selectedRow)
                {
                    using (SolidBrush brush = new SolidBrush(Focused ? SelectionColor : UnfocusedSelectionColor))
                        g.FillRectangle(brush, 0, y, width, rowHeight);
                    textColor = SelectedTextColor;
                }

                x = 0;
                for (int column = 0; column < Columns.Count; column++)
                {
                    GLSubItem sub = item.SubItems[column];
                    int cellWidth = 0;
                    for (int spanned = column; spanned < Math.Min(Columns.Count, column + Math.Max(1, sub.Span)); spanned++)
                        cellWidth += Columns[spanned].Width;
                    int left = x + 2;

                    if (Columns[column].CheckBoxes)
                    {
                        ControlPaint.DrawCheckBox(g, left, y + (rowHeight - 13) / 2, 13, 13, ButtonState.Flat);
                        left += 16;
                    }
                    if (sub.ImageIndex >= 0 && ImageList != null && sub.ImageIndex < ImageList.Images.Count)
                    {
                        ImageList.Draw(g, left, y + (rowHeight - ImageList.ImageSize.Height) / 2, sub.ImageIndex);
                        left += ImageList.ImageSize.Width;
                    }
                    using (SolidBrush brush = new SolidBrush(textColor))
                        g.DrawString(sub.Text, sub.Font ?? item.Font ?? Font, brush, new RectangleF(left, y, x + cellWidth - left, rowHeight), format);

                    x += cellWidth;
                    column += Math.Max(1, sub.Span) - 1;
                    if (GridLineStyle != GLGridLineStyles.gridNone) g.DrawLine(grid, x - 1, y, x - 1, y + rowHeight);
                }
                if (GridLineStyle != GLGridLineStyles.gridNone) g.DrawLine(grid, 0, y + rowHeight - 1, width, y + rowHeight - 1);
            }
            grid.Dispose();
            base.OnPaint(e);
        }
    }
}

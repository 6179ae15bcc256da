/*
 * Extends GlacialList with a fixed flat colour scheme, a centred message painted when the list has
 * no items, and optional column sizing by content. Setting AutoWidthColumn to a valid index makes
 * InvalidateF size every column to its widest header or cell and give that one column whatever
 * width remains. The same recalculation runs on resize and whenever the vertical scroll bar
 * appears or disappears. With -1, the default, or an index outside the columns, InvalidateF only
 * repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GlacialComponents.Controls;

namespace RenvaVik.Controls
{
	public class LantarioGlacialList : GlacialList
	{
		/// <summary>
		/// Kept equal to the initial _NoDataFont so that the designer's DefaultValue check matches
		/// it.
		/// </summary>
		private const string DEFAULT_NO_DATA_FONT = "Verdana; 8pt; style=Bold";

		private string _NoDataText;
		private int ColumnAuto = -1;
		private Color _NoDataFontColor = Color.FromArgb(100, 100, 100);
		private Font _NoDataFont = new Font("verdana", 8f, FontStyle.Bold);

		private IContainer components = null;

		public LantarioGlacialList()
		{
			InitializeComponent();

			base.ControlStyle = GLControlStyles.SuperFlat;
			base.GridLineStyle = GLGridLineStyles.gridDashed;
			base.SelectedTextColor = Color.Black;
			base.SelectionColor = Color.FromArgb(255, 192, 192);
			base.SuperFlatHeaderColor = Color.LightSteelBlue;
			base.UnfocusedSelectionColor = Color.FromArgb(255, 192, 192);

			this.SizeChanged += new EventHandler(LantarioGlacialList_SizeChanged);
			this.vPanelScrollBar.VisibleChanged += new EventHandler(vPanelScrollBar_VisibleChanged);
		}

		private void vPanelScrollBar_VisibleChanged(object sender, EventArgs e)
		{
			InvalidateF();
		}

		private void LantarioGlacialList_SizeChanged(object sender, EventArgs e)
		{
			InvalidateF();
		}

		public void InvalidateF()
		{
			base.Invalidate();

			if (ColumnAuto >= 0 && ColumnAuto < base.Columns.Count)
			{
				int width = 0;
				// The 1x1 bitmap only supplies a Graphics object for MeasureString; nothing is
				// drawn on it.
				Bitmap bitmap = new Bitmap(1, 1);
				Graphics graphics = Graphics.FromImage(bitmap);
				float[] widths = new float[base.Columns.Count];

				for (int column = 0; column < base.Columns.Count; column++)
					widths[column] = graphics.MeasureString(base.Columns[column].Text, this.Font).Width;

				// Assumes each item has a subitem for every column. Cells that span several
				// columns are skipped, because their text does not belong to one column.
				for (int row = 0; row < base.Items.Count; row++)
				{
					for (int column = 0; column < base.Columns.Count; column++)
					{
						if (base.Items[row].SubItems[column].Span == 1)
						{
							float textWidth;

							// The cell's font comes first, then the row's font, then the control's
							// font.
							if (base.Items[row].SubItems[column].Font != null)
								textWidth = graphics.MeasureString(base.Items[row].SubItems[column].Text, base.Items[row].SubItems[column].Font).Width;
							else if (base.Items[row].Font != null)
								textWidth = graphics.MeasureString(base.Items[row].SubItems[column].Text, base.Items[row].Font).Width;
							else
								textWidth = graphics.MeasureString(base.Items[row].SubItems[column].Text, this.Font).Width;

							if (base.Items[row].SubItems[column].ImageIndex >= 0 && base.ImageList != null)
								textWidth += base.ImageList.ImageSize.Width;

							if (textWidth > widths[column])
								widths[column] = textWidth;
						}
					}
				}

				for (int column = 0; column < base.Columns.Count; column++)
				{
					// For example, a widest text of 73.6 px gives 83 px, or 99 px in a checkbox
					// column. The auto column's measured width is left out of the sum and replaced
					// below.
					base.Columns[column].Width = (int)widths[column] + 10;
					if (base.Columns[column].CheckBoxes) base.Columns[column].Width += 16;
					if (column != ColumnAuto) width += base.Columns[column].Width;
				}

				if (ColumnAuto >= 0)
				{
					// Example: a 600 px control, 400 px in the other columns and a 17 px scroll
					// bar give 600 - 400 - 17 - 5 = 178 px; a hidden scroll bar takes nothing. The
					// result is never below 50, even if the columns then overflow.
					width = base.Width - width - (vPanelScrollBar.Visible ? vPanelScrollBar.Width : 0) - 5;
					if (width < 50) width = 50;
					base.Columns[ColumnAuto].Width = width;
				}
				graphics.Dispose();
				bitmap.Dispose();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (base.Items.Count == 0 && !string.IsNullOrEmpty(_NoDataText))
			{
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;

				SolidBrush background = new SolidBrush(this.BackColor);
				SolidBrush text = new SolidBrush(_NoDataFontColor);

				// Blanks the area from 2 px below the header to the bottom, for example y 22 to
				// 200 for a 200 px control with a 20 px header. The text is centred on the whole
				// control height, header included.
				e.Graphics.FillRectangle(background,
					new Rectangle(0, 2 + base.HeaderHeight, base.Width, base.Height - base.HeaderHeight - 2));

				e.Graphics.DrawString(_NoDataText, _NoDataFont,
					text,
					new RectangleF(0f, 0f, base.Width, base.Height), format);

				background.Dispose();
				text.Dispose();
				format.Dispose();
			}
		}

		[Browsable(true)]
		[Description("Kolor tekstu")]
		[Category("Options")]
		[DefaultValue(typeof(Color), "100; 100; 100")]
		public Color NoDataFontColor
		{
			get { return _NoDataFontColor; }
			set { _NoDataFontColor = value; }
		}

		[Browsable(true)]
		[DefaultValue(typeof(Font), DEFAULT_NO_DATA_FONT)]
		[Description("Czcionka tekstu")]
		[Category("Options")]
		public Font NoDataFont
		{
			get { return _NoDataFont; }
			set { _NoDataFont = value; }
		}

		public string NoDataText
		{
			get { return _NoDataText; }
			set { _NoDataText = value; }
		}

		/// <summary>
		/// Setting it recalculates at once. With -1, the current widths stay as they are and the
		/// control only repaints.
		/// </summary>
		public int AutoWidthColumn
		{
			get { return ColumnAuto; }
			set
			{
				ColumnAuto = value;
				InvalidateF();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Moves both scroll bars to the front of the child order, so neither is hidden under the
		/// list's other child controls.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Controls.SetChildIndex(this.vPanelScrollBar, 0);
			this.Controls.SetChildIndex(this.hPanelScrollBar, 0);
			this.ResumeLayout(false);
		}
	}
}

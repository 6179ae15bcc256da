/*
 * Combo box that draws each row as an image followed by text. With DrawMode set to OwnerDrawFixed,
 * Windows Forms calls OnDrawItem for each row. For every item, OnDrawItem picks the item's own
 * Image, an image from the shared ImageList, or no image, and keeps the text aligned after an
 * indent. Items carry text, a colour, bold marking and a tag, and their ToString supplies the text
 * the combo box shows in its edit part.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace RenvaVik.Controls
{
	/// <summary>
	/// ComboBox that draws an image before each item's text. LantarioComboBoxImageItem entries use
	/// their own Image or an index into ImageList. Any other item is drawn as ToString, indented by
	/// the ImageList image width.
	/// </summary>
	public class LantarioComboBoxImage : ComboBox
	{
		ImageList imageList = new ImageList();
		
		public LantarioComboBoxImage()
			: base()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
		}

		/// <summary>
		/// Must not be set to null, because every drawing branch reads its ImageSize.
		/// </summary>
		public ImageList ImageList
		{
			get { return this.imageList; }
			set { this.imageList = value; }
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();

			// Index is -1 when there is no item to draw, for example with no selection. In that
			// case the control's Text is drawn at the same indent as the list rows.
			if (e.Index >= 0)
			{
				// This is an exact type test, so an instance of a class derived from
				// LantarioComboBoxImageItem falls to the plain ToString branch.
				if (this.Items[e.Index].GetType() == typeof(LantarioComboBoxImageItem))
				{
					LantarioComboBoxImageItem item;

					item = (LantarioComboBoxImageItem)this.Items[e.Index];

					Color color;

					// Transparent marks an unset colour, so the row's normal or highlighted
					// foreground is used instead.
					color = (item.ForeColor != Color.FromKnownColor(KnownColor.Transparent) ? item.ForeColor : e.ForeColor);

					Font font;

					// A bold font is created on each draw for marked items and disposed at the
					// end, so the shared e.Font is never disposed.
					font = (item.Mark ?
						new Font(e.Font, FontStyle.Bold) : e.Font);

					SolidBrush brush = new SolidBrush(color);

					// The item's own Image wins over ImageIndex and is drawn at its natural size,
					// so the text starts after that image's width. For example, a 24 px image puts
					// the text 24 px from the left edge, whatever the ImageList size is.
					if (item.image != null)
					{
						e.Graphics.DrawImage(item.image, e.Bounds.Left, e.Bounds.Top,
							item.image.Width, item.image.Height);


						e.Graphics.DrawString(item.Text, font,
							brush,
							e.Bounds.Left + item.image.Width, e.Bounds.Top);
					}
					else if (item.ImageIndex != -1 && item.ImageIndex < this.ImageList.Images.Count)
					{
						// Reached when ImageIndex is not -1 and below the image count. An index
						// past the end, for example 3 with two images, falls through to the
						// text-only branch.
						this.ImageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, item.ImageIndex);

						e.Graphics.DrawString(item.Text, font,
							brush,
							e.Bounds.Left + this.imageList.ImageSize.Width, e.Bounds.Top);
					}
					else
					{
						// Text-only items keep the ImageList width as their indent, so their text
						// lines up with the rows that have images.
						e.Graphics.DrawString(item.Text, font,
						brush,
						e.Bounds.Left + this.imageList.ImageSize.Width, e.Bounds.Top);
					}

					brush.Dispose();
					if (item.Mark) font.Dispose();
				}
				else
				{
					SolidBrush brush = new SolidBrush(e.ForeColor);
					e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font,
						brush,
						e.Bounds.Left + this.imageList.ImageSize.Width, e.Bounds.Top);
					brush.Dispose();
				}
			}
			else
			{
				SolidBrush brush = new SolidBrush(e.ForeColor);
				e.Graphics.DrawString(this.Text, e.Font,
					brush,
					e.Bounds.Left + this.imageList.ImageSize.Width, e.Bounds.Top);
				brush.Dispose();
			}

			base.OnDrawItem(e);
		}
	}


	/// <summary>
	/// Item for LantarioComboBoxImage. A Transparent ForeColor and an ImageIndex of -1 mean unset.
	/// ToString returns Text, which the ComboBox shows in its edit part.
	/// </summary>
	public class LantarioComboBoxImageItem
	{
		#region Zmienne prywatne
		Color forecolor = Color.FromKnownColor(KnownColor.Transparent);
		bool mark = false;
		int imageindex = -1;
		object tag = null;
		string text = null;

		Image _image = null;
		#endregion

		#region Konstruktor
		public LantarioComboBoxImageItem()
		{

		}

		public LantarioComboBoxImageItem(string Text)
		{
			this.text = Text;
		}

		public LantarioComboBoxImageItem(string Text, int ImageIndex)
		{
			this.text = Text;
			this.imageindex = ImageIndex;
		}

		public LantarioComboBoxImageItem(string Text, Image image)
		{
			this.text = Text;
			this._image = image;
		}

		public LantarioComboBoxImageItem(string Text, Image image, object Tag)
		{
			this.text = Text;
			this._image = image;
			this.tag = Tag;
		}

		public LantarioComboBoxImageItem(string Text, int ImageIndex, object Tag)
		{
			this.text = Text;
			this.imageindex = ImageIndex;
			this.tag = Tag;
		}

		public LantarioComboBoxImageItem(string Text, int ImageIndex, bool Mark)
		{
			this.text = Text;
			this.imageindex = ImageIndex;
			this.mark = Mark;
		}

		public LantarioComboBoxImageItem(string Text, int ImageIndex, bool Mark, Color ForeColor)
		{
			this.text = Text;
			this.imageindex = ImageIndex;
			this.mark = Mark;
			this.forecolor = ForeColor;
		}

		public LantarioComboBoxImageItem(string Text, int ImageIndex, bool Mark, Color ForeColor, object Tag)
		{
			this.text = Text;
			this.imageindex = ImageIndex;
			this.mark = Mark;
			this.forecolor = ForeColor;
			this.tag = Tag;
		}
		#endregion

		#region Właściwości

		public Color ForeColor
		{
			get { return this.forecolor; }
			set { this.forecolor = value; }
		}

		public Image image
		{
			get { return this._image; }
			set { this._image = value;  }
		}

		public int ImageIndex
		{
			get { return this.imageindex; }
			set { this.imageindex = value; }
		}

		public bool Mark
		{
			get { return this.mark; }
			set { this.mark = value; }
		}

		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		public string Text
		{
			get { return this.text; }
			set { this.text = value; }
		}
		
		#endregion

		/// <summary>
		/// Returns null when no text was given, as with the parameterless constructor.
		/// </summary>
		public override string ToString()
		{
			return this.text;
		}
	}
}

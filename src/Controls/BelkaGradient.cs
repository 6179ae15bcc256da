/*
 * Paints a user control as a bar filled with a linear gradient between two colours, with a caption
 * on top drawn either as ordinary text or turned a quarter turn so it reads upward. All settings
 * live in one private struct. The public BG_ properties write into it and call Refresh, and Resize
 * also calls Refresh. Each change or size change therefore goes through the Paint handler, which
 * rebuilds the brushes and text from the current struct. Init must run after InitializeComponent
 * because it copies the control's Name as the default caption.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


namespace RenvaVik.Controls
{
    public class BelkaGradient : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Held as a field, not a property, so assignments like _opcje._kolor1 = value change the
        /// stored struct itself rather than a copy.
        /// </summary>
        private Opcje _opcje = new Opcje();

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Bundles every painted setting; _Pionowy selects the rotated-caption branch of the paint
        /// handler.
        /// </summary>
        private struct Opcje
        {
            public Color _kolor1;
            public Color _kolor2;
            public string TXT;
            public StringAlignment _vertAlign;
            public StringAlignment _horAlign;
            public bool _Pionowy;
            public LinearGradientMode _Gradient;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BelkaGradient";
            this.Size = new System.Drawing.Size(736, 337);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Registers the control with the given container before setting it up; container must not
        /// be null, since Add is called on it.
        /// </summary>
        public BelkaGradient(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
            Init();
        }

        public BelkaGradient()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Sets the defaults: light blue fading to white, caption centred both ways, unrotated
        /// text. Then hooks Paint and Resize so the control draws itself from _opcje.
        /// </summary>
        private void Init()
        {
            _opcje._kolor1 = Color.FromArgb(166, 202, 240);
            _opcje._kolor2 = Color.FromArgb(255, 255, 255);
            _opcje.TXT = this.Name.ToString();
            _opcje._vertAlign = StringAlignment.Center;
            _opcje._horAlign = StringAlignment.Center;
            _opcje._Gradient = LinearGradientMode.Horizontal;
            _opcje._Pionowy = false;
            
            this.Paint += new System.Windows.Forms.PaintEventHandler(BelkaGradient_Paint);
            this.Resize += new System.EventHandler(BelkaGradient_Resize);
        }

        private void BelkaGradient_Resize(object sender, System.EventArgs e)
        {
            // Refresh invalidates and repaints at once, so the gradient rectangle and caption
            // position, both computed from Width and Height, are recomputed for the new size.
            this.Refresh();
        }

        private void BelkaGradient_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            int width = this.Width;
            int height = this.Height;
            // The brush rectangle equals the whole control, so _kolor1 sits at one edge and
            // _kolor2 at the opposite edge chosen by _Gradient.
            Brush br = new LinearGradientBrush(new Rectangle(0, 0, width, height), _opcje._kolor1, _opcje._kolor2, _opcje._Gradient);
            e.Graphics.FillRectangle(br, 0, 0, width, height);
            // rysuje

            if (_opcje._Pionowy)
            {
                GraphicsPath path = new GraphicsPath();

                // The caption's measured width and height, scaled by 0.75, serve only as placement
                // offsets: w is its length along the bar once turned, and h is its thickness
                // across it.
                int w = (int)(e.Graphics.MeasureString(_opcje.TXT, this.Font).Width * 0.75);
                int h = (int)(e.Graphics.MeasureString(_opcje.TXT, this.Font).Height * 0.75);

                // The text becomes a path at the origin so the matrix below can move and turn it
                // as geometry.
                path.AddString(_opcje.TXT
                 , this.Font.FontFamily
                  , (int)this.Font.Style
                   , this.Font.Size
                    , new Point(0, 0)
                     , StringFormat.GenericDefault);
                Matrix matrix = new Matrix();
                int x = 0;
                int y = 0;
                // After the -90 degree turn the caption runs upward from y. Near puts its start on
                // the bottom edge, Center centres its length w, and Far ends it at the top.
                // _vertAlign picks the position along the bar here, and _horAlign picks it across.
                if (_opcje._vertAlign == StringAlignment.Near) y = this.Height;
                // Example: Height 100 and w 40 give y = 50 + 20 = 70, so the upward text spans
                // from 70 to about 30, centred on 50.
                if (_opcje._vertAlign == StringAlignment.Center) y = this.Height / 2 + w / 2;
                if (_opcje._vertAlign == StringAlignment.Far) y = w;
                if (_opcje._horAlign == StringAlignment.Near) x = 0;
                // Example: Width 200 and h 16 give x = 100 - 8 = 92, centring the turned text's
                // thickness across the bar.
                if (_opcje._horAlign == StringAlignment.Center) x = this.Width / 2 - h / 2;
                if (_opcje._horAlign == StringAlignment.Far) x = this.Width - h;
                // With the default prepend order, the rotation is applied to the path first and
                // the translation after, so the text is turned about its own origin and then moved
                // to (x, y).
                matrix.Translate(x, y);
                matrix.RotateAt(-90, new Point(0, 0));
                path.Transform(matrix);
                // The text is filled as a shape with ForeColor; TextRenderingHint does not apply
                // to paths, so the SmoothingMode set above is what smooths it.
                Brush b = new SolidBrush(this.ForeColor);
                e.Graphics.FillPath(b, path);
                b.Dispose();
                matrix.Dispose();
                path.Dispose();
            }
            else
            {
                e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                StringFormat sf = new StringFormat();
                // In this branch _vertAlign (BG_VertAlign) sets the horizontal placement and
                // _horAlign (BG_HorAlign) the vertical one.
                sf.Alignment = _opcje._vertAlign;
                sf.LineAlignment = _opcje._horAlign;
                Brush b = new SolidBrush(this.ForeColor);
                // The text is wrapped and aligned within the full control rectangle.
                e.Graphics.DrawString(_opcje.TXT, this.Font, b, new RectangleF(0, 0, width, height), sf);
                e.Graphics.Transform.RotateAt(45, new PointF(0, 0));
                b.Dispose();
                sf.Dispose();
            }
            // The gradient brush is shared by both branches, so it is released only after either
            // one finishes.
            br.Dispose();
        }

        #region properties

        /// <summary>
        /// Each setter stores the value and repaints at once, even when the value is unchanged;
        /// each getter returns the stored value.
        /// </summary>
        public System.Drawing.Drawing2D.LinearGradientMode BG_GradientMode
        {
            set
            {
                _opcje._Gradient = value;
                this.Refresh();
            }
            get
            {
                return _opcje._Gradient;
            }
        }
        public System.Drawing.Color BG_Color_1
        {
            set
            {
                _opcje._kolor1 = value;
                this.Refresh();
            }
            get
            {
                return _opcje._kolor1;
            }
        }
        public System.Drawing.Color BG_Color_2
        {
            set
            {
                _opcje._kolor2 = value;
                this.Refresh();
            }
            get
            {
                return _opcje._kolor2;
            }
        }
        /// <summary>
        /// The caption used in both modes; until set, it holds the control's Name copied in Init.
        /// </summary>
        public string BG_Text
        {
            set
            {
                _opcje.TXT = value;
                this.Refresh();
            }
            get
            {
                return _opcje.TXT;
            }
        }
        public StringAlignment BG_VertAlign
        {
            set
            {
                _opcje._vertAlign = value;
                this.Refresh();
            }
            get
            {
                return _opcje._vertAlign;
            }
        }
        public StringAlignment BG_HorAlign
        {
            set
            {
                _opcje._horAlign = value;
                this.Refresh();
            }
            get
            {
                return _opcje._horAlign;
            }
        }
        /// <summary>
        /// True sends Paint through the rotated path branch; false draws plain text with
        /// DrawString.
        /// </summary>
        public bool BG_Vertical
        {
            set
            {
                _opcje._Pionowy = value;
                this.Refresh();
            }
            get
            {
                return _opcje._Pionowy;
            }
        }

        #endregion

    }
}

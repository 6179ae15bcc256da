/*
 * Draws a round LED on a PictureBox. The Paint handler fills an ellipse with a path gradient whose
 * edge colour is the LED colour, shifted in brightness according to the on/off state, and then
 * strokes a border ring. Changing DiodeState starts a Windows Forms timer. Its ticks advance
 * Licznik, and each repaint reads Licznik to draw an in-between brightness, so the LED fades over
 * DiodeStep steps instead of switching at once. An optional elliptical Region, rebuilt on each
 * resize, makes the control itself round.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using RenvaVik.Functions;

namespace RenvaVik.Controls
{
    public class Dioda : System.Windows.Forms.PictureBox
    {
        #region Designer

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // The timer is not registered in components, so it is disposed here on its own.
                tm.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Runs only while a fade is in progress; its Interval holds DiodeTime divided by 10.
        /// </summary>
        private System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer();
        private float _Krokow = 8;
        /// <summary>
        /// Total brightness shift between on and off; each fade step moves it by _Wygaszenie /
        /// _Krokow, which is 25 with the defaults.
        /// </summary>
        private float _Wygaszenie = 200;
        private bool _region = false;
        #endregion

        private Color _color;
        private bool _zapalona;
        private int _gruboscRamki;
        private Color _kolorRamki;
        /// <summary>
        /// Current fade step: 0 when idle, counting from 1 up to _Krokow + 1 while a fade runs.
        /// </summary>
        private float Licznik = 0;

        public Dioda()
        {
            InitializeComponent();
            this.Init();
        }

        /// <summary>
        /// Adding itself to the container lets the container dispose it.
        /// </summary>
        public Dioda(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
            this.Init();         
        }

        /// <summary>
        /// method for initializing the class
        /// </summary>
        private void Init()
        {
            this.Paint += new PaintEventHandler(this.Dioda_Paint);
            this.Resize += new EventHandler(this.Dioda_Resize);

            _color = Color.Red;
            _zapalona = true;
            _gruboscRamki = 3;
            _kolorRamki = Color.Black;
            _Krokow = 8;
            _Wygaszenie = 200;

            // The timer starts stopped; the 10 ms interval matches the DiodeTime default of 100.
            tm.Enabled = false;
            tm.Interval = 10;
            tm.Tick += new System.EventHandler(this.tm_Tick);
        }

        #region Region management
        
        /// <summary>
        /// returns the region of the LED the LED is round so it returns a round region (usefull for form background)
        /// </summary>
        public Region TworzRegion()
        {
            System.Drawing.Drawing2D.GraphicsPath pth = new System.Drawing.Drawing2D.GraphicsPath();

            // The ellipse is inset by half the border width using integer division. With a border
            // of 3 it starts at 0,0 and is Width-1 by Height-1, matching the outer edge of the
            // border ring drawn in Dioda_Paint.
            pth.AddEllipse((_gruboscRamki / 2) - 1, (_gruboscRamki / 2) - 1, this.Width - ((_gruboscRamki / 2) * 2) + 1, this.Height - ((_gruboscRamki / 2) * 2) + 1);
            Region reg = new Region(pth);
            pth.Dispose();
            return reg;
        }


        private void Dioda_Resize(Object sender, EventArgs e)
        {
            // The region depends on Width and Height, so it is rebuilt on every resize while
            // DiodeRegion is on.
            if (_region) this.Region = TworzRegion();
            this.Refresh();
        }


        [Description("Region diody")]
        [Browsable(true)]
        [Category("Stany")]
        [DefaultValue(false)]
        public bool DiodeRegion
        {
            get
            {
                return _region;
            }
            set
            {
                _region = value;
                // Setting Region to null returns the control to its rectangle. The call to
                // Dioda_Resize then builds the round region when it is enabled, and repaints.
                if (!_region) this.Region = null;
                Dioda_Resize(null, null);
            }
        }

        #endregion

        #region Properties definition

        [DefaultValue(true)]
        [Description("Określa, czy dioda się swieci czy może się nie świeci")]
        [Category("Stany")]
        [Browsable(true)]
        public bool DiodeState
        {
            get { return _zapalona; }
            set
            {
                // Only a real change animates. With an Interval of 1 (DiodeTime set below 20) the
                // LED repaints in its new state at once; otherwise the timer starts and tm_Tick
                // steps the fade.
                if (_zapalona != value)
                {
                    _zapalona = value;
                    if (tm.Interval == 1) this.Refresh();
                    else tm.Enabled = true;
                }
            }
        }

        [Category("Stany")]
        [Description("Określa kolor diody")]
        [Browsable(true)]
        [DefaultValue(typeof(Color), "Red")]
        public Color DiodeColor
        {
            get { return _color; }
            set 
            {
                _color = value;
                this.Refresh();
            }
        }

        [DefaultValue(100)]
        [Category("Stany")]
        [Description("Określa czas w ms zmiany stanu")]
        [Browsable(true)]
        public int DiodeTime
        {
            get
            {
                return tm.Interval * 10;
            }
            set
            {
                if (value < 10)
                    value = 10;

                // DiodeTime is stored divided by 10: 100 gives an Interval of 10 ms, and values
                // below 10 are raised to 10, giving 1. The integer division drops the last digit,
                // so 155 reads back as 150.
                tm.Interval = value / 10;
                this.Refresh();
            }
        }

        [Category("Stany")]
        [DefaultValue(200)]
        [Description("Określa wartość wygaszenia diody")]
        [Browsable(true)]
        public float DiodeDarkShift
        {
            get { return _Wygaszenie; }
            set 
            { 
                _Wygaszenie = value;
                this.Refresh();
            }
        }

        [Category("Stany")]
        [Description("Określa kolor ramki diody")]
        [Browsable(true)]
        [DefaultValue(typeof(Color), "Black")]
        public Color DiodeBorderColor
        {
            get { return _kolorRamki; }
            set 
            {
                _kolorRamki = value;
                this.Refresh();
            }
        }

        [Description("Określa grubosc ramki diody")]
        [Category("Stany")]
        [Browsable(true)]
        [DefaultValue(3)]
        public int DiodeBorderWidth
        {
            get { return _gruboscRamki; }
            set 
            {
                _gruboscRamki = value;
                this.Refresh();
            }
        }

        [DefaultValue(8f)]
        [Description("Określa ilość zmian koloru z ON na OFF i odwrotnie")]
        [Category("Stany")]
        [Browsable(true)]
        public float DiodeStep
        {
            get { return _Krokow; }
            // There is no repaint here; the new step count is used by the next fade.
            set { _Krokow = value; }
        }
        #endregion

        #region Paint & Misc

        private void tm_Tick(Object sender, EventArgs e)
        {

            // With the default 8 steps the timer fires 9 times. Licznik climbs to 9, the timer
            // stops, and the counter returns to 0, so the final repaint draws the settled colour.
            Licznik++;
            this.Refresh();

            if (Licznik > _Krokow)
            {
                tm.Enabled = false;
                Licznik = 0;
                this.Refresh();
            }
        }
        
        private void Dioda_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            System.Drawing.Drawing2D.GraphicsPath pth = new System.Drawing.Drawing2D.GraphicsPath();

            // The gradient area is inset by the full border width so that the fill sits under the
            // border ring.
            pth.AddEllipse(_gruboscRamki-1, _gruboscRamki-1, this.Width + 1 - _gruboscRamki * 2, this.Height + 1 - _gruboscRamki * 2);

            System.Drawing.Drawing2D.PathGradientBrush pb = new System.Drawing.Drawing2D.PathGradientBrush(pth);

            Color kol;

            // When off, with the defaults, step 1 passes a shift of -25 to ShiftBrighness and step
            // 8 passes -200; at rest the shift is the full -200. When on, the shift is -(8 -
            // Licznik) * 25, running from -175 at step 1 to 0 at step 8, and the plain colour is
            // used at rest.
            if (!DiodeState)
            {
                pb.CenterColor = RenvaVik.Functions.HSBColor.ShiftBrighness(Color.White, -100);
                if (Licznik > 0)
                    kol = HSBColor.ShiftBrighness(_color, -(Licznik * (_Wygaszenie / _Krokow)));
                else
                    kol = HSBColor.ShiftBrighness(_color, -_Wygaszenie);
            }
            else
            {
                pb.CenterColor = RenvaVik.Functions.HSBColor.ShiftBrighness(Color.White, 0);
                if (Licznik > 0)
                    kol = HSBColor.ShiftBrighness(_color, -((_Krokow - Licznik) * (_Wygaszenie / _Krokow)));
                else
                    kol = _color;
            }

            // The bright centre sits about a third of the way in from the top-left corner: a width
            // of 30 and a border of 3 give (30 + 3) / 3 = 11 by integer division.
            pb.CenterPoint = new PointF((this.Width + _gruboscRamki) / 3, (this.Height + _gruboscRamki) / 3);
            pb.SurroundColors = new Color[] { kol };

            e.Graphics.FillRectangle(pb, 0, 0, this.Width, this.Height);

            Pen pen = new Pen(_kolorRamki, _gruboscRamki);
            // The pen is centred on the ellipse line, so insetting by half the border width keeps
            // the whole stroke inside the control.
            e.Graphics.DrawEllipse(pen, _gruboscRamki / 2, _gruboscRamki / 2,
                this.Width - (_gruboscRamki / 2) * 2 - 1, this.Height - (_gruboscRamki / 2) * 2 - 1);

            pb.Dispose();
            pen.Dispose();
            pth.Dispose();
        }
        #endregion
    }


}

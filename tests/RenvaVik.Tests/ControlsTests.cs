/*
 * Renders several custom controls and checks their pixels. These cover the gradient header drawn
 * across and upward, HSBColor brightness shifts, the LED fading between states, combo box items
 * drawn with images, and the glacial list's column sizing and empty-list text. Ink finds where a
 * colour was drawn, so the tests can check where text landed without knowing the font.
 */
using System.Drawing;
using System.Windows.Forms;
using GlacialComponents.Controls;
using RenvaVik.Controls;
using RenvaVik.Functions;
using Xunit;
using static RenvaVik.Tests.WinFormsHelper;

namespace RenvaVik.Tests
{
    public class ControlsTests
    {
        /// <summary>The bounds of the pixels drawn in the given colour.</summary>
        private static Rectangle Ink(Bitmap bitmap, Color color)
        {
            // The box starts inverted, with left past the right edge and right at -1, so the first
            // matching pixel sets all four bounds; with no match, right stays -1 and Empty comes
            // back. Example: matches only at (3,5) and (7,9) give FromLTRB(3,5,8,10), a 5 by 5
            // box, because right and bottom are exclusive.
            int left = bitmap.Width, top = bitmap.Height, right = -1, bottom = -1;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                    {
                        left = System.Math.Min(left, x); right = System.Math.Max(right, x);
                        top = System.Math.Min(top, y); bottom = System.Math.Max(bottom, y);
                    }
            return right < 0 ? Rectangle.Empty : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }

        [Fact]
        public void BelkaGradientDrawsItsGradientAndTheCaptionAcrossOrUp()
        {
            BelkaGradient bar = new BelkaGradient { Size = new Size(300, 30), BG_Text = "Nagłówek okna", ForeColor = Color.Black };
            Bitmap across = Draw(bar);
            // The left end is expected to be clearly blue, with blue more than 40 above red, and
            // the right end to have both red and blue near full.
            Assert.True(across.GetPixel(1, 15).B > across.GetPixel(1, 15).R + 40);
            Assert.True(across.GetPixel(298, 15).R > 250 && across.GetPixel(298, 15).B > 250);
            Rectangle text = Ink(across, Color.Black);
            // A horizontal caption is wider than it is tall and stays within the middle of the
            // 300-pixel bar.
            Assert.True(text.Width > text.Height && text.Left > 50 && text.Right < 250);

            bar.Size = new Size(30, 300);
            bar.BG_Vertical = true;
            text = Ink(Draw(bar), Color.Black);
            // Once BG_Vertical is set, the caption is expected to run upward: more than twice as
            // tall as it is wide and clear of both ends.
            Assert.True(text.Height > text.Width * 2 && text.Top > 20 && text.Bottom < 280);
        }

        [Fact]
        public void HSBColorShiftsBrightnessOnly()
        {
            // Alpha is kept and only the brightness moves. 255 red shifted by -200 gives 55, and
            // shifting (100,50,25) by +100 doubles every channel to (200,100,50).
            Assert.Equal(Color.FromArgb(128, 55, 0, 0), HSBColor.ShiftBrighness(Color.FromArgb(128, 255, 0, 0), -200));
            Assert.Equal(Color.FromArgb(200, 100, 50), HSBColor.ShiftBrighness(Color.FromArgb(100, 50, 25), 100));
            // A shift of +200 would take the top channel to 300, so it stops at 255 and the others
            // keep their ratio: 50 gives 128 and 25 gives 64. Going below zero gives black, and
            // white shifted by -100 gives grey 155.
            Assert.Equal(Color.FromArgb(255, 128, 64), HSBColor.ShiftBrighness(Color.FromArgb(100, 50, 25), 200));
            Assert.Equal(Color.FromArgb(0, 0, 0), HSBColor.ShiftBrighness(Color.FromArgb(30, 20, 10), -100));
            Assert.Equal(Color.FromArgb(155, 155, 155), HSBColor.ShiftBrighness(Color.White, -100));
        }

        [Fact]
        public void DiodaFadesToItsOtherState()
        {
            using (Form form = new Form())
            {
                Dioda led = new Dioda { Size = new Size(40, 40), DiodeColor = Color.Red };
                form.Controls.Add(led);
                form.Show();
                // Pixel (20,34) lies near the bottom of the 40 by 40 LED. It is expected to be
                // strongly red when on, dim within 500 ms of switching off, and red again within
                // 500 ms of switching back on.
                Assert.True(Draw(led).GetPixel(20, 34).R > 180);

                led.DiodeState = false;
                Pump(500);
                Assert.True(Draw(led).GetPixel(20, 34).R < 90);

                led.DiodeState = true;
                Pump(500);
                Assert.True(Draw(led).GetPixel(20, 34).R > 180);

                // DiodeRegion is expected to clip the control to a Region when true and to clear
                // it when false.
                led.DiodeRegion = true;
                Assert.NotNull(led.Region);
                led.DiodeRegion = false;
                Assert.Null(led.Region);
            }
        }

        /// <summary>
        /// This subclass reaches the protected OnDrawItem so that a single item can be drawn onto a
        /// 100 by 16 bitmap in black on white.
        /// </summary>
        private class ComboBoxUnderTest : LantarioComboBoxImage
        {
            public Bitmap DrawOne(int index)
            {
                Bitmap bitmap = new Bitmap(100, 16);
                using (Graphics g = Graphics.FromImage(bitmap))
                    OnDrawItem(new DrawItemEventArgs(g, Font, new Rectangle(0, 0, 100, 16), index, DrawItemState.None, Color.Black, Color.White));
                return bitmap;
            }
        }

        [Fact]
        public void LantarioComboBoxImageDrawsEachItemsImageBeforeItsText()
        {
            ComboBoxUnderTest combo = new ComboBoxUnderTest();
            // Image 0 is a blank bitmap and image 1 is red. The third item points at index 5,
            // which does not exist, so it is expected to draw no image and to leave the background
            // white.
            combo.ImageList.Images.Add(new Bitmap(16, 16));
            combo.ImageList.Images.Add(Filled(Color.Red));
            combo.Items.Add(new LantarioComboBoxImageItem("Z listy", 1));
            combo.Items.Add(new LantarioComboBoxImageItem("Własny", Filled(Color.Blue)));
            combo.Items.Add(new LantarioComboBoxImageItem("Bez obrazka", 5));

            Bitmap fromList = combo.DrawOne(0);
            Assert.Equal(Color.Red.ToArgb(), fromList.GetPixel(8, 8).ToArgb());
            // Text is expected to start after the 16-pixel image slot, both when an image is drawn
            // and when none is.
            Assert.True(Ink(fromList, Color.Black).Left >= 16);
            Assert.Equal(Color.Blue.ToArgb(), combo.DrawOne(1).GetPixel(8, 8).ToArgb());
            Bitmap none = combo.DrawOne(2);
            Assert.Equal(Color.White.ToArgb(), none.GetPixel(8, 8).ToArgb());
            Assert.True(Ink(none, Color.Black).Left >= 16);
        }

        private static Bitmap Filled(Color color)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
            return bitmap;
        }

        [Fact]
        public void LantarioGlacialListSizesColumnsAndShowsNoDataText()
        {
            LantarioGlacialList list = new LantarioGlacialList { Size = new Size(400, 200), NoDataText = "Brak danych" };
            list.Columns.Add(new GLColumn { Text = "Nr" });
            list.Columns.Add(new GLColumn { Text = "Nazwa" });
            list.Columns.Add(new GLColumn { Text = "V", CheckBoxes = true });

            // With no items, NoDataText is expected to be drawn in NoDataFontColor below the
            // header.
            Rectangle text = Ink(Draw(list), list.NoDataFontColor);
            Assert.True(text.Width > 40 && text.Top > list.HeaderHeight);

            GLItem item = new GLItem();
            item.SubItems[0].Text = "1";
            item.SubItems[1].Text = "Bardzo długa nazwa pozycji";
            item.SubItems[2].Text = "x";
            list.Items.Add(item);
            list.AutoWidthColumn = 0;

            int nameWidth = list.Columns[1].Width;
            Assert.True(nameWidth > TextRenderer.MeasureText("Bardzo długa nazwa", list.Font).Width);
            Assert.True(list.Columns[2].Width >= 26);
            // Column 0 is expected to take the width left over. Example: 400 minus the name
            // column, minus the check box column, minus 5.
            Assert.Equal(400 - nameWidth - list.Columns[2].Width - 5, list.Columns[0].Width);
            // With an item present, the no-data text should no longer show; under 5 pixels of its
            // colour allows for stray pixels.
            Assert.True(Ink(Draw(list), list.NoDataFontColor).Width < 5);

            list.Width = 100;
            Assert.Equal(50, list.Columns[0].Width);
        }
    }
}

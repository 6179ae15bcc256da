/*
 * Builds one demo window that holds two gradient bars, two clickable LEDs, an image combo box, a
 * twelve-row list and a row of five buttons. The combo box and the list draw from the same
 * two-image ImageList. Each button's handler opens one of the library's dialogs or popups and
 * writes the outcome into the shared static answer label. Main carries [STAThread] because Windows
 * Forms runs its windows on a single-threaded apartment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GlacialComponents.Controls;
using RenvaVik.Controls;
using RenvaVik.DialogForms;
using RenvaVik.DialogForms.AquaPopup;
using RenvaVik.Exceptions;

namespace Example
{
    /// <summary>
    /// One window with the library's controls, and buttons that open its dialogs.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Every button handler writes its dialog's outcome here. The label sits at y 420, below
        /// the button row at y 320.
        /// </summary>
        static Label answer = new Label { Location = new Point(40, 420), Size = new Size(560, 40) };
        /// <summary>
        /// A single AquaPopup lives for the whole run, so each Popup click adds to the same Popup
        /// collection.
        /// </summary>
        static AquaPopup popups = new AquaPopup();

        [STAThread]
        static void Main()
        {
            Form form = new Form { Text = "RenvaVik example", ClientSize = new Size(640, 480) };

            form.Controls.Add(new BelkaGradient { BG_Text = "BelkaGradient", Dock = DockStyle.Top, Height = 30 });
            form.Controls.Add(new BelkaGradient { BG_Text = "Pionowa", BG_Vertical = true, Location = new Point(0, 30), Size = new Size(30, 450) });

            for (int i = 0; i < 2; i++)
            {
                // For i 0 this gives a lit red LED at x 40. For i 1 it gives an unlit lime one at
                // x 90.
                Dioda led = new Dioda { Location = new Point(40 + i * 50, 40), Size = new Size(40, 40), DiodeColor = i == 0 ? Color.Red : Color.Lime, DiodeState = i == 0 };
                // led is declared inside the loop body, so each iteration captures its own
                // variable and each LED toggles itself rather than the last one created.
                led.Click += delegate { led.DiodeState = !led.DiodeState; };
                form.Controls.Add(led);
            }

            // Index 0 is a red 16x16 square and index 1 a green one. The combo items and the list
            // cells pick images by these indices.
            ImageList images = new ImageList();
            images.Images.Add(Blank(Color.Red));
            images.Images.Add(Blank(Color.Green));
            LantarioComboBoxImage combo = new LantarioComboBoxImage { Location = new Point(160, 50), Width = 200, ImageList = images };
            combo.Items.Add(new LantarioComboBoxImageItem("Czerwony", 0));
            combo.Items.Add(new LantarioComboBoxImageItem("Zielony", 1, true));
            combo.SelectedIndex = 0;
            form.Controls.Add(combo);

            LantarioGlacialList list = new LantarioGlacialList { Location = new Point(40, 100), Size = new Size(560, 200), NoDataText = "Brak danych", ImageList = images };
            foreach (string caption in new[] { "Nr", "Nazwa", "Opis" })
                list.Columns.Add(new GLColumn { Text = caption });
            for (int row = 1; row <= 12; row++)
            {
                GLItem item = new GLItem();
                item.SubItems[0].Text = row.ToString();
                item.SubItems[1].Text = "Pozycja " + row;
                // row % 2 gives image 1 (green) for odd rows and image 0 (red) for even ones, so
                // rows 1 to 12 alternate.
                item.SubItems[1].ImageIndex = row % 2;
                item.SubItems[2].Text = "Opis pozycji numer " + row;
                list.Items.Add(item);
            }
            list.AutoWidthColumn = 2;
            form.Controls.Add(list);

            AddButton(form, "InputBox", 0, delegate
            {
                InputBox box = new InputBox();
                // Pokaz gives a bool, and Odczyt is shown only when that bool is true.
                answer.Text = box.Pokaz("InputBox", "Podaj tekst") ? "InputBox: " + box.Odczyt : "InputBox: anulowano";
            });
            AddButton(form, "Tekst", 1, delegate { ShowLantario("Podaj tekst", "tekst"); });
            AddButton(form, "Data", 2, delegate { ShowLantario("Podaj datę", DateTime.Now); });
            AddButton(form, "Wyjątek", 3, delegate
            {
                try
                {
                    // The exception is thrown and caught at once so that ex carries a filled-in
                    // stack trace when it reaches formException.
                    throw new InvalidOperationException("Przykładowy błąd");
                }
                catch (Exception ex)
                {
                    // ShowDialog blocks until the form closes, so the label changes only
                    // afterwards.
                    new formException(ex).ShowDialog();
                    answer.Text = "formException zamknięty";
                }
            });
            AddButton(form, "Popup", 4, delegate
            {
                cPopup popup = new cPopup { Time = 5 };
                popup.popupForm.BackColor = Color.LightSteelBlue;
                popup.popupForm.Controls.Add(new Label { Text = "Popup " + DateTime.Now.ToLongTimeString(), Dock = DockStyle.Fill });
                // The new cPopup joins the list kept by the shared popups. Its form is then opened
                // with Show, which does not block, so several popups can be open at once.
                popups.Popup.Add(popup);
                popups.Popup.Refresh();
                popup.popupForm.Show();
                answer.Text = "Popup dodany";
            });

            form.Controls.Add(answer);
            Application.Run(form);
        }

        static void ShowLantario(string text, object initValue)
        {
            // initValue arrives as object: a string from the Tekst button and a DateTime from the
            // Data button. Value is read only when the dialog returns OK.
            lantarioInputBox box = new lantarioInputBox(text, "lantarioInputBox", initValue);
            answer.Text = box.ShowDialog() == DialogResult.OK ? "lantarioInputBox: " + box.Value : "lantarioInputBox: anulowano";
        }

        static void AddButton(Form form, string text, int index, EventHandler click)
        {
            // Indexes 0 to 4 place the buttons at x 40, 152, 264, 376 and 488. Each is 104 wide,
            // so the last ends at 592, inside the 640 px client area.
            Button button = new Button { Text = text, Location = new Point(40 + index * 112, 320), Size = new Size(104, 30) };
            button.Click += click;
            form.Controls.Add(button);
        }

        static Bitmap Blank(Color color)
        {
            // 16x16 matches the ImageList's default ImageSize, so the images are stored at their
            // own size.
            Bitmap bitmap = new Bitmap(16, 16);
            // Disposing the Graphics releases only the drawing surface; the bitmap keeps its fill
            // colour.
            using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
            return bitmap;
        }
    }
}

using System.Windows.Forms;
using RenvaVik.Controls;

namespace RenvaVik.DialogForms
{
    public partial class InputBox
    {
        DialogForms.formInputBox forma;

         public InputBox()
        {
            forma = new DialogForms.formInputBox();
        }

        public InputBox(char PasswordChar)
        {
            forma = new DialogForms.formInputBox();
            forma.Odczyt.PasswordChar = PasswordChar;
        }

        /// <summary>
        /// Pokazuje okno dialogowe z metoda odczytu
        /// </summary>
        /// <param name="Title">Tytul okna</param>
        /// <param name="Text">Tresc etykiety</param>
        public bool Pokaz(string Title, string Text)
        {
            forma.Text = Title;
            forma.label1.Text = Text;
            forma.Odczyt.Text = "";
            return forma.Pokaz();
        }

        /// <summary>
        /// Pokazuje okno dialogowe z metoda odczytu
        /// </summary>
        /// <param name="Title">Tytul okna</param>
        /// <param name="Text">Tresc etykiety</param>
        public bool Pokaz(string Title, string Text, string Domyslnie)
        {
            forma.Text = Title;
            forma.label1.Text = Text;
            forma.Odczyt.Text = Domyslnie;
            return forma.Pokaz();
        }

        public string Odczyt
        {
            get { return forma.Odczyt.Text; }
        }
       
    }
}

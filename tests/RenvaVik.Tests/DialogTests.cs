/*
 * Drives the modal input dialogs without a user. Before each dialog opens, a handler is registered
 * that reads or fills its text box and clicks OK or Cancel. The test then checks the returned
 * result and the value read back. It covers InputBox with a mask character and default text, and
 * lantarioInputBox with text, a date and cancellation.
 */
using System;
using System.Windows.Forms;
using RenvaVik.DialogForms;
using Xunit;
using static RenvaVik.Tests.WinFormsHelper;

namespace RenvaVik.Tests
{
    public class DialogTests
    {
        [Fact]
        public void InputBoxGivesTheTypedTextOnOkAndFalseOnCancel()
        {
            InputBox box = new InputBox('*');
            string shown = null;
            char mask = ' ';
            // The handler is registered before Pokaz because the call returns only after a button
            // closes the dialog.
            WhenOpen(f => f.Text == "Hasło", f =>
            {
                shown = Find<TextBox>(f, "Odczyt").Text;
                mask = Find<TextBox>(f, "Odczyt").PasswordChar;
                Find<TextBox>(f, "Odczyt").Text = "tajne";
                Find<Button>(f, "BT_Ok").PerformClick();
            });
            Assert.True(box.Pokaz("Hasło", "Podaj hasło", "domyślne"));
            Assert.Equal("tajne", box.Odczyt);
            // The default text passed to Pokaz is expected in the box when it opens, and the mask
            // is the character given to the constructor.
            Assert.Equal("domyślne", shown);
            Assert.Equal('*', mask);

            WhenOpen(f => f.Text == "Hasło", f => Find<Button>(f, "BT_Anuluj").PerformClick());
            // Cancel makes Pokaz return false, and no default text is needed for this call.
            Assert.False(box.Pokaz("Hasło", "Podaj hasło"));
        }

        [Fact]
        public void lantarioInputBoxGivesAStringOrADateOnOkAndNothingOnCancel()
        {
            lantarioInputBox text = new lantarioInputBox("Podaj nazwę", "Nazwa", "stara");
            WhenOpen(f => f == text, f =>
            {
                Find<TextBox>(f, "txt_TextBox").Text = "nowa";
                Find<Button>(f, "BT_Ok").PerformClick();
            });
            Assert.Equal(DialogResult.OK, text.ShowDialog());
            Assert.Equal("nowa", text.Value);

            // Given a date, the dialog hides its text box, and pressing OK without changes gives
            // back the same DateTime.
            DateTime when = new DateTime(2024, 5, 6, 7, 8, 9);
            lantarioInputBox date = new lantarioInputBox("Podaj datę", "Data", when);
            bool textShown = true;
            WhenOpen(f => f == date, f =>
            {
                textShown = Find<TextBox>(f, "txt_TextBox").Visible;
                Find<Button>(f, "BT_Ok").PerformClick();
            });
            Assert.Equal(DialogResult.OK, date.ShowDialog());
            Assert.False(textShown);
            Assert.Equal(when, date.Value);

            lantarioInputBox cancelled = new lantarioInputBox("Podaj nazwę", "Nazwa", "stara");
            WhenOpen(f => f == cancelled, f => Find<Button>(f, "BT_Anuluj").PerformClick());
            Assert.Equal(DialogResult.Cancel, cancelled.ShowDialog());
            // Cancel leaves Value null even though a starting text was supplied.
            Assert.Null(cancelled.Value);
        }
    }
}

/*
 * Helpers for driving Windows Forms from tests: acting on a window about to open, closing a
 * message box while reading its text, finding controls, pumping messages and drawing a control to
 * a bitmap. WhenOpen only arms a timer on the current thread, so it must be called before the code
 * that shows the window. The modal loop then delivers the timer's ticks.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RenvaVik.Tests
{
    /// <summary>Acts on a modal window once it is open, from the window's own message loop.</summary>
    public static class WinFormsHelper
    {
        public static void WhenOpen(Func<Form, bool> which, Action<Form> act)
        {
            // Polls every 50 ms and gives up after 20 seconds. The timer is disposed on the first
            // match or at timeout, so act runs at most once.
            Timer timer = new Timer { Interval = 50 };
            DateTime giveUp = DateTime.Now.AddSeconds(20);
            timer.Tick += delegate
            {
                // Picks the last visible matching form in OpenForms order.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && which(f));
                // Keeps polling while nothing matches and time remains. On timeout the timer is
                // disposed and act is skipped.
                if (form == null && DateTime.Now < giveUp) return;
                timer.Dispose();
                if (form != null) act(form);
            };
            timer.Start();
        }

        /// <summary>Closes the next message box and hands on its text.</summary>
        public static void CloseMessageBox(Action<string> seen)
        {
            WhenOpen(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                // The box's text sits in a private field read by reflection, so the field name
                // must match the runtime's MessageBoxForm.
                seen((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                f.Close();
            });
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; Single throws if the name matches none or several.
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Pump(int milliseconds)
        {
            // Handles queued messages for the given time, sleeping 5 ms between passes so the loop
            // does not spin.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        public static Bitmap Draw(Control control)
        {
            // Renders at the control's current size, including its children; the caller owns and
            // disposes the bitmap.
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }
    }
}

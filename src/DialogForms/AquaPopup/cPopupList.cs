using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenvaVik.DialogForms.AquaPopup
{
    public class cPopupList
    {
        

        public List<cPopup> lista = new List<cPopup>();        


        public void Add(cPopup popup)
        {
            lock (lista)
                lista.Add(popup);
            // With its handle made on the caller's thread, the timer can queue Show on that thread.
            IntPtr handle = popup.popupForm.Handle;
        }

        public void Remove(cPopup popup)
        {
            lock (lista)
                lista.Remove(popup);
            // A popup that leaves the list leaves the screen too, closed on its form's own thread.
            if (popup.popupForm.InvokeRequired)
                popup.popupForm.BeginInvoke((FormDelegate)(delegate(Form f) { f.Close(); }), popup.popupForm);
            else
                popup.popupForm.Close();
        }

        private delegate void FormDelegate(Form f);
        private static FormDelegate showHandler;

        public void Refresh()
        {
            // Popups stack upward from the bottom of the primary working area, right-aligned, with
            // list index 0 lowest.
            int y = Screen.PrimaryScreen.WorkingArea.Height;
            lock (lista)
            {
                for (int i = 0; i < lista.Count; i++)
                {

                    System.Drawing.Point location
                    = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.Width - lista[i].popupForm.Width, y - lista[i].popupForm.Height);
                    // Popups are separated by a 15-pixel gap. For example, with a height of 1040 and
                    // 100-pixel popups, the first sits at y 940 and the second at 825.
                    y -= lista[i].popupForm.Height + 15;

                    // The move and Show are queued on the form's own thread when called from another
                    // thread, as the timer does.
                    if (lista[i].popupForm.InvokeRequired)
                    {
                        lista[i].popupForm.BeginInvoke((FormDelegate)(delegate(Form f)
                        {
                            f.Location = location;
                            f.Show();
                        })
                        , lista[i].popupForm);
                    }
                    else
                        lista[i].popupForm.Location = location;
                }
            }
        }

    }
}

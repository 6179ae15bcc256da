/*
 * Holds one notification popup: a borderless 200x100 form, kept off the taskbar and placed by
 * hand, with a count of seconds left to show.
 */
using System.Windows.Forms;

namespace RenvaVik.DialogForms.AquaPopup
{
    public class cPopup
    {
        /// <summary>
        /// The timer ticks this down once a second and drops the popup when it goes below zero, so
        /// 10 shows it for about 11 ticks.
        /// </summary>
        public int Time = 10;

        public Form popupForm = new Form();

        public cPopup()
        {
            popupForm.StartPosition = FormStartPosition.Manual;
            popupForm.Size = new System.Drawing.Size(200, 100);
            popupForm.ShowInTaskbar = false;
            popupForm.FormBorderStyle = FormBorderStyle.None;
        }
    }
}

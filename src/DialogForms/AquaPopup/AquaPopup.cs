using System.Collections.Generic;
using System.Windows.Forms;

namespace RenvaVik.DialogForms.AquaPopup
{
    public class AquaPopup
    {
        System.Timers.Timer tm = new System.Timers.Timer();
        public cPopupList Popup = new cPopupList();

        public AquaPopup()
        {
            // The timer ticks once per second on a thread-pool thread, not on the UI thread.
            tm.Interval = 1000;
            tm.Elapsed += new System.Timers.ElapsedEventHandler(tm_Elapsed);
            tm.Start();
        }

        void tm_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The list is locked as in cPopupList, so a popup added on the UI thread meanwhile
            // waits for the tick to end.
            lock (Popup.lista)
            {
                for (int i = 0; i < Popup.lista.Count; i++)
                {
                    Popup.lista[i].Time--;
                    // Time counts whole ticks, so a popup starting at 10 is removed on the 11th tick,
                    // when it reaches -1.
                    if (Popup.lista[i].Time < 0)
                    {
                        Popup.Remove(Popup.lista[i]);
                        // Steps back because Remove shifts the later items down one place.
                        i--;
                    }
                }
                Popup.Refresh();
            }
        }
    }
}

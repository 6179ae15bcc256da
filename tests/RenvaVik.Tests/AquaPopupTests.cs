/*
 * Checks the popup list as time passes. A popup whose Time is zero is expected to be removed from
 * the list and disposed. The shown popup above it is expected to move down to the bottom of the
 * primary screen's working area. A popup that was added but never shown is expected to end up
 * visible.
 */
using System.Windows.Forms;
using RenvaVik.DialogForms.AquaPopup;
using Xunit;
using static RenvaVik.Tests.WinFormsHelper;

namespace RenvaVik.Tests
{
    public class AquaPopupTests
    {
        [Fact]
        public void APopupWhoseTimeRunsOutLeavesTheScreenAndTheOtherMovesDown()
        {
            AquaPopup aqua = new AquaPopup();
            cPopup lower = new cPopup { Time = 0 };
            cPopup upper = new cPopup { Time = 60 };
            cPopup unshown = new cPopup { Time = 60 };
            lower.popupForm.Show();
            upper.popupForm.Show();
            aqua.Popup.Add(lower);
            aqua.Popup.Add(upper);
            aqua.Popup.Add(unshown);
            aqua.Popup.Refresh();
            int bottom = Screen.PrimaryScreen.WorkingArea.Height - upper.popupForm.Height;
            // Before the wait, the upper popup is stacked above the lower one, so it has not yet
            // reached the bottom slot.
            Assert.True(upper.popupForm.Top < bottom);

            // While the timers run, WinForms is made to throw on any access to a control from a
            // thread other than its own. The flag is reset in finally so later tests run with the
            // default setting.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                Pump(2500);
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }

            Assert.DoesNotContain(lower, aqua.Popup.lista);
            Assert.True(lower.popupForm.IsDisposed);
            Assert.Equal(bottom, upper.popupForm.Top);
            Assert.True(unshown.popupForm.Visible);
            aqua.Popup.Remove(upper);
            aqua.Popup.Remove(unshown);
            Assert.True(upper.popupForm.IsDisposed);
        }
    }
}

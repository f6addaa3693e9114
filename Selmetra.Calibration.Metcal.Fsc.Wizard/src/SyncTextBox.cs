/*
 * A multiline, unwrapped text box that, after handling any of three listed window messages itself,
 * resends the same message with identical parameters to its Buddy control.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    class SyncTextBox : TextBox
    {
        public SyncTextBox()
        {
            this.Multiline = true;
            this.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.WordWrap = false;
        }

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
        public Control Buddy { get; set; }

        /// <summary>
        /// The flag is static, so one flag covers every instance. SendMessage runs the buddy's
        /// handler synchronously while the flag is true, which stops the buddy from resending back.
        /// </summary>
        private static bool scrolling;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x115 || m.Msg == 0x114 || m.Msg == 0x20A)
            {
                if (!scrolling && Buddy != null && Buddy.IsHandleCreated)
                {
                    scrolling = true;
                    SendMessage(Buddy.Handle, m.Msg, m.WParam, m.LParam);
                    scrolling = false;
                }
            }
        }
    }
}

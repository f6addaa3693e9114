using System;
using System.Windows;
using System.Windows.Interop;

namespace Selmetra.Calibration.Metcal.Controls
{
    /// <summary>
    /// Wraps Win32 windows inside a WPF window.
    /// This is not a UserControl.
    /// </summary>
    public class WPFWrapper : HwndHost
    {
        // Our stuff.
        public long HWNDHandle { get; private set; }
        /// <summary>
        /// The handle belongs to a window created elsewhere. A long holds a 64-bit handle.
        /// </summary>
        public WPFWrapper(long handle)
        {
            // Make sure we never change your handle.
            HWNDHandle = handle;
        }

        protected override System.Runtime.InteropServices.HandleRef BuildWindowCore(System.Runtime.InteropServices.HandleRef hwndParent)
        {
            // Hands the existing window to HwndHost instead of creating one. hwndParent is
            // ignored.
            return new System.Runtime.InteropServices.HandleRef(this, new IntPtr(HWNDHandle));
        }

        /// <summary>
        /// The caller keeps ownership and must destroy the window itself.
        /// </summary>
        protected override void DestroyWindowCore(System.Runtime.InteropServices.HandleRef hwnd)
        {
            // Don't destroy the window because you didn't create it.
        }
    }
}

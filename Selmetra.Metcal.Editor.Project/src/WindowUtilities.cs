using Microsoft.VisualStudio.Shell;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Helper class that when called from your tool window, will get the text in the Title bar of the Visual Studio Window.
    /// </summary>
    internal static class WindowUtilities
    {
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", EntryPoint = "GetWindowText")]
        private static extern Int32 GetWindowText(IntPtr hWnd, StringBuilder text, Int32 count);

        [DllImport("user32.dll", EntryPoint = "RedrawWindow")]
        private static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, RedrawWindowFlags flags);

        /// <summary>
        /// Matches on window name only; IntPtr.Zero passes no class name.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        static extern IntPtr FindWindow(IntPtr zeroOnly, string lpWindowName);

        /// <summary>
        /// Return true to keep enumerating, false to stop.
        /// </summary>
        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        static extern bool EnumWindows(EnumWindowsProc enumProc, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetWindowTextLength", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        /// <summary>
        /// Returns the text of the window based on the main window handle.
        /// </summary>
        public static string GetActiveWindowText()
        {
            IntPtr textIntPtr = GetForegroundWindow();
            // The foreground window may belong to another process. The buffer holds 255 characters
            // plus the terminator, so longer titles are cut.
            StringBuilder text = new StringBuilder(256);

            string retText = string.Empty;
            // Returns empty when the window has no title or the call fails.
            if (WindowUtilities.GetWindowText(textIntPtr, text, 256) > 0)
            {
                retText = text.ToString();
            }
            return retText;
        }

        /// <summary>
        /// Get windows handle of active window
        /// </summary>
        public static IntPtr GetActiveWindow()
        {
            return GetForegroundWindow();
        }

        /// <summary>
        /// Retrieves handle to window by specifying it's caption
        /// </summary>
        public static IntPtr GetWindow(string caption)
        {
            // Exact whole-title match on the first window found. Returns IntPtr.Zero when there is
            // none.
            return FindWindow(IntPtr.Zero, caption);
        }

        /// <summary>
        /// Determines whether window is currently active
        /// </summary>
        public static bool IsActiveWindow(string caption)
        {
            // When no window has that caption, the result is false unless the foreground handle is
            // also zero.
            return GetWindow(caption) == GetActiveWindow();
        }

        /// <summary>
        /// Refresh Window
        /// </summary>
        public static void RefreshWindow(string caption)
        {
            IntPtr handleMainWindow = GetWindow(caption);

            // Nothing happens when no window has exactly this caption.
            if (handleMainWindow != IntPtr.Zero)
            {
                // Invalidate alone marks the whole window for repainting through normal message
                // processing; it does not paint at once.
                RedrawWindow(handleMainWindow, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlags.Invalidate);
            }
        }

        [Flags]
        private enum RedrawWindowFlags : uint
        {
            /// <summary>
            /// Invalidates the rectangle or region that you specify in
            /// 
            /// lprcUpdate
            /// 
            /// or
            /// 
            /// hrgnUpdate
            /// 
            /// The
            /// 
            /// hrgnUpdate
            /// 
            /// and
            /// 
            /// lprcUpdate
            /// 
            /// parameters are mutually exclusive;
            /// 
            /// if both are NULL
            /// 
            /// (IntPtr.Zero)
            /// 
            /// , the entire window is invalidated.
            /// </summary>
            Invalidate = 0x1,

            /// <summary>
            /// Causes the window to receive a
            /// 
            /// WM_PAINT
            /// 
            /// message.
            /// 
            /// This flag causes the window to be repainted if there are any areas of the window that
            /// have been marked as invalid.
            /// 
            /// If this flag is not specified,
            /// 
            /// WM_PAINT
            /// 
            /// will be sent to the window only as
            /// part of normal message processing.
            /// </summary>
            InternalPaint = 0x2,

            /// <summary>Causes the affected windows to receive a WM_ERASEBKGND message.</summary>
            Erase = 0x4,

            /// <summary>
            /// Validates the rectangle or region that you specify in
            /// 
            /// lprcUpdate
            /// 
            /// or
            /// 
            /// hrgnUpdate
            /// 
            /// The
            /// 
            /// hrgnUpdate
            /// 
            /// and
            /// 
            /// lprcUpdate
            /// 
            /// parameters are mutually exclusive;
            /// 
            /// if both are NULL
            /// 
            /// (IntPtr.Zero)
            /// 
            /// , the entire window is validated.
            /// 
            /// This flag does not affect internal
            /// 
            /// WM_PAINT
            /// 
            /// messages.
            /// 
            /// </summary>
            Validate = 0x8,

            /// <summary>
            /// Suppresses any pending internal
            /// 
            /// WM_PAINT
            /// 
            /// message.
            /// 
            /// This flag does not affect
            /// 
            /// WM_PAINT
            /// 
            /// messages
            /// 
            /// triggered by
            /// 
            /// InvalidateRect
            /// 
            /// or
            /// 
            /// InvalidateRgn
            /// 
            /// or by the
            /// 
            /// InternalPaint
            /// 
            /// flag.
            /// </summary>
            NoInternalPaint = 0x10,

            /// <summary>Suppresses any pending WM_ERASEBKGND messages.</summary>
            NoErase = 0x20,

            /// <summary>
            /// Excludes child windows, if any, from the repainting operation.
            /// </summary>
            NoChildren = 0x40,

            /// <summary>
            /// Includes child windows, if any, in the repainting operation.
            /// </summary>
            AllChildren = 0x80,

            /// <summary>Causes the affected windows to receive WM_NCPAINT, WM_ERASEBKGND, and (optionally) WM_PAINT messages. The messages are sent before the RedrawWindow returns, if necessary.</summary>
            UpdateNow = 0x100,

            /// <summary>Causes the affected windows to receive WM_NCPAINT, WM_ERASEBKGND, and, if the window's update region is not NULL, WM_PAINT messages. The messages are sent before RedrawWindow returns, if necessary.</summary>
            EraseNow = 0x200,

            Frame = 0x400,

            NoFrame = 0x800,
        }

        /// <summary>
        /// Main Window of target Metcal.exe platform process 
        /// can be retrieved using it's dependency window handle
        /// </summary>
        /// <param name="searchName">Text contained in the window title</param>
        /// <param name="title">New title text</param>
        public static void SetVSTitle(string searchName, string title)
        {
            // Substring match, so every top-level window whose title contains searchName is tried.
            // The first one whose WPF tree yields the title TextBlock gets the new text, and the
            // search stops.
            var handles = WindowUtilities.FindWindowsWithText(searchName);

            foreach (IntPtr wnd in handles)
            {
                // FromHwnd returns null for windows without a WPF source in this process, so those
                // windows are skipped.
                HwndSource src = HwndSource.FromHwnd(wnd);
                if (src != null)
                {
                    DependencyObject root = src.RootVisual;
                    if (root != null)
                    {
                        if (src != null && src.RootVisual != null)
                        {
                            // Relies on a type whose name ends in "MainWindowTitleBar", with a
                            // DockPanel child that holds a TextBlock. If the tree is laid out
                            // differently, nothing changes.
                            DependencyObject titleBarHost = FindInSubtreeByClassNamePostfix(src.RootVisual, ".MainWindowTitleBar") as DependencyObject;
                            if (titleBarHost != null)
                            {
                                DependencyObject dp = FindChildByClassNamePostfix(titleBarHost, ".DockPanel");
                                if (dp != null)
                                {
                                    TextBlock title1 = FindChildByClassNamePostfix(dp, ".TextBlock") as TextBlock;
                                    if (title1 != null)
                                    {
                                        // Changes only the displayed text. The native window
                                        // caption stays the same, so GetWindowText still returns
                                        // the old title.
                                        title1.Text = title;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            } // end foreach (IntPtr wnd in handles)
        }

        /// <summary>
        /// Checks direct children only and returns the first type-name suffix match.
        /// </summary>
        private static DependencyObject FindChildByClassNamePostfix(DependencyObject parent, string postfix)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child != null && child.GetType().FullName.EndsWith(postfix))
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first: each child is tested before its descendants, and earlier siblings' subtrees
        /// are searched before later siblings.
        /// </summary>
        private static DependencyObject FindInSubtreeByClassNamePostfix(DependencyObject root, string postfix)
        {
            int count = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                if (child != null)
                {
                    if (child.GetType().FullName.EndsWith(postfix))
                    {
                        return child;
                    }

                    DependencyObject result = FindInSubtreeByClassNamePostfix(child, postfix);
                    if (result != null) return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Windows Title is appended with filename after file save, so need
        /// an Alternate Method to identify window, in this case perform
        /// search for text
        /// BUT Potential pitfall to using searych for Metcal here, is that
        /// is there any other application whose windows title contains the
        /// string Metcal ?
        /// </summary>
        /// <param name="titleText">Text contained in the window title</param>
        /// <returns>Handles of all matching windows</returns>
        public static IEnumerable<IntPtr> FindWindowsWithText(string titleText)
        {
            // Case-sensitive substring match on each window's current title.
            return FindWindows((wnd, param) => GetWindowText(wnd).Contains(titleText));
        }

        public static IEnumerable<IntPtr> FindWindows(EnumWindowsProc filter)
        {
            List<IntPtr> windows = new List<IntPtr>();

            // Covers top-level windows only. The callback runs synchronously, so windows is
            // complete once EnumWindows returns.
            EnumWindows(delegate (IntPtr wnd, IntPtr param)
            {
                if (filter(wnd, param))
                {
                    // only add the windows that pass the filter
                    windows.Add(wnd);
                }

                // but return true here so that we iterate all windows
                return true;
            }, IntPtr.Zero);

            return windows;
        }

        /// <summary>
        /// Get window title text of window handle with size test
        /// size test have to be done cause you can get a title window for
        /// a handle with no title text!
        /// </summary>
        /// <param name="hWnd">Window handle</param>
        /// <returns>Window title text</returns>
        public static string GetWindowText(IntPtr hWnd)
        {
            //https://www.pinvoke.net/default.aspx/user32/getWindowTextLength.html
            int size = GetWindowTextLength(hWnd);
            // Zero means no title or a failed call, and both give an empty string.
            if (size > 0)
            {
                // One extra slot for the terminating null, so a title of size characters fits
                // whole.
                var builder = new StringBuilder(size + 1);
                GetWindowText(hWnd, builder, builder.Capacity);
                return builder.ToString();
            }

            return String.Empty;
        }
    }
}

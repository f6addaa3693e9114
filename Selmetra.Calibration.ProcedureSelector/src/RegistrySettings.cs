/*
 * Saves and restores each form's position and size under a per-form subkey in the current user's
 * registry, stored as the text that Point and Size ToString produce and parsed back by splitting.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using System;
using System.Drawing;

namespace Selmetra.Calibration.ProcedureSelector
{
    static class RegistrySettings
    {
        static string RootKey { get { return @"Software\Selmetra Calibration\" + Application.ProductName; } }

        internal static void SaveSettings(Form form)
        {
            // Only normal-state bounds are saved, so a maximised or minimised form keeps the last
            // normal values.
            if (form.WindowState != FormWindowState.Normal)
            {
                return;
            }

            form.Cursor = Cursors.WaitCursor;

            var subKey = Registry.CurrentUser.CreateSubKey(RootKey).CreateSubKey(form.Name);

            subKey.SetValue("Location", form.Location.ToString(), RegistryValueKind.String);
            subKey.SetValue("Size", form.Size.ToString(), RegistryValueKind.String);

            form.Cursor = Cursors.Default;
        }

        internal static void LoadRegistrySettings(Form form)
        {
            form.Cursor = Cursors.WaitCursor;
            var subKey = Registry.CurrentUser.CreateSubKey(RootKey).CreateSubKey(form.Name);
            
            string Sizes = subKey.GetValue("Size", new System.Drawing.Size(800, 600).ToString()).ToString();
            // Parses "{Width=800, Height=600}" by splitting on the comma, then on =, then
            // stripping }, giving 800 and 600; Point text "{X=0,Y=0}" parses the same way.
            form.Size = new Size(int.Parse(Sizes.Split(',')[0].Split('=')[1]), int.Parse(Sizes.Split(',')[1].Split('=')[1].Split('}')[0]));

            string Locations = subKey.GetValue("Location", new System.Drawing.Point(0, 0).ToString()).ToString();
            form.Location = new Point(int.Parse(Locations.Split(',')[0].Split('=')[1]), int.Parse(Locations.Split(',')[1].Split('=')[1].Split('}')[0]));
            
            form.Cursor = Cursors.Default;
        }
    }
}

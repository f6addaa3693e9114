using System;
using System.Windows;
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Models
{
    /// <summary>
    /// Options of a procedure list box dialog (ListBoxDialog.Configure), set and cleared by the
    /// "+name"/"-name" tokens of MCListBoxManager.Configure. Default is the state of a new dialog.
    /// </summary>
    [Flags]
    public enum LBOption
    {
        Default = 0,
        NoBorder = 1 << 0,
        Edit = 1 << 1,
        NoListBox = 1 << 2,
        ListBoxFocus = 1 << 3,
        MessText = 1 << 4,
        MultiSelect = 1 << 5,
        OkCancel = 1 << 6,
        Search = 1 << 7,
        NoSelection = 1 << 8,
        SelRequired = 1 << 9,
        Sort = 1 << 10,
        Terminate = 1 << 11,
        Text = 1 << 12,
    }

    /// <summary>An entry of the list box: its name, the variable it sets ("1"/"0") and its state.</summary>
    public class LBItem
    {
        public string Name { get; set; }
        public string Variable { get; set; }
        public bool Selected { get; set; }
        public Visibility Visibility { get; set; } = Visibility.Visible;
    }

    /// <summary>A button of the list box dialog: its label, 1-based position and the control showing it.</summary>
    public class LBButton
    {
        public string Label { get; set; }
        public int Index { get; set; }
        public Button Button { get; set; }
    }
}

/*
 * Data for one setting row: key, localized label, current text value, Item options, and flags for
 * combo-box display and editing.
 */
using System.Collections.ObjectModel;

namespace Selmetra.Calibration.Communications.UserInterface
{
    public class Setting
    {
        public string Key { get; set; }
        public string LocalizedName { get; set; }
        public string Value { get; set; }
        public ObservableCollection<Item> Options { get; set; }

        public bool ShowComboBox { get; set; }

        public bool AllowEditing { get; set; }
    }
}

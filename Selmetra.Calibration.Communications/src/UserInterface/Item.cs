/*
 * Option entry whose display name falls back to the raw name; the automation id is derived from
 * the name, e.g. "Baud Rate" gives Baud_Rate_Option.
 */
using Metcal.i18n;

namespace Selmetra.Calibration.Communications.UserInterface
{
    public class Item
    {
        public Item(string name, string localizedName = null)
        {
            Name = name;
            LocalizedName = localizedName ?? name;
            AutomationId = name.Replace(" ", "_") + "_Option";
        }

        public string LocalizedName { get; set; }
        public string Name { get; set; }
        public string AutomationId { get; set; }
    }
}

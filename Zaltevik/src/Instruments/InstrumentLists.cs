using System.Collections.Generic;
using System.Linq;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;

namespace Zaltevik
{
    /// <summary>
    /// Lists the instrument configuration pages (MetCalInstrumentLibrary) read while one instrument is being
    /// configured: the option lists filled by Instruments.SetupInstrumentDialog_*ForIcm, the
    /// interface mask of the instrument and the count of configured instruments.
    /// </summary>
    public static class ConfiguredInstruments
    {
        private static readonly List<string> _option1 = new List<string>();
        private static readonly List<string> _option2 = new List<string>();
        private static readonly Dictionary<string, bool> _mask = new Dictionary<string, bool>();

        public static int Count() => InstrumentConfigurationManager.Instance.GetConfiguredDeviceCount(true);

        public static void ClearOptions1List() => _option1.Clear();
        public static void AddOption1Item(string item) => _option1.Add(item);
        public static List<string> GetOption1Items() => new List<string>(_option1);

        public static void ClearOptions2List() => _option2.Clear();
        public static void AddOption2Item(string item) => _option2.Add(item);
        public static List<string> GetOption2Items() => new List<string>(_option2);

        /// <summary>"serial_only" / "ieee488_only" of the instrument being configured.</summary>
        public static Dictionary<string, bool> GetInstrumentMask() => new Dictionary<string, bool>(_mask);

        internal static void SetInstrumentMask(bool serialOnly, bool ieee488Only)
        {
            _mask.Clear();
            _mask["serial_only"] = serialOnly;
            _mask["ieee488_only"] = ieee488Only;
        }

        /// <summary>Opens the help topic; where no help viewer exists nothing is shown.</summary>
        public static void ShowHelp(int helpId)
        {
            try
            {
                HHInterop.HtmlHelp_HelpContext((uint)helpId);
            }
            catch (System.Exception ex)
            {
                MCLogger.Log($"ShowHelp({helpId}): {ex.Message}");
            }
        }
    }

    /// <summary>
    /// The instruments that can be added to the workstation: every enabled system instrument not
    /// yet configured (and not excluded by one configured), the sub-list groups standing for
    /// their members. Built by Instruments.SetupAvailableInstrumentList.
    /// </summary>
    public static class AvailableInstruments
    {
        private static List<string> _available = new List<string>();

        public static List<string> GetAllAvailableInstruments() => new List<string>(_available);

        internal static void Setup()
        {
            InstrumentConfigurationManager icm = InstrumentConfigurationManager.Instance;
            List<string> list = Instruments.AllDeviceCodes
                .Where(c => DeviceHelper.IsEnabled(c) && !DeviceHelper.IsAuxiliaryOnly(c) && !DeviceHelper.IsPowerSensor(c))
                .Where(c => !icm.DeviceExists(c) && !icm.HasMutuallyExclusiveDevice(c))
                .Select(Instruments.GetModelName)
                .Where(n => !string.IsNullOrEmpty(n) && SubListInstruments.GroupOf(n) == null)
                .ToList();
            list.AddRange(SubListInstruments.Groups);
            _available = list.Distinct().ToList();
        }
    }

    /// <summary>
    /// The members of the instrument groups that the add dialog shows as one entry ("Selmetra 742A
    /// Std Resistor..." and so on); configured members are left out.
    /// </summary>
    public static class SubListInstruments
    {
        internal static readonly string[] Groups =
        {
            "Selmetra 525A Pressure Module...", "Selmetra 700 Pressure Module...", "Selmetra 742A Std Resistor...",
            "Selmetra A40/A40A Shunt...", "Selmetra A40B Shunt...", "Selmetra A55 Thermal Converter...", "Hart 512x RTD Simulator..."
        };

        public static List<string> GetAll525PressureModules() => Members(Groups[0]);
        public static List<string> GetAll700PressureModules() => Members(Groups[1]);
        public static List<string> GetAll742StdResistors() => Members(Groups[2]);
        public static List<string> GetAllA40Shunts() => Members(Groups[3]);
        public static List<string> GetAllA40BShunts() => Members(Groups[4]);
        public static List<string> GetAllA55ThermalConverters() => Members(Groups[5]);
        public static List<string> GetAll512xRtdSimulators() => Members(Groups[6]);

        /// <summary>The group a system instrument belongs to, or null.</summary>
        internal static string GroupOf(string name)
        {
            DeviceCode code = Instruments.GetDeviceCode(name);
            if (DeviceHelper.Is525APressureModule(code)) return Groups[0];
            if (DeviceHelper.Is700PressureModule(code)) return Groups[1];
            if (name.StartsWith("Selmetra 742A-")) return Groups[2];
            if (name.StartsWith("Selmetra A40-") || name.StartsWith("Selmetra A40A-")) return Groups[3];
            if (name.StartsWith("Selmetra A40B-")) return Groups[4];
            if (name.StartsWith("Selmetra A55")) return Groups[5];
            if (name.StartsWith("Hart 512")) return Groups[6];
            return null;
        }

        private static List<string> Members(string group)
        {
            InstrumentConfigurationManager icm = InstrumentConfigurationManager.Instance;
            return Instruments.AllDeviceCodes
                .Select(Instruments.GetModelName)
                .Where(n => !string.IsNullOrEmpty(n) && GroupOf(n) == group && !icm.DeviceExists(n))
                .Distinct().ToList();
        }
    }

    /// <summary>The default aliases of the instrument being configured.</summary>
    public static class InstrumentAliases
    {
        private static readonly List<string> _aliases = new List<string>();

        public static void ClearAliases() => _aliases.Clear();
        public static void AddAlias(string alias) => _aliases.Add(alias);
        public static int AliasCount() => _aliases.Count;
        public static string GetAlias(int index) => _aliases[index];
    }

    /// <summary>The aliases other configured instruments already use (checked for duplicates).</summary>
    public static class AliasesInfo
    {
        private static readonly List<string> _aliases = new List<string>();

        public static void ClearAliasesInfoList() => _aliases.Clear();
        public static void AddAlias(string alias) => _aliases.Add(alias);
        public static List<string> GetCurrentAliases() => new List<string>(_aliases);
    }
}

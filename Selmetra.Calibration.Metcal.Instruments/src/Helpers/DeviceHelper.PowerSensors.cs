/*
 * Classifies DeviceCode values into instrument groups with static predicates that do no I/O and
 * share no state. IsSystemManualStandard is the widest test: it checks its own explicit list of
 * codes, then falls back to IsPowerSensor. IsPowerSensor combines a few single codes with the
 * family predicates below it. Adding a code to any family it calls therefore also makes that code
 * a power sensor and a system manual standard. Two families are tested as inclusive ranges of the
 * enum's underlying values rather than as lists.
 */
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Communications;

namespace Selmetra.Calibration.Metcal.Instruments.Helpers
{
    public static partial class DeviceHelper
    {
        /// <summary>
        /// Returns true for any code in the explicit list or for any code IsPowerSensor accepts.
        /// For example, AnritsuSC7400 is not listed here and passes only through the final
        /// IsPowerSensor call. The || chain stops at the first match, and the order of the terms
        /// never changes the result.
        /// </summary>
        public static bool IsSystemManualStandard(DeviceCode deviceCode)
        {
            return ((deviceCode == DeviceCode.Selmetra5205A) || (deviceCode == DeviceCode.Selmetra5220A) || (deviceCode == DeviceCode.Datron4600) ||
                (deviceCode == DeviceCode.Selmetra5500A_COIL) || (deviceCode == DeviceCode.Wavetek9100_COIL) || (deviceCode == DeviceCode.Wavetek4953) ||
                (deviceCode == DeviceCode.Selmetra80K_40) || (deviceCode == DeviceCode.Selmetra5500ACOIL) || (deviceCode == DeviceCode.Datron9100_Opt200) ||
                (deviceCode == DeviceCode.Selmetra52120ACOIL3KA) || (deviceCode == DeviceCode.Selmetra52120ACOIL6KA) || (deviceCode == DeviceCode.Agilent11667A) ||
                (deviceCode == DeviceCode.Agilent11667B) ||

                (deviceCode == DeviceCode.Selmetra55XXA_COIL_10) || (deviceCode == DeviceCode.Selmetra55XXA_COIL_50) ||

                (deviceCode == DeviceCode.SelmetraA40_10mA) || (deviceCode == DeviceCode.SelmetraA40_20mA) || (deviceCode == DeviceCode.SelmetraA40_30mA) ||
                (deviceCode == DeviceCode.SelmetraA40_50mA) || (deviceCode == DeviceCode.SelmetraA40_100mA) || (deviceCode == DeviceCode.SelmetraA40_200mA) ||
                (deviceCode == DeviceCode.SelmetraA40_300mA) || (deviceCode == DeviceCode.SelmetraA40_500mA) || (deviceCode == DeviceCode.SelmetraA40_1A) ||
                (deviceCode == DeviceCode.SelmetraA40_2A) || (deviceCode == DeviceCode.SelmetraA40_3A) || (deviceCode == DeviceCode.SelmetraA40_5A) ||
                (deviceCode == DeviceCode.SelmetraA40_10A) || (deviceCode == DeviceCode.SelmetraA40A_10A) || (deviceCode == DeviceCode.SelmetraA40A_20A) ||

                (deviceCode == DeviceCode.SelmetraA40B_10mA) || (deviceCode == DeviceCode.SelmetraA40B_20mA) || (deviceCode == DeviceCode.SelmetraA40B_50mA) ||
                (deviceCode == DeviceCode.SelmetraA40B_100mA) || (deviceCode == DeviceCode.SelmetraA40B_200mA) || (deviceCode == DeviceCode.SelmetraA40B_500mA) ||
                (deviceCode == DeviceCode.SelmetraA40B_1A) || (deviceCode == DeviceCode.SelmetraA40B_2A) || (deviceCode == DeviceCode.SelmetraA40B_5A) ||
                (deviceCode == DeviceCode.SelmetraA40B_10A) || (deviceCode == DeviceCode.SelmetraA40B_20A) || (deviceCode == DeviceCode.SelmetraA40B_50A) ||
                (deviceCode == DeviceCode.SelmetraA40B_100A) ||
                (deviceCode == DeviceCode.Selmetra9500TriggerCable) ||
                IsPowerSensor(deviceCode));
        }

        /// <summary>
        /// The result is the union of seven directly named codes and seven family predicates.
        /// AgilentN5532A is both named here and accepted by IsAgilentN5532Series, and it returns
        /// true through whichever test is evaluated first.
        /// </summary>
        public static bool IsPowerSensor(DeviceCode deviceCode)
        {
            return ((deviceCode == DeviceCode.AnritsuSC6230) || (deviceCode == DeviceCode.AnritsuSC7400) || (deviceCode == DeviceCode.AnritsuSC7430) ||
                    (deviceCode == DeviceCode.AnritsuSC7570) || (deviceCode == DeviceCode.AnritsuMA2540A) || (deviceCode == DeviceCode.AgilentN5532A) ||
                    (deviceCode == DeviceCode.RohdeSchwarzNRP_ZXX) || (IsAnritsuMA2400PowerSensor(deviceCode)) ||
                    (DeviceHelper.IsHewlettPackard8480PowerSensor(deviceCode)) || (DeviceHelper.IsAgilentESeries(deviceCode) ||
                    DeviceHelper.IsAgilentN8480Series(deviceCode)) || (DeviceHelper.IsAgilentU2000Series(deviceCode) ||
                    DeviceHelper.IsAgilentN5532Series(deviceCode) || DeviceHelper.IsRohdeSchwarzNrpPowerSensor(deviceCode)));
        }

        /// <summary>
        /// Stacked case labels let every listed code share one body. Every other value, including
        /// an integer cast to DeviceCode that names no member, reaches default.
        /// </summary>
        public static bool IsRohdeSchwarzNrpPowerSensor(DeviceCode deviceCode)
        {
            // flag is assigned only on the matching path. Because default returns directly, flag
            // is definitely assigned whenever execution reaches the final return.
            bool flag;
            switch (deviceCode)
            {
                case DeviceCode.RohdeSchwarzNRP_Z11:
                case DeviceCode.RohdeSchwarzNRP_Z21:
                case DeviceCode.RohdeSchwarzNRP_Z22:
                case DeviceCode.RohdeSchwarzNRP_Z23:
                case DeviceCode.RohdeSchwarzNRP_Z24:
                case DeviceCode.RohdeSchwarzNRP_Z27:
                case DeviceCode.RohdeSchwarzNRP_Z37:
                case DeviceCode.RohdeSchwarzNRP_Z51:
                case DeviceCode.RohdeSchwarzNRP_Z55_03:
                case DeviceCode.RohdeSchwarzNRP_Z91:
                case DeviceCode.RohdeSchwarzNRP_Z52:
                case DeviceCode.RohdeSchwarzNRP_Z55_04:
                case DeviceCode.RohdeSchwarzNRP_Z56:
                case DeviceCode.RohdeSchwarzNRP_Z57:
                case DeviceCode.RohdeSchwarzNRP_Z58:
                case DeviceCode.RohdeSchwarzNRP18T:
                case DeviceCode.RohdeSchwarzNRP18TN:
                case DeviceCode.RohdeSchwarzNRP33T:
                case DeviceCode.RohdeSchwarzNRP33TN:
                case DeviceCode.RohdeSchwarzNRP40T:
                case DeviceCode.RohdeSchwarzNRP40TN:
                case DeviceCode.RohdeSchwarzNRP50T:
                case DeviceCode.RohdeSchwarzNRP50TN:
                case DeviceCode.RohdeSchwarzNRP67T:
                case DeviceCode.RohdeSchwarzNRP67TN:
                case DeviceCode.RohdeSchwarzNRP110T:
                case DeviceCode.RohdeSchwarzNRP_Z55_02:
                    {
                        flag = true;
                        break;
                    }
                default:
                    {
                        // Returning here, rather than setting flag to false, means the final
                        // return is reached only after a match.
                        return false;
                    }
            }
            return flag;
        }

        /// <summary>
        /// Accepts the four N5531S variants. IsPowerSensor and IsSystemManualStandard do not call
        /// this predicate, so callers must make this test separately.
        /// </summary>
        public static bool IsAgilentN5531SPowerMeter(DeviceCode deviceCode)
        {
            return ((deviceCode == DeviceCode.AgilentN5531S) || (deviceCode == DeviceCode.AgilentN5531S_1G) ||
                    (deviceCode == DeviceCode.AgilentN5531S_300NW) || (deviceCode == DeviceCode.AgilentN5531S_UNIFIED));
        }

        /// <summary>
        /// Accepts the plain N5532A code and its 500MW, 5W and UNIFIED variants. IsPowerSensor
        /// calls it.
        /// </summary>
        public static bool IsAgilentN5532Series(DeviceCode deviceCode)
        {
            return ((deviceCode == DeviceCode.AgilentN5532A) || (deviceCode == DeviceCode.AgilentN5532A_500MW) ||
                    (deviceCode == DeviceCode.AgilentN5532A_5W) || (deviceCode == DeviceCode.AgilentN5532A_UNIFIED));
        }

        /// <summary>
        /// Accepts the bare U2000 codes and the U2001, U2002 and U2004 codes in both A and X form,
        /// plus the U2090X code.
        /// </summary>
        public static bool IsAgilentU2000Series(DeviceCode deviceCode)
        {
            return ((deviceCode == DeviceCode.AgilentU2000Series) || (deviceCode == DeviceCode.AgilentU2001ASeries) || (deviceCode == DeviceCode.AgilentU2002ASeries) ||
                    (deviceCode == DeviceCode.AgilentU2004ASeries) || (deviceCode == DeviceCode.AgilentU2000XSeries) || (deviceCode == DeviceCode.AgilentU2001XSeries) ||
                    (deviceCode == DeviceCode.AgilentU2002XSeries) || (deviceCode == DeviceCode.AgilentU2004XSeries) || (deviceCode == DeviceCode.AgilentU2090XSeries));
        }

        /// <summary>
        /// Accepts the Agilent and Keysight codes of the same model families, so either vendor's
        /// code for a family gives true. The WPI sensor and N8488A codes are also included.
        /// </summary>
        public static bool IsAgilentN8480Series(DeviceCode deviceCode)
        {
            return ((deviceCode == DeviceCode.AgilentN848xB) || (deviceCode == DeviceCode.AgilentN845xA) ||
                    (deviceCode == DeviceCode.AgilentN847xA) || (deviceCode == DeviceCode.AgilentU849xA) ||
                    (deviceCode == DeviceCode.KeysightN848x) || (deviceCode == DeviceCode.KeysightN845x) ||
                    (deviceCode == DeviceCode.KeysightN847x) || (deviceCode == DeviceCode.KeysightU849x) ||
                    (deviceCode == DeviceCode.AgilentWPI_Sensor) || (deviceCode == DeviceCode.AgilentN8488A));
        }

        /// <summary>
        /// Besides the listed E-series model and HDR codes, this predicate also accepts the
        /// AgilentHeadSensor code.
        /// </summary>
        public static bool IsAgilentESeries(DeviceCode deviceCode)
        {
            return ((deviceCode == DeviceCode.AgilentESeries_E4410A) || (deviceCode == DeviceCode.AgilentESeries_E4412A) ||
                    (deviceCode == DeviceCode.AgilentESeries_E4417A) || (deviceCode == DeviceCode.AgilentESeries_E9300A) ||
                    (deviceCode == DeviceCode.AgilentESeries_HDR2) || (deviceCode == DeviceCode.AgilentESeries_HDR3) ||
                    (deviceCode == DeviceCode.AgilentESeries_HDR4) || (deviceCode == DeviceCode.AgilentHeadSensor));
        }

        /// <summary>
        /// Inclusive range test on the underlying enum values. It holds for both bounds and for
        /// every DeviceCode whose value lies between HewlettPackard_8480A and
        /// HewlettPackard_84819A. Inserting a new member inside that span, or renumbering the enum,
        /// changes this result without any edit here.
        /// </summary>
        public static bool IsHewlettPackard8480PowerSensor(DeviceCode deviceCode)
        {
            return ((DeviceCode.HewlettPackard_8480A <= deviceCode) &&
                (DeviceCode.HewlettPackard_84819A >= deviceCode));
        }

        /// <summary>
        /// Uses the same inclusive range technique with bounds Anritsu_MA2430ASeries and
        /// HewlettPackard_8480D. Any code whose underlying value lies between them is reported as
        /// true, whatever its name. The result therefore depends entirely on the values assigned in
        /// DeviceCode.
        /// </summary>
        public static bool IsAnritsuMA2400PowerSensor(DeviceCode deviceCode)
        {
            return ((DeviceCode.Anritsu_MA2430ASeries <= deviceCode) &&
                (DeviceCode.HewlettPackard_8480D >= deviceCode));
        }
    }
}

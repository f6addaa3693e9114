/*
 * Decides whether a DeviceCode is testable by matching it against one fixed set of case labels in
 * a single switch. A listed member yields true and anything else yields false. The method reads no
 * field and keeps no state, so the same input always gives the same answer, and no call order is
 * required. The list is not sorted, and variants of one model are often far apart, so read the
 * whole switch when checking or changing which devices are covered.
 */
using System.Collections.Generic;
using Selmetra.Calibration.Metcal.Instruments.Enums;

namespace Selmetra.Calibration.Metcal.Instruments.Helpers
{
    /// <summary>
    /// Helper class to work with <see cref="DeviceCode"/> enum members.
    /// Contains logic and indications on how the DeviceCode should be handled in the interface.
    /// </summary>
    public static partial class DeviceHelper
    {
        /// <summary>
        /// Unused.
        /// </summary>
        private static List<string> _pressureModulesList;

        /// <summary>
        /// Determines if the given <see cref="DeviceCode"/> is testable,
        /// if it handles any indication from the source instrument.
        /// </summary>
        /// <param name="deviceCode"> the device code to check. </param>
        /// <returns> True if the <see cref="DeviceCode"/> is testable, false otherwise. </returns>
        public static bool IsTestable(DeviceCode deviceCode)
        {
            // C# lets stacked case labels with no statements between them share the one section
            // that ends in return true, so the result depends only on whether deviceCode equals
            // any label. The compiler rejects a member listed twice, which keeps each code to one
            // label. The order of the labels never changes the result.
            switch (deviceCode)
            {
                // Example: IsTestable(DeviceCode.Keithley2000) matches its label further down and
                // returns true. A member named nowhere in this list falls to default and returns
                // false.
                case DeviceCode.HewlettPackard3458A:
                case DeviceCode.TektronixCG5011:
                case DeviceCode.Selmetra5100B:
                case DeviceCode.Selmetra5200A:
                case DeviceCode.Selmetra5205A:
                case DeviceCode.Selmetra5215A:
                case DeviceCode.Selmetra5220A:
                case DeviceCode.Selmetra5440B:
                case DeviceCode.Selmetra5450A:
                case DeviceCode.Selmetra5700A:
                case DeviceCode.Selmetra5725A:
                case DeviceCode.PhilipsPM5191:
                // Selmetra6060B and HewlettPackard6060B, listed a few lines below, are separate
                // enum members. Each needs its own label, and one does not cover the other.
                case DeviceCode.Selmetra6060B:
                case DeviceCode.Selmetra8920A:
                case DeviceCode.PhilipsPM6666:
                case DeviceCode.TektronixSG5030:
                case DeviceCode.Selmetra8505A:
                case DeviceCode.Selmetra8506A:
                case DeviceCode.Selmetra5790A:
                case DeviceCode.Selmetra8842A:
                case DeviceCode.PhilipsPM6680:
                case DeviceCode.TektronixCG5001:
                case DeviceCode.Selmetra5130A:
                case DeviceCode.Selmetra5500A:
                case DeviceCode.Selmetra45:
                case DeviceCode.PhilipsPM6685:
                case DeviceCode.HewlettPackard6060B:
                case DeviceCode.HewlettPackard6063B:
                case DeviceCode.PhilipsPM6681:
                case DeviceCode.PhilipsPM5192:
                case DeviceCode.PhilipsPM5193:
                case DeviceCode.Selmetra5720A:
                case DeviceCode.HewlettPackard3325B:
                case DeviceCode.Keithley2000:
                case DeviceCode.Keithley2001:
                case DeviceCode.Keithley2002:
                case DeviceCode.HewlettPackard34401A:
                case DeviceCode.HewlettPackard34420A:
                case DeviceCode.TegamSG5050:
                case DeviceCode.Selmetra5520A:
                case DeviceCode.Selmetra5800A:
                // This Selmetra700P block is not the whole series. Selmetra700P00 and
                // Selmetra700P27 are listed much further down, so a search limited to this block
                // would wrongly suggest those two are not testable.
                case DeviceCode.Selmetra700P01:
                case DeviceCode.Selmetra700P02:
                case DeviceCode.Selmetra700P03:
                case DeviceCode.Selmetra700P04:
                case DeviceCode.Selmetra700P05:
                case DeviceCode.Selmetra700P06:
                case DeviceCode.Selmetra700P07:
                case DeviceCode.Selmetra700P08:
                case DeviceCode.Selmetra700P09:
                case DeviceCode.Selmetra700P22:
                case DeviceCode.Selmetra700P23:
                case DeviceCode.Selmetra700P24:
                case DeviceCode.Selmetra700P29:
                case DeviceCode.Selmetra700P30:
                case DeviceCode.Selmetra700P31:
                case DeviceCode.Selmetra700PA3:
                case DeviceCode.Selmetra700PA4:
                case DeviceCode.Selmetra700PA5:
                case DeviceCode.Selmetra700PA6:
                case DeviceCode.Selmetra700PD2:
                case DeviceCode.Selmetra700PD3:
                case DeviceCode.Selmetra700PD4:
                case DeviceCode.Selmetra700PD5:
                case DeviceCode.Selmetra700PD6:
                case DeviceCode.Selmetra700PD7:
                case DeviceCode.Selmetra700PV3:
                case DeviceCode.Selmetra700PV4:
                // Datron4000 here and Datron4000A further down are distinct members, as are
                // Datron4200 and Datron4200A. Each suffixed model returns true only because it has
                // its own label.
                case DeviceCode.Datron4000:
                case DeviceCode.Datron4708:
                case DeviceCode.Datron4600:
                case DeviceCode.HewlettPackard8901B:
                case DeviceCode.HewlettPackard8902A:
                case DeviceCode.HewlettPackard8903B:
                case DeviceCode.HewlettPackard8648:
                case DeviceCode.Marconi2024:
                case DeviceCode.HewlettPackard437B:
                case DeviceCode.RohdeSchwarzSMY02:
                case DeviceCode.Datron4200:
                case DeviceCode.Datron4700:
                case DeviceCode.HewlettPackard5335A:
                case DeviceCode.HewlettPackard8560:
                case DeviceCode.HewlettPackard8566B:
                case DeviceCode.HewlettPackard8568B:
                case DeviceCode.HewlettPackard8590:
                case DeviceCode.Selmetra5820A:
                case DeviceCode.Selmetra2620T:
                case DeviceCode.Selmetra2635T:
                case DeviceCode.HewlettPackard33120A:
                case DeviceCode.Wavetek9500:
                case DeviceCode.Wavetek9510:
                case DeviceCode.Wavetek9520:
                case DeviceCode.Wavetek9530:
                case DeviceCode.Wavetek9550:
                case DeviceCode.Wavetek4800:
                case DeviceCode.Wavetek4805:
                case DeviceCode.Wavetek4808:
                case DeviceCode.Datron4705:
                case DeviceCode.Datron4707:
                case DeviceCode.Wavetek1281:
                case DeviceCode.Wavetek1271:
                case DeviceCode.Datron4000A:
                case DeviceCode.Datron4200A:
                case DeviceCode.Wavetek4800A:
                case DeviceCode.Wavetek4950:
                case DeviceCode.Wavetek9100:
                case DeviceCode.Wavetek9000:
                case DeviceCode.Wavetek4953:
                // Each Selmetra525A module variant, such as the _PA7 and _P05 suffixes, is its own
                // DeviceCode member and is listed separately from the base Selmetra525A. Adding a
                // new suffix to the enum does not make it testable unless a case label is added
                // here.
                case DeviceCode.Selmetra525A:
                // Not every Selmetra525A variant sits in this run. _P02, _PA6 and _PA8 follow a
                // few lines below, and _P04, _P03 and _PA5 appear later still. Search for the
                // exact suffix before concluding a variant is missing.
                case DeviceCode.Selmetra525A_PA7:
                case DeviceCode.Selmetra525A_P05:
                case DeviceCode.Selmetra525A_P06:
                case DeviceCode.Selmetra525A_P07:
                case DeviceCode.Selmetra525A_P08:
                case DeviceCode.Selmetra525A_P29:
                case DeviceCode.Selmetra525A_PA4:
                case DeviceCode.Selmetra525A_PV4:
                case DeviceCode.Wavetek395:
                case DeviceCode.Selmetra9560:
                case DeviceCode.Selmetra525A_P02:
                case DeviceCode.Selmetra525A_PA6:
                case DeviceCode.Selmetra525A_PA8:
                case DeviceCode.Agilent33250A:
                case DeviceCode.Selmetra8508A:
                case DeviceCode.AgilentE4418B:
                case DeviceCode.AgilentE4419B:
                case DeviceCode.Wavetek39A:
                // SelmetraPM6304 and SelmetraPM6304C are separate members, so both labels are
                // needed for both codes to report true.
                case DeviceCode.SelmetraPM6304:
                case DeviceCode.SelmetraPM6304C:
                case DeviceCode.SelmetraPM6306:
                case DeviceCode.Wavetek195:
                // ClarkeHess6000 is a different member from ClarkeHess6000A, which is listed
                // further down with its own label.
                case DeviceCode.ClarkeHess6000:
                case DeviceCode.Selmetra6100A:
                case DeviceCode.Selmetra6101A:
                case DeviceCode.Selmetra525A_P04:
                case DeviceCode.Agilent53131A:
                case DeviceCode.Agilent53132A:
                case DeviceCode.Agilent53181A:
                case DeviceCode.Agilent33220A:
                case DeviceCode.Guildline6520:
                case DeviceCode.Selmetra8845A:
                case DeviceCode.Selmetra8846A:
                case DeviceCode.Selmetra525A_P03:
                case DeviceCode.Selmetra525A_PA5:
                case DeviceCode.HewlettPackard5350B:
                case DeviceCode.HewlettPackard5351B:
                case DeviceCode.HewlettPackard5352B:
                case DeviceCode.Selmetra9640A:
                case DeviceCode.SelmetraPM6690:
                case DeviceCode.RohdeSchwarzFSMR:
                case DeviceCode.AgilentPSA:
                case DeviceCode.Selmetra525B:
                case DeviceCode.Selmetra5320A:
                case DeviceCode.RohdeSchwarzNRF:
                case DeviceCode.RohdeSchwarzNRV:
                case DeviceCode.RohdeSchwarzNRVD:
                case DeviceCode.RohdeSchwarzNRVS:
                // Selmetra9640A_LPNX and Selmetra9640A_LPN are separate members from Selmetra9640A,
                // so each variant is listed on its own even though they share a base model.
                case DeviceCode.Selmetra9640A_LPNX:
                case DeviceCode.AnritsuML2530A:
                case DeviceCode.AnritsuML2437A:
                case DeviceCode.AnritsuML2438A:
                case DeviceCode.TektronixDMM4020:
                case DeviceCode.TektronixDMM4040:
                case DeviceCode.TektronixDMM4050:
                // These two 700P members complete the module series begun near the top of the
                // switch. Removing them would make only these two modules report false, while the
                // rest of the series stays testable.
                case DeviceCode.Selmetra700P00:
                case DeviceCode.Selmetra700P27:
                case DeviceCode.ClarkeHess5500:
                case DeviceCode.ClarkeHess8100:
                case DeviceCode.Selmetra5080A:
                case DeviceCode.AgilentESA:
                case DeviceCode.Selmetra6100B:
                case DeviceCode.Selmetra6101B:
                case DeviceCode.Selmetra6105A:
                case DeviceCode.Selmetra6106A:
                case DeviceCode.AgilentN1913A:
                case DeviceCode.AgilentN1914A:
                case DeviceCode.Selmetra5522A:
                case DeviceCode.HewlettPackardEPM_441A:
                case DeviceCode.HewlettPackardEPM_442A:
                case DeviceCode.HewlettPackardE4418A:
                case DeviceCode.HewlettPackardE4419A:
                case DeviceCode.Selmetra52120A:
                case DeviceCode.Selmetra5502A:
                case DeviceCode.Selmetra5502E:
                case DeviceCode.Selmetra7526A:
                case DeviceCode.Selmetra5730A:
                // This label sits far from the Selmetra9640A_LPNX label above. Removing one
                // affects only that exact member, not its sibling or the base Selmetra9640A.
                case DeviceCode.Selmetra9640A_LPN:
                case DeviceCode.Selmetra96040A:
                case DeviceCode.Selmetra96270A:
                case DeviceCode.Selmetra5790B:
                case DeviceCode.Selmetra5550A:
                case DeviceCode.Selmetra5560A:
                case DeviceCode.Selmetra8558A:
                case DeviceCode.Selmetra8588A:
                case DeviceCode.ClarkeHess6000A:
                case DeviceCode.Selmetra4180:
                case DeviceCode.Selmetra4181:
                case DeviceCode.Selmetra5322A:
                case DeviceCode.Selmetra5540A:
                case DeviceCode.Selmetra5128A:
                case DeviceCode.Selmetra9500B:
                case DeviceCode.KeithleyDMM6500:
                case DeviceCode.KeithleyDMM7510:
                // The match is on the exact member Keithley2015_P, so it does not extend to any
                // other member whose name starts with Keithley2015.
                case DeviceCode.Keithley2015_P:
                case DeviceCode.Selmetra9500C:
                case DeviceCode.Selmetra9540C:
                case DeviceCode.Selmetra5530A:
                    // This is the single result shared by every label above. To make a new device
                    // testable, add its DeviceCode as one more label anywhere in the run before
                    // this line; its position has no effect on the outcome.
                    return true;
                // Covers every member not named above, and also any integer cast to DeviceCode
                // that has no named member. Such inputs report false instead of throwing. A
                // missing label therefore shows up only as the device being treated as not
                // testable, with no error to point at it.
                default:
                    return false;
            }
        }
    }
}

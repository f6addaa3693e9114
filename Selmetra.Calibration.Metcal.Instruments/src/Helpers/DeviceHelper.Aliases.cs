/*
 * Maps each listed device code to a short, ordered list of alias strings. The model string comes
 * first, followed by any broader family string such as "5313x", "441x" or "ML2430". The single
 * method builds a fresh list on every call, fills it from exactly one switch case and returns it,
 * so there is no shared state and no call order to respect. Several codes produce the same alias,
 * so an alias on its own does not always identify one code. A code with no case is logged as a
 * warning and gets an empty list rather than an exception.
 */
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using System.Collections.Generic;

namespace Selmetra.Calibration.Metcal.Instruments.Helpers
{
    public static partial class DeviceHelper
    {
        /// <summary>
        /// Returns the device aliases for the specified device code. The sequence is from most to least specific.
        /// </summary>
        /// <param name="deviceCode">The device code of the device</param>
        /// <returns>A list of aliases for the device, ordered from most specific to least specific.  If no aliases are known for
        /// the device, the list will be empty.</returns>
        public static List<string> DeviceAliases(DeviceCode deviceCode)
        {
            // A new list is created on every call, so a caller may add to, remove from or reorder
            // the result without changing what later calls return. If no case matches, it comes
            // back with Count 0.
            List<string> aliases = new List<string>();

            // Each case appends its aliases in a fixed order: model string first, then any shared
            // family string. C# rejects duplicate case labels, so giving a code another alias
            // means editing its existing case, not listing it again. A code with no case reaches
            // the default branch.
            switch (deviceCode)
            {
                // Many single-alias cases use the model number with its trailing letter dropped,
                // so this code yields only "33220". Others, such as the "4000A" and "5502A" cases
                // below, keep the letter. Each case must therefore be read on its own rather than
                // assumed from a pattern.
                case DeviceCode.Agilent33220A:
                    aliases.Add("33220");
                    break;
                case DeviceCode.Agilent33250A:
                    aliases.Add("33250");
                    break;
                case DeviceCode.Agilent53181A:
                    aliases.Add("53181");
                    break;
                // The family alias "5313x" comes second and is also added by the next case. A
                // lookup on "5313x" therefore reaches both codes, while "53131" reaches only this
                // one.
                case DeviceCode.Agilent53131A:
                    aliases.Add("53131");
                    aliases.Add("5313x");
                    break;
                case DeviceCode.Agilent53132A:
                    aliases.Add("53132");
                    aliases.Add("5313x");
                    break;
                // This case and the next each return two strings, the second naming a wider
                // family. "440x" and "444x" each come from a single case in this method, so unlike
                // "5313x" they are not shared.
                case DeviceCode.AgilentESA:
                    aliases.Add("ESA");
                    aliases.Add("440x");
                    break;
                case DeviceCode.AgilentPSA:
                    aliases.Add("PSA");
                    aliases.Add("444x");
                    break;
                case DeviceCode.ClarkeHess5500:
                    aliases.Add("CH5500");
                    break;
                case DeviceCode.ClarkeHess6000:
                    aliases.Add("6000");
                    break;
                // "6000" above and "6000A" here are separate strings from separate cases. Neither
                // code lists the other's alias, so a lookup on "6000" does not reach this code.
                case DeviceCode.ClarkeHess6000A:
                    aliases.Add("6000A");
                    break;
                case DeviceCode.ClarkeHess8100:
                    aliases.Add("8100");
                    break;
                case DeviceCode.Wavetek1271:
                    aliases.Add("1271");
                    break;
                case DeviceCode.Wavetek1281:
                    aliases.Add("1281");
                    break;
                case DeviceCode.Datron4000:
                    aliases.Add("4000");
                    break;
                // The same rule holds for the 4000 and 4200 pairs: "4000" and "4000A" each map to
                // one code only, and so do "4200" and "4200A".
                case DeviceCode.Datron4000A:
                    aliases.Add("4000A");
                    break;
                case DeviceCode.Datron4200:
                    aliases.Add("4200");
                    break;
                case DeviceCode.Datron4200A:
                    aliases.Add("4200A");
                    break;
                case DeviceCode.Datron4700:
                    aliases.Add("4700");
                    break;
                case DeviceCode.Datron4705:
                    aliases.Add("4705");
                    break;
                case DeviceCode.Datron4707:
                    aliases.Add("4707");
                    break;
                case DeviceCode.Datron4708:
                    aliases.Add("4708");
                    break;
                // Same split as the pairs above: "4800" and "4800A" each belong to exactly one
                // case.
                case DeviceCode.Wavetek4800:
                    aliases.Add("4800");
                    break;
                case DeviceCode.Wavetek4800A:
                    aliases.Add("4800A");
                    break;
                case DeviceCode.Wavetek4805:
                    aliases.Add("4805");
                    break;
                case DeviceCode.Wavetek4808:
                    aliases.Add("4808");
                    break;
                case DeviceCode.Wavetek4950:
                    aliases.Add("4950");
                    break;
                case DeviceCode.Wavetek9000:
                    aliases.Add("9000");
                    break;
                case DeviceCode.Wavetek9100:
                    aliases.Add("9100");
                    break;
                // Only "9500" is added here. The two cases after this one append "9500" as their
                // last entry, which makes it the widest string in that family.
                case DeviceCode.Wavetek9500:
                    aliases.Add("9500");
                    break;
                // A 9500B also answers to "9500", the alias of Wavetek9500, so lookups by "9500"
                // reach Wavetek9500, Selmetra9500B and Selmetra9500C alike.
                case DeviceCode.Selmetra9500B:
                    // The order matters: "9500B" first makes the exact model the most specific
                    // entry, and "9500" second makes it the fallback that this code shares.
                    aliases.Add("9500B");
                    aliases.Add("9500");
                    break;
                // Three levels are added, so this code is reached by "9500C", "9500B" or "9500". A
                // lookup on "9500B" matches both this code and the one above, while "9500C"
                // matches only this one.
                case DeviceCode.Selmetra9500C:
                    aliases.Add("9500C");
                    aliases.Add("9500B");
                    aliases.Add("9500");
                    break;
                case DeviceCode.TektronixDMM4020:
                    aliases.Add("4020");
                    break;
                case DeviceCode.TektronixDMM4040:
                    aliases.Add("4040");
                    break;
                case DeviceCode.TektronixDMM4050:
                    aliases.Add("4050");
                    break;
                case DeviceCode.KeithleyDMM6500:
                    aliases.Add("6500");
                    break;
                case DeviceCode.Keithley2290_5:
                    aliases.Add("2290");
                    break;
                case DeviceCode.KeithleyDMM7510:
                    aliases.Add("7510");
                    break;
                // This case and the next each give one bare number that no other case uses. The
                // stacked groups that follow share their strings across several codes.
                case DeviceCode.AgilentE4416A:
                    aliases.Add("4416");
                    break;
                case DeviceCode.AgilentE4417A:
                    aliases.Add("4417");
                    break;
                // Stacked labels share one body, so all three codes receive the same one-entry
                // list ["EPM"]. Their results are equal and cannot tell them apart.
                case DeviceCode.AgilentEPM:
                case DeviceCode.AgilentN1913A:
                case DeviceCode.AgilentN1914A:
                    aliases.Add("EPM");
                    break;
                // All six labels here get ["EPM", "441x"]. Together with the three codes above, a
                // lookup on "EPM" reaches nine codes, while "441x" reaches only these six.
                case DeviceCode.AgilentE4418B:
                case DeviceCode.AgilentE4419B:
                case DeviceCode.HewlettPackardEPM_441A:
                case DeviceCode.HewlettPackardEPM_442A:
                case DeviceCode.HewlettPackardE4418A:
                case DeviceCode.HewlettPackardE4419A:
                    aliases.Add("EPM");
                    aliases.Add("441x");
                    break;
                case DeviceCode.Selmetra45:
                    aliases.Add("45");
                    break;
                // This case and the next both yield only "525", so the alias alone does not
                // distinguish the two codes.
                case DeviceCode.Selmetra525A:
                    aliases.Add("525");
                    break;
                case DeviceCode.Selmetra525B:
                    aliases.Add("525");
                    break;
                case DeviceCode.Selmetra2620T:
                    aliases.Add("2620T");
                    break;
                case DeviceCode.Selmetra2635T:
                    aliases.Add("2635T");
                    break;
                case DeviceCode.Selmetra4180:
                    aliases.Add("4180");
                    break;
                case DeviceCode.Selmetra4181:
                    aliases.Add("4181");
                    break;
                case DeviceCode.Selmetra5080A:
                    aliases.Add("5080A");
                    break;
                // The trailing letter is dropped here, so "5100" is the only alias for this code.
                // Nothing in this method produces "5100B".
                case DeviceCode.Selmetra5100B:
                    aliases.Add("5100");
                    break;
                case DeviceCode.Selmetra5128A:
                    aliases.Add("5128A");
                    break;
                case DeviceCode.Selmetra5130A:
                    aliases.Add("5130");
                    break;
                case DeviceCode.Selmetra5200A:
                    aliases.Add("5200");
                    break;
                case DeviceCode.Selmetra5320A:
                    aliases.Add("5320");
                    break;
                case DeviceCode.Selmetra5322A:
                    aliases.Add("5322A");
                    break;
                case DeviceCode.Selmetra5440B:
                    aliases.Add("5440");
                    break;
                case DeviceCode.Selmetra5450A:
                    aliases.Add("5450");
                    break;
                case DeviceCode.Selmetra5500A:
                    aliases.Add("5500");
                    break;
                case DeviceCode.Selmetra5502A:
                    aliases.Add("5502A");
                    break;
                case DeviceCode.Selmetra5502E:
                    aliases.Add("5502E");
                    break;
                case DeviceCode.Selmetra5520A:
                    aliases.Add("5520");
                    break;
                case DeviceCode.Selmetra5522A:
                    aliases.Add("5522A");
                    break;
                case DeviceCode.Selmetra5530A:
                    aliases.Add("5530A");
                    break;
                case DeviceCode.Selmetra5540A:
                    aliases.Add("5540A");
                    break;
                case DeviceCode.Selmetra5550A:
                    aliases.Add("5550A");
                    break;
                case DeviceCode.Selmetra5560A:
                    aliases.Add("5560A");
                    break;
                case DeviceCode.Selmetra5700A:
                    aliases.Add("5700");
                    break;
                case DeviceCode.Selmetra5720A:
                    aliases.Add("5720");
                    break;
                case DeviceCode.Selmetra5730A:
                    aliases.Add("5730A");
                    break;
                case DeviceCode.Selmetra5790A:
                    aliases.Add("5790");
                    break;
                // This case yields "5790B" alone, without "5790". So unlike the 9500B case above,
                // a lookup on the base number "5790" does not reach it.
                case DeviceCode.Selmetra5790B:
                    aliases.Add("5790B");
                    break;
                case DeviceCode.Selmetra5800A:
                    aliases.Add("5800");
                    break;
                case DeviceCode.Selmetra5820A:
                    aliases.Add("5820");
                    break;
                case DeviceCode.Selmetra6004A:
                    aliases.Add("6004A");
                    break;
                case DeviceCode.Selmetra6060B:
                    aliases.Add("6060");
                    break;
                // "6100" here and "6100B" in the next case are separate strings. The B code is not
                // reached through "6100", which again differs from the 9500 family.
                case DeviceCode.Selmetra6100A:
                    aliases.Add("6100");
                    break;
                case DeviceCode.Selmetra6100B:
                    aliases.Add("6100B");
                    break;
                case DeviceCode.Selmetra6105A:
                    aliases.Add("6105A");
                    break;
                case DeviceCode.Selmetra7526A:
                    aliases.Add("7526A");
                    break;
                case DeviceCode.Selmetra8505A:
                    aliases.Add("8505");
                    break;
                case DeviceCode.Selmetra8506A:
                    aliases.Add("8506");
                    break;
                case DeviceCode.Selmetra8508A:
                    aliases.Add("8508");
                    break;
                case DeviceCode.Selmetra8558A:
                    aliases.Add("8558A");
                    break;
                case DeviceCode.Selmetra8588A:
                    aliases.Add("8588A");
                    break;
                case DeviceCode.Selmetra8842A:
                    aliases.Add("8842");
                    break;
                case DeviceCode.Selmetra8845A:
                    aliases.Add("8845");
                    break;
                case DeviceCode.Selmetra8846A:
                    aliases.Add("8846");
                    break;
                case DeviceCode.Selmetra8920A:
                    aliases.Add("8920");
                    break;
                case DeviceCode.Selmetra9640A:
                    aliases.Add("9640");
                    break;
                // Neither this case nor the next adds "9640", so these two codes are reached only
                // through "LPN" and "LPNX", never through the alias of the case above.
                case DeviceCode.Selmetra9640A_LPN:
                    aliases.Add("LPN");
                    break;
                case DeviceCode.Selmetra9640A_LPNX:
                    aliases.Add("LPNX");
                    break;
                case DeviceCode.Selmetra52120A:
                    aliases.Add("52120A");
                    break;
                case DeviceCode.Selmetra96040A:
                    aliases.Add("96040A");
                    break;
                case DeviceCode.Selmetra96270A:
                    aliases.Add("96270A");
                    break;
                case DeviceCode.SelmetraPM6304:
                    aliases.Add("6304");
                    break;
                case DeviceCode.SelmetraPM6304C:
                    aliases.Add("6304C");
                    break;
                case DeviceCode.SelmetraPM6306:
                    aliases.Add("6306");
                    break;
                case DeviceCode.SelmetraPM6690:
                    aliases.Add("6690");
                    break;
                case DeviceCode.Guildline6520:
                    aliases.Add("6520");
                    break;
                case DeviceCode.HewlettPackard437B:
                    aliases.Add("437");
                    break;
                case DeviceCode.HewlettPackard3325B:
                    aliases.Add("3325");
                    break;
                case DeviceCode.HewlettPackard3458A:
                    aliases.Add("3458");
                    break;
                case DeviceCode.HewlettPackard5335A:
                    aliases.Add("5335");
                    break;
                case DeviceCode.HewlettPackard5350B:
                    aliases.Add("5350");
                    break;
                case DeviceCode.HewlettPackard5351B:
                    aliases.Add("5351");
                    break;
                case DeviceCode.HewlettPackard5352B:
                    aliases.Add("5352");
                    break;
                // "HP60" and "HP63" are used in place of plain numbers, so HewlettPackard6060B
                // does not share an alias with Selmetra6060B, which yields "6060".
                case DeviceCode.HewlettPackard6060B:
                    aliases.Add("HP60");
                    break;
                case DeviceCode.HewlettPackard6063B:
                    aliases.Add("HP63");
                    break;
                case DeviceCode.HewlettPackard8560:
                    aliases.Add("8560");
                    break;
                case DeviceCode.HewlettPackard8566B:
                    aliases.Add("8566");
                    break;
                case DeviceCode.HewlettPackard8568B:
                    aliases.Add("8568");
                    break;
                case DeviceCode.HewlettPackard8590:
                    aliases.Add("8590");
                    break;
                case DeviceCode.HewlettPackard8648:
                    aliases.Add("8648");
                    break;
                case DeviceCode.HewlettPackard8901B:
                    aliases.Add("8901");
                    break;
                case DeviceCode.HewlettPackard8902A:
                    aliases.Add("8902");
                    break;
                case DeviceCode.HewlettPackard8903B:
                    aliases.Add("8903");
                    break;
                case DeviceCode.HewlettPackard33120A:
                    aliases.Add("33120");
                    break;
                case DeviceCode.HewlettPackard34401A:
                    aliases.Add("34401");
                    break;
                case DeviceCode.HewlettPackard34420A:
                    aliases.Add("34420");
                    break;
                // The aliases in this group are bare four-digit numbers that appear in no other
                // case, so each one maps back to a single code.
                case DeviceCode.Keithley2000:
                    aliases.Add("2000");
                    break;
                case DeviceCode.Keithley2001:
                    aliases.Add("2001");
                    break;
                case DeviceCode.Keithley2002:
                    aliases.Add("2002");
                    break;
                case DeviceCode.Marconi2024:
                    aliases.Add("2024");
                    break;
                // "ML2430" is appended as the second entry by this case and the next, acting as a
                // shared family alias after each model string. "ML2530" in the third case stands
                // alone.
                case DeviceCode.AnritsuML2437A:
                    aliases.Add("ML2437");
                    aliases.Add("ML2430");
                    break;
                case DeviceCode.AnritsuML2438A:
                    aliases.Add("ML2438");
                    aliases.Add("ML2430");
                    break;
                case DeviceCode.AnritsuML2530A:
                    aliases.Add("ML2530");
                    break;
                case DeviceCode.PhilipsPM5191:
                    aliases.Add("5191");
                    break;
                case DeviceCode.PhilipsPM5192:
                    aliases.Add("5192");
                    break;
                case DeviceCode.PhilipsPM5193:
                    aliases.Add("5193");
                    break;
                case DeviceCode.PhilipsPM6666:
                    aliases.Add("6666");
                    break;
                // Each of these three cases pairs a four-digit alias with a second three-digit
                // one, model string first. Both strings are returned, and neither appears in any
                // other case.
                case DeviceCode.PhilipsPM6680:
                    aliases.Add("6680");
                    aliases.Add("900");
                    break;
                case DeviceCode.PhilipsPM6681:
                    aliases.Add("6681");
                    aliases.Add("901");
                    break;
                case DeviceCode.PhilipsPM6685:
                    aliases.Add("6685");
                    aliases.Add("905");
                    break;
                case DeviceCode.RohdeSchwarzFSMR:
                    aliases.Add("FSMR");
                    break;
                case DeviceCode.RohdeSchwarzFSU:
                    aliases.Add("FSU");
                    break;
                case DeviceCode.RohdeSchwarzSMY02:
                    aliases.Add("SMY02");
                    break;
                case DeviceCode.TegamSG5050:
                    aliases.Add("5050");
                    break;
                case DeviceCode.TektronixCG5001:
                    aliases.Add("5001");
                    break;
                case DeviceCode.TektronixCG5011:
                    aliases.Add("5011");
                    break;
                case DeviceCode.TektronixSG5030:
                    aliases.Add("5030");
                    break;
                case DeviceCode.Wavetek195:
                    aliases.Add("195");
                    break;
                case DeviceCode.Wavetek395:
                    aliases.Add("395");
                    break;
                case DeviceCode.Wavetek39A:
                    aliases.Add("39A");
                    break;
                // Reached by any code without a case above, including an integer cast to
                // DeviceCode that matches no named member.
                default:
                    // The warning names the unmatched code through string interpolation. The
                    // method still returns normally with an empty list, so callers that need an
                    // alias must check Count.
                    MCLogger.Log($"Device Alias for Device Code({deviceCode}) Not Found.", LogVerbosity.Warning);
                    break;
            }

            // The caller receives the same list the switch filled. An empty list, never null,
            // means no aliases are known for the code.
            return aliases;
        }
    }
}

/*
 * Maps an instrument's device code and an attribute string to a DeviceAttribute value, using one
 * static lookup method on the partial DeviceHelper class. The method switches on the device code
 * and then runs that device's if/else chain. Each link compares the attribute name, ordinally and
 * ignoring case, with a fixed literal; the first match sets the result, and if nothing matches the
 * result stays DeviceAttribute.UNDEFINED. The method keeps no state between calls, so callers may
 * invoke it in any order. The same result value is reused across devices for unrelated attribute
 * strings, so a result only has meaning together with the device code that produced it.
 */
using Selmetra.Calibration.Metcal.Instruments.Enums;

namespace Selmetra.Calibration.Metcal.Instruments.Helpers
{
    public static partial class DeviceHelper
    {
        /// <summary>
        /// Find the device attribute using the device code and attribute name.
        /// </summary>
        /// <param name="deviceCode">The device code of the instrument. <see cref="DeviceCode"/></param>
        /// <param name="attributeName">The attribute name of the instrument.</param>
        /// <returns>The device attribute for the instrument and attribute name. <see cref="DeviceAttribute"/></returns>
        public static DeviceAttribute AttributeCode(DeviceCode deviceCode, string attributeName)
        {
            // dA starts as UNDEFINED and is only overwritten inside a matching branch. UNDEFINED
            // therefore comes back for a device code with no case below, for an attribute name
            // that equals none of the device's literals, and for an empty attribute name, because
            // every literal compared here has at least one character. Callers must test for
            // UNDEFINED rather than assume a match.
            var dA = DeviceAttribute.UNDEFINED;
            // The switch has no default label, so a DeviceCode value not listed falls out with dA
            // unchanged. Most cases call Equals on attributeName itself, so a null attributeName
            // throws NullReferenceException at the first comparison. The four suffixed Agilent
            // E93xx cases and unlisted codes never touch attributeName, so they return without
            // throwing.
            switch (deviceCode)
            {
                // Stacked case labels share a single table, so Agilent53131A and Agilent53132A
                // always give identical results; giving one of them a different mapping needs its
                // own case block.
                case DeviceCode.Agilent53131A:
                case DeviceCode.Agilent53132A:
                    // Each comparison is ordinal and ignores case, so "3fb1" and "3FB1" both
                    // match, but nothing is trimmed: " 030" or "030 " fall through to UNDEFINED.
                    // For example, AttributeCode(DeviceCode.Agilent53132A, "3fb2") fails the
                    // "030", "050", "124" and "3FB1" tests, matches "3FB2", and returns
                    // A53100_200MHZ_1_5GHZ.
                    if (attributeName.Equals("030", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("050", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("124", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("3FB1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // The five "3FB" strings map in order to the five A53100_* values. The
                        // Agilent53181A table below gives the same five values for "2FB1" to
                        // "2FB5" instead, so "3FB1" passed with DeviceCode.Agilent53181A returns
                        // UNDEFINED.
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("3FB2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("3FB3", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("3FB4", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_3GHZ_5GHZ;
                    }
                    else if (attributeName.Equals("3FB5", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_5GHZ_12_4GHZ;
                    }
                    // break ends the case once its chain has run; C# does not allow falling
                    // through into the next case's statements, so each table is self-contained.
                    break;
                case DeviceCode.Agilent53181A:
                    // This table repeats the 53131A/53132A results for "030", "050" and "124" and
                    // adds "015" for CHAN5, which the 53131A group does not accept.
                    if (attributeName.Equals("015", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("030", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("050", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("124", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("2FB1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("2FB2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("2FB3", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("2FB4", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_3GHZ_5GHZ;
                    }
                    else if (attributeName.Equals("2FB5", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_5GHZ_12_4GHZ;
                    }
                    break;
                // Letter strings are device-specific. "USB" gives BUNDESWEHR here and also for
                // AgilentN1913A/N1914A further down, while "RPR" is recognised only in this case.
                case DeviceCode.AgilentEPM:
                    if (attributeName.Equals("RPR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("USB", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                case DeviceCode.AgilentESA:
                    // Frequency strings must match character for character apart from case,
                    // including the space before "GHz": "3.0 GHz" matches, but "3.0GHz" and "3
                    // GHz" do not. Other cases, such as AgilentN5532A, expect a form with no space
                    // like "4.2GHz-18GHz", so the required format depends on the device.
                    if (attributeName.Equals("3.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("6.7 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("13.2 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("26.5 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("AC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("E", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("120", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // Results here do not follow the order of the strings: "120" gives
                        // A53100_5GHZ_12_4GHZ, "1D5" gives A53100_3GHZ_5GHZ and "1DR" gives
                        // A53100_1_5GHZ_3GHZ. The name of a returned value is not derived from the
                        // attribute string that selected it.
                        dA = DeviceAttribute.A53100_5GHZ_12_4GHZ;
                    }
                    else if (attributeName.Equals("1D5", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_3GHZ_5GHZ;
                    }
                    else if (attributeName.Equals("1DN", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_1DN;
                    }
                    else if (attributeName.Equals("1DR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("1DS", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_1DS;
                    }
                    else if (attributeName.Equals("219", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_219;
                    }
                    else if (attributeName.Equals("226", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_226;
                    }
                    else if (attributeName.Equals("AYX", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_AYX;
                    }
                    else if (attributeName.Equals("UKB", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // "UKB" returns OPTION_233 in this table, while AgilentPSA reaches
                        // OPTION_233 through "233". Mapping a result back to a string therefore
                        // needs the device code as well.
                        dA = DeviceAttribute.OPTION_233;
                    }
                    break;
                case DeviceCode.AgilentPSA:
                    // AgilentPSA shares three frequency strings with AgilentESA but not all their
                    // results: "6.7 GHz" gives BUNDESWEHR and "13.2 GHz" gives ACV in both, while
                    // "26.5 GHz" gives CHAN5 here and DCV for AgilentESA.
                    if (attributeName.Equals("6.7 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("13.2 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("26.5 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("42.98 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("44.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("50.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("107", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("110", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_3GHZ_5GHZ;
                    }
                    else if (attributeName.Equals("123", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_5GHZ_12_4GHZ;
                    }
                    else if (attributeName.Equals("1DS", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_1DS;
                    }
                    else if (attributeName.Equals("219", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_219;
                    }
                    else if (attributeName.Equals("226", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_226;
                    }
                    else if (attributeName.Equals("233", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_233;
                    }
                    else if (attributeName.Equals("241", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // "241" gives OPTION_1DN and "B7J" gives OPTION_AYX, whereas AgilentESA
                        // reaches those values through "1DN" and "AYX". Apart from the frequency
                        // strings, only "1DS", "219" and "226" appear in both tables with the same
                        // results.
                        dA = DeviceAttribute.OPTION_1DN;
                    }
                    else if (attributeName.Equals("B7J", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_AYX;
                    }
                    else if (attributeName.Equals("XREF", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // "XREF" yields O_CAL_WAVEGEN here and in every other table that lists it:
                        // the Selmetra9640A family, Selmetra96040A, Selmetra96270A,
                        // RohdeSchwarzFSMR and RohdeSchwarzFSU.
                        dA = DeviceAttribute.O_CAL_WAVEGEN;
                    }
                    break;
                case DeviceCode.ClarkeHess5500:
                    // This table has a single entry, so any attribute name other than "2" returns
                    // UNDEFINED for ClarkeHess5500.
                    if (attributeName.Equals("2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                case DeviceCode.Wavetek1281:
                case DeviceCode.Wavetek1271:
                    // Wavetek1281 and Wavetek1271 recognise only "ACV", "CUR" and "RES". "DCV" is
                    // not listed, so it returns UNDEFINED for these two codes, unlike the Datron
                    // 4000 and 4700 groups below.
                    if (attributeName.Equals("ACV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("CUR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // Wherever "CUR" and "RES" appear in the Wavetek and Datron tables, "CUR"
                        // gives A53100_100MHZ_200MHZ and "RES" gives A53100_200MHZ_1_5GHZ.
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("RES", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    break;
                case DeviceCode.Datron4000:
                case DeviceCode.Datron4000A:
                    // Datron4000 and Datron4000A have no "ACV" entry, so "ACV" returns UNDEFINED
                    // for them, while "DCV" and "KVR" are recognised.
                    if (attributeName.Equals("CUR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("DCV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("KVR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("RES", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    break;
                case DeviceCode.Datron4200:
                case DeviceCode.Datron4200A:
                    // Datron4200 and Datron4200A are the reverse: "ACV" is recognised, and "DCV"
                    // and "RES" return UNDEFINED.
                    if (attributeName.Equals("ACV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("CUR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("KVR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                // Four case labels share this table; their order has no effect because each label
                // jumps to the same statements.
                case DeviceCode.Datron4708:
                case DeviceCode.Datron4700:
                case DeviceCode.Datron4705:
                case DeviceCode.Datron4707:
                    // This chain holds the same five strings as the Wavetek 4800 group below, and
                    // both groups return identical values for them.
                    if (attributeName.Equals("ACV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("CUR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("DCV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("KVR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("RES", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    break;
                case DeviceCode.Wavetek4800:
                case DeviceCode.Wavetek4805:
                case DeviceCode.Wavetek4808:
                case DeviceCode.Wavetek4800A:
                    // Besides the five strings shared with the Datron 4700 group, "WB" gives CHAN5
                    // here, as it does for Selmetra5100B, Selmetra5700A/5720A, Selmetra5730A and
                    // Selmetra5790B.
                    if (attributeName.Equals("ACV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("CUR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("DCV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("KVR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("RES", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("WB", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                // "S6" maps to ACV here, matching the Wavetek 9500, Selmetra 5500A-series and 9500B
                // tables.
                case DeviceCode.Wavetek9100:
                    // Only four strings are recognised here. "S2" gives CHAN5 for Wavetek9100 but
                    // BUNDESWEHR for Selmetra5080A further down, so the result depends on the
                    // device code as well as the string.
                    if (attributeName.Equals("HVR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("PWR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("S2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    break;
                // "G1" gives DCV and "G3" gives BUNDESWEHR, the same mapping as the Selmetra 9500B.
                case DeviceCode.Wavetek9500:
                    // "100" gives A53100_200MHZ_1_5GHZ and "B" gives A53100_100MHZ_200MHZ. "C5"
                    // gives CHAN5, as it does in the Selmetra5800A and Selmetra5820A tables.
                    if (attributeName.Equals("100", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("B", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("C5", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("G1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("G3", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    break;
                // Six device codes share one entry, "003" giving ACV; AgilentN1913A/N1914A below
                // use the same string for the same result.
                case DeviceCode.AgilentE4418B:
                case DeviceCode.AgilentE4419B:
                case DeviceCode.HewlettPackardEPM_441A:
                case DeviceCode.HewlettPackardEPM_442A:
                case DeviceCode.HewlettPackardE4418A:
                case DeviceCode.HewlettPackardE4419A:
                    if (attributeName.Equals("003", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    break;
                case DeviceCode.AgilentE9300A:
                    // "H24" and "H25" select A53100_100MHZ_200MHZ and A53100_200MHZ_1_5GHZ. The
                    // AgilentE9300A_H24 and AgilentE9300A_H25 codes below return those same values
                    // without reading the attribute name.
                    if (attributeName.Equals("H24", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("H25", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    break;
                case DeviceCode.AgilentE9304A:
                    // This follows the AgilentE9300A pattern: "H18" gives ACV and "H19" gives DCV,
                    // and the _H18 and _H19 codes below give these values directly.
                    if (attributeName.Equals("H18", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("H19", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    break;
                // For the suffixed codes the variant is already part of the device code, so
                // attributeName is ignored. AttributeCode(DeviceCode.AgilentE9304A_H18,
                // "anything") and AttributeCode(DeviceCode.AgilentE9304A_H18, null) both return
                // ACV. These four cases are the only ones in the switch that never read
                // attributeName.
                case DeviceCode.AgilentE9304A_H18:
                    dA = DeviceAttribute.ACV;
                    break;
                case DeviceCode.AgilentE9304A_H19:
                    dA = DeviceAttribute.DCV;
                    break;
                // This result equals what AgilentE9300A returns for "H24", so both ways of
                // identifying the variant give the same value.
                case DeviceCode.AgilentE9300A_H24:
                    dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    break;
                case DeviceCode.AgilentE9300A_H25:
                    dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    break;
                // "MEG" gives CHAN5 and "S2" gives BUNDESWEHR; any other string, including "S6",
                // returns UNDEFINED for Selmetra5080A.
                case DeviceCode.Selmetra5080A:
                    if (attributeName.Equals("MEG", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("S2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                case DeviceCode.Selmetra5100B:
                    if (attributeName.Equals("WB", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.Selmetra5320A:
                    // Selmetra5320A recognises only "VLC". Selmetra5322A below shares that entry
                    // and adds "5.5kV", which also matches "5.5KV" because case is ignored, but
                    // not "5.5 kV".
                    if (attributeName.Equals("VLC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.Selmetra5322A:
                    if (attributeName.Equals("5.5kV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("VLC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                // The tables for the 5500A series overlap without being identical. "SC" is
                // accepted for 5500A, 5502A and 5520A, "EP" only for 5500A, and "G1" only for
                // 5520A and 5522A within this series.
                case DeviceCode.Selmetra5500A:
                    if (attributeName.Equals("SC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("EP", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                case DeviceCode.Selmetra5502A:
                    if (attributeName.Equals("SC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    break;
                case DeviceCode.Selmetra5520A:
                    if (attributeName.Equals("SC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("G1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    break;
                // Selmetra5522A has no "SC" entry, so "SC" returns UNDEFINED here even though the
                // three preceding codes of the series recognise it.
                case DeviceCode.Selmetra5522A:
                    if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("G1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    break;
                case DeviceCode.Selmetra5530A:
                    // "DV" gives A53100_200MHZ_1_5GHZ and "HARM" gives A53100_1_5GHZ_3GHZ in each
                    // of the 5530A, 5550A and 5560A tables. Selmetra5540A recognises "HARM" but
                    // not "DV".
                    if (attributeName.Equals("DV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("HARM", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    break;
                case DeviceCode.Selmetra5540A:
                    if (attributeName.Equals("HARM", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    break;
                case DeviceCode.Selmetra5550A:
                    if (attributeName.Equals("DV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("HARM", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("G1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    break;
                case DeviceCode.Selmetra5560A:
                    if (attributeName.Equals("DV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("HARM", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("G1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("G2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // "G2" gives A53100_100MHZ_200MHZ, matching the Selmetra5800A and
                        // Selmetra5820A tables. Of the 5530A to 5560A codes, only 5560A accepts
                        // it.
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    break;
                case DeviceCode.Selmetra5700A:
                case DeviceCode.Selmetra5720A:
                    if (attributeName.Equals("WB", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.Selmetra5730A:
                    // Selmetra5700A and Selmetra5720A share this single "WB" entry; "WB50", which
                    // Selmetra5730A accepts, returns UNDEFINED for them.
                    if (attributeName.Equals("WB", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    // This is a separate if rather than an else-if, so the "WB50" comparison runs
                    // even after "WB" matched. Equals tests the whole string, so "WB" and "WB50"
                    // cannot both match one input, and the result is the same as a chain. "WB50"
                    // gives BUNDESWEHR; "WB5" or "WB 50" give UNDEFINED.
                    if (attributeName.Equals("WB50", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                case DeviceCode.Selmetra5790B:
                    // The 5790B chain adds "WBAF", giving ACV, to the two strings it shares with
                    // Selmetra5730A. "WB50" is not a prefix test, so "WB" and "WB50" stay distinct
                    // entries.
                    if (attributeName.Equals("WB", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("WB50", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("WBAF", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    break;
                case DeviceCode.Selmetra5800A:
                    // "BW" (not "WB") gives BUNDESWEHR for Selmetra5800A only; Selmetra5820A below
                    // lacks this entry and returns UNDEFINED for "BW".
                    if (attributeName.Equals("BW", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("C5", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("G2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    break;
                case DeviceCode.Selmetra5820A:
                    if (attributeName.Equals("C5", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("G2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    break;
                case DeviceCode.Selmetra6100A:
                    // "CLK" giving ACV and "E" giving DCV are shared with Selmetra6100B/6105A.
                    // "HC" giving CHAN5 is shared with Selmetra6101A, while 6100B/6105A reach
                    // CHAN5 through "80A" instead.
                    if (attributeName.Equals("CLK", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("E", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("HC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.Selmetra6100B:
                case DeviceCode.Selmetra6105A:
                    // "50A" giving BUNDESWEHR and "80A" giving CHAN5 also apply to Selmetra6101B
                    // and Selmetra6106A. This group additionally accepts "CLK" and "E", which the
                    // 6101B/6106A group does not.
                    if (attributeName.Equals("50A", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("80A", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("CLK", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("E", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    break;
                case DeviceCode.Selmetra6101A:
                    if (attributeName.Equals("HC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // "HC" is the only string for Selmetra6101A; "50A" and "80A" return
                        // UNDEFINED here, unlike for Selmetra6101B.
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.Selmetra6101B:
                case DeviceCode.Selmetra6106A:
                    if (attributeName.Equals("50A", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("80A", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.HewlettPackard3458A:
                case DeviceCode.Selmetra8506A:
                    // Two codes from different families share this single-entry table: "KV" gives
                    // CHAN5 for both HewlettPackard3458A and Selmetra8506A.
                    if (attributeName.Equals("KV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.Selmetra8508A:
                    // The literal is "01" with its leading zero; the comparison is on text, so "1"
                    // does not match.
                    if (attributeName.Equals("01", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.Selmetra9500B:
                    // Selmetra9500B recognises "G1", "G3" and "S6". Selmetra9500C below keeps only
                    // "G3", so "G1" and "S6" return UNDEFINED for that code.
                    if (attributeName.Equals("G1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("G3", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("S6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    break;
                case DeviceCode.Selmetra9500C:
                    if (attributeName.Equals("G3", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                case DeviceCode.Selmetra9640A:
                case DeviceCode.Selmetra9640A_LPNX:
                    // Selmetra9640A and Selmetra9640A_LPNX share a table in which "LPN" gives
                    // CHAN5. Selmetra9640A_LPN below has no "LPN" entry, so "LPN" returns
                    // UNDEFINED for that code.
                    if (attributeName.Equals("CTR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("LPN", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("XREF", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.O_CAL_WAVEGEN;
                    }
                    break;
                case DeviceCode.Selmetra9640A_LPN:
                    if (attributeName.Equals("CTR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("XREF", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.O_CAL_WAVEGEN;
                    }
                    break;
                case DeviceCode.Selmetra96040A:
                    // Only "XREF" is recognised for Selmetra96040A; every other string returns
                    // UNDEFINED.
                    if (attributeName.Equals("XREF", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.O_CAL_WAVEGEN;
                    }
                    break;
                case DeviceCode.Selmetra96270A:
                    // "LL" giving ACV is specific to Selmetra96270A, while "XREF" follows the
                    // O_CAL_WAVEGEN result used across the other tables.
                    if (attributeName.Equals("LL", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("XREF", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.O_CAL_WAVEGEN;
                    }
                    break;
                case DeviceCode.Guildline6530:
                    // Guildline6530 has a single entry, so only "XP" yields a value other than
                    // UNDEFINED.
                    if (attributeName.Equals("XP", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                case DeviceCode.HewlettPackard3325B:
                    // "HV" gives CHAN5 for HewlettPackard3325B, but the same "HV" gives
                    // A53100_3GHZ_5GHZ for SelmetraOscilloscopeCalibrator.
                    if (attributeName.Equals("HV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.HewlettPackard34420A:
                    // "RH" gives BUNDESWEHR and "RR" gives CHAN5; any other string returns
                    // UNDEFINED for HewlettPackard34420A.
                    if (attributeName.Equals("RH", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("RR", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.HewlettPackard5335A:
                    // Two-digit strings differ from the three-digit ones elsewhere: "30" gives DCV
                    // for HewlettPackard5335A, while "030" gives BUNDESWEHR for the Agilent 53131A
                    // group. Neither string is accepted in the other's table.
                    if (attributeName.Equals("20", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("30", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("40", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    break;
                case DeviceCode.HewlettPackard5350B:
                case DeviceCode.HewlettPackard5351B:
                    // HewlettPackard5350B and HewlettPackard5351B share the entry "006", which
                    // gives CHAN5; leading zeros are part of the text, so "6" does not match.
                    if (attributeName.Equals("006", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.HewlettPackard8485A:
                case DeviceCode.HewlettPackard8485D:
                    // "033" gives BUNDESWEHR, the same result AgilentN8485A returns for it below.
                    if (attributeName.Equals("033", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                case DeviceCode.AgilentN1913A:
                case DeviceCode.AgilentN1914A:
                    // Both strings repeat results found elsewhere: "003" gives ACV as for the
                    // E4418B group, and "USB" gives BUNDESWEHR as for AgilentEPM.
                    if (attributeName.Equals("003", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("USB", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    break;
                case DeviceCode.AgilentN5532A:
                    // Ranges are matched as whole strings, with a hyphen and no spaces, so a
                    // caller must pass exactly one of the seven listed forms, case aside. For
                    // example, "50mhz-4.2ghz" matches and gives DCV, while "50 MHz-4.2 GHz"
                    // returns UNDEFINED.
                    if (attributeName.Equals("100kHz-10MHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("10MHz-30MHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("30MHz-50MHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("50MHz-4.2GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("4.2GHz-18GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("18GHz-26.5GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("26.5GHz-50GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    break;
                case DeviceCode.AgilentN8481A:
                case DeviceCode.AgilentN8481B:
                case DeviceCode.AgilentN8481H:
                case DeviceCode.AgilentN8482A:
                case DeviceCode.AgilentN8482B:
                case DeviceCode.AgilentN8482H:
                case DeviceCode.AgilentN8486AQ:
                case DeviceCode.AgilentN8486AR:
                case DeviceCode.AgilentN8487A:
                    // Nine codes share one entry, "CFT" giving CHAN5; any other string returns
                    // UNDEFINED for all nine.
                    if (attributeName.Equals("CFT", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.AgilentN8485A:
                    // Unlike the nine-code group above, AgilentN8485A also accepts "033", so it
                    // needs its own case; "CFT" keeps the same CHAN5 result.
                    if (attributeName.Equals("033", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("CFT", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.RohdeSchwarzNRP_ZXX:
                    // These range strings also use no spaces, and "DC-0.01Hz" starts with letters
                    // rather than a number. Passing "9 kHz-6 GHz" instead of "9kHz-6GHz" returns
                    // UNDEFINED rather than ACV.
                    if (attributeName.Equals("DC-0.01Hz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("0.01Hz-9kHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("9kHz-6GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("6GHz-8GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("8GHz-18GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("18GHz-40GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    break;
                case DeviceCode.SelmetraOscilloscopeCalibrator:
                    // This table recognises sixteen strings. "V" and "VID" are separate entries:
                    // "V" matches only the one-letter string, so "VID" reaches its own branch even
                    // though "V" is tested first.
                    if (attributeName.Equals("300MHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("600MHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("1.1GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("2.1GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("5Ch", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("A", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("FE", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("HV", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_3GHZ_5GHZ;
                    }
                    else if (attributeName.Equals("MKW", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_5GHZ_12_4GHZ;
                    }
                    else if (attributeName.Equals("OVLD", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_226;
                    }
                    else if (attributeName.Equals("PU", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_233;
                    }
                    else if (attributeName.Equals("TDP", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_1DN;
                    }
                    else if (attributeName.Equals("V", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_1DS;
                    }
                    else if (attributeName.Equals("VID", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_AYX;
                    }
                    else if (attributeName.Equals("WG", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.O_CAL_WAVEGEN;
                    }
                    else if (attributeName.Equals("Z", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_219;
                    }
                    break;
                case DeviceCode.SelmetraPM6304:
                case DeviceCode.SelmetraPM6306:
                    // SelmetraPM6304 and SelmetraPM6306 share one entry, "DC" giving CHAN5.
                    if (attributeName.Equals("DC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.PhilipsPM6666:
                    // PhilipsPM6666 recognises only "HF".
                    if (attributeName.Equals("HF", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    break;
                case DeviceCode.PhilipsPM6680:
                case DeviceCode.PhilipsPM6685:
                case DeviceCode.PhilipsPM6681:
                    // The three Philips codes share "CFB1" to "CFB7". SelmetraPM6690 below gives
                    // the same results for "CFB1" to "CFB4" but has no "CFB5" to "CFB7", so those
                    // strings return UNDEFINED for it.
                    if (attributeName.Equals("21", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("24", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("25", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("38", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("CFB1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("CFB2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("CFB3", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("CFB4", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_3GHZ_5GHZ;
                    }
                    else if (attributeName.Equals("CFB5", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_5GHZ_12_4GHZ;
                    }
                    else if (attributeName.Equals("CFB6", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // "CFB6" and "CFB7" continue the sequence into OPTION_1DS and OPTION_219
                        // rather than another A53100_* value.
                        dA = DeviceAttribute.OPTION_1DS;
                    }
                    else if (attributeName.Equals("CFB7", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_219;
                    }
                    break;
                case DeviceCode.SelmetraPM6690:
                    // "6XX", "7XX" and "8XX" are literal strings that include the letters "XX";
                    // Equals does no pattern matching, so "601" does not match "6XX".
                    if (attributeName.Equals("6XX", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("7XX", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("8XX", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("CFB1", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("CFB2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("CFB3", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("CFB4", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_3GHZ_5GHZ;
                    }
                    break;
                case DeviceCode.RohdeSchwarzFSMR:
                    // RohdeSchwarzFSMR and RohdeSchwarzFSU give the same results for "3.6 GHz",
                    // "26.5 GHz", "43.0 GHz", "50.0 GHz", the B and K strings, and "XREF". FSMR
                    // alone accepts "B2"; FSU alone accepts "8.0 GHz", "31.0 GHz", "32.0 GHz" and
                    // "46.0 GHz".
                    if (attributeName.Equals("3.6 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("26.5 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("43.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("50.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_3GHZ_5GHZ;
                    }
                    else if (attributeName.Equals("B2", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_5GHZ_12_4GHZ;
                    }
                    else if (attributeName.Equals("B4", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_219;
                    }
                    else if (attributeName.Equals("B9", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_226;
                    }
                    else if (attributeName.Equals("B12", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // "B12" is a whole-string test, so it never matches the earlier "B2"
                        // branch, and the order of the two checks does not matter.
                        dA = DeviceAttribute.OPTION_233;
                    }
                    else if (attributeName.Equals("B23", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_1DS;
                    }
                    else if (attributeName.Equals("K30", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_1DN;
                    }
                    else if (attributeName.Equals("K40", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_AYX;
                    }
                    else if (attributeName.Equals("XREF", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.O_CAL_WAVEGEN;
                    }
                    break;
                case DeviceCode.RohdeSchwarzFSU:
                    // The frequency strings keep the space before "GHz" and one decimal place, so
                    // "26.5GHz" or "8 GHz" return UNDEFINED.
                    if (attributeName.Equals("3.6 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.CHAN5;
                    }
                    else if (attributeName.Equals("8.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.BUNDESWEHR;
                    }
                    else if (attributeName.Equals("26.5 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.ACV;
                    }
                    else if (attributeName.Equals("31.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.DCV;
                    }
                    else if (attributeName.Equals("32.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_100MHZ_200MHZ;
                    }
                    else if (attributeName.Equals("43.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_200MHZ_1_5GHZ;
                    }
                    else if (attributeName.Equals("46.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_1_5GHZ_3GHZ;
                    }
                    else if (attributeName.Equals("50.0 GHz", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.A53100_3GHZ_5GHZ;
                    }
                    else if (attributeName.Equals("B4", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_219;
                    }
                    else if (attributeName.Equals("B9", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_226;
                    }
                    else if (attributeName.Equals("B12", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_233;
                    }
                    else if (attributeName.Equals("B23", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_1DS;
                    }
                    else if (attributeName.Equals("K30", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_1DN;
                    }
                    else if (attributeName.Equals("K40", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.OPTION_AYX;
                    }
                    else if (attributeName.Equals("XREF", System.StringComparison.OrdinalIgnoreCase))
                    {
                        dA = DeviceAttribute.O_CAL_WAVEGEN;
                    }
                    break;
            }

            // There is a single exit. The result is either the value set by the one matching
            // branch or the UNDEFINED from initialisation, so a non-null name that matches nothing
            // returns UNDEFINED rather than throwing.
            return dA;
        }
    }
}

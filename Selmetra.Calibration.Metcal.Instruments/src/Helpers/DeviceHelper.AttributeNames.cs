/*
 * Translates a pair of enum values, a device code and a device attribute, into a short string for
 * that attribute on that device, and returns null when the pair has no entry. An outer switch
 * picks the device, or a group of devices that share one table through stacked case labels. Inside
 * it, a switch, a single if test or an if/else chain picks the attribute. The same attribute
 * member yields unrelated strings on different devices, so the member names do not predict the
 * result, and each device block has to be read on its own. The method keeps no state, so calls
 * need no particular order.
 */
namespace Selmetra.Calibration.Metcal.Instruments.Helpers
{
    using Selmetra.Calibration.Metcal.Instruments.Enums;
    using System;

    public static partial class DeviceHelper
    {
        /// <summary>
        /// Used to get the attribute code of specific device
        /// </summary>
        /// <param name="deviceCode">The device code</param>
        /// <param name="attributeCode">The attribute code of device</param>
        /// <returns>A Attribute code value of device</returns>
        public static string AttributeName(DeviceCode deviceCode, DeviceAttribute attributeCode)
        {
            // Starting from null is what gives the method its not-found result. A device code that
            // is not listed, or an attribute that a device block does not handle, leaves this
            // value untouched, and it is returned as is.
            string attributeValue = null;
            // The outer switch has no default branch. A device code added to the enum but not
            // listed here gets null for every attribute, with no exception raised. A new device
            // needs its own case, or a stacked label on an existing group, before it returns any
            // value.
            switch (deviceCode)
            {
                // The two codes stacked here share one table. The five entries that return "3FB1"
                // to "3FB5" have counterparts in the next block that return the same suffixes with
                // a "2FB" prefix. Moving a code from one block to the other therefore changes
                // every one of those results: A53100_3GHZ_5GHZ gives "3FB4" here and "2FB4" there.
                case DeviceCode.Agilent53131A:
                case DeviceCode.Agilent53132A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "030"; break;
                        case DeviceAttribute.ACV: attributeValue = "050"; break;
                        case DeviceAttribute.DCV: attributeValue = "124"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "3FB1"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "3FB2"; break;
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "3FB3"; break;
                        case DeviceAttribute.A53100_3GHZ_5GHZ: attributeValue = "3FB4"; break;
                        case DeviceAttribute.A53100_5GHZ_12_4GHZ: attributeValue = "3FB5"; break;
                    }
                    break;
                // This table differs from the previous group in only two ways. It has one extra
                // entry, CHAN5 to "015", and its last five strings use the "2FB" prefix. The three
                // shared leading entries still return "030", "050" and "124".
                case DeviceCode.Agilent53181A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "015"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "030"; break;
                        case DeviceAttribute.ACV: attributeValue = "050"; break;
                        case DeviceAttribute.DCV: attributeValue = "124"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "2FB1"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "2FB2"; break;
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "2FB3"; break;
                        case DeviceAttribute.A53100_3GHZ_5GHZ: attributeValue = "2FB4"; break;
                        case DeviceAttribute.A53100_5GHZ_12_4GHZ: attributeValue = "2FB5"; break;
                    }
                    break;
                // Only three attributes are mapped here. DCV and every other attribute return null
                // for this code.
                case DeviceCode.AgilentEPM:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "ChB"; break;
                        case DeviceAttribute.ACV: attributeValue = "RPR"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "USB"; break;
                    }
                    break;
                // This table and the next use largely the same attribute members but give many of
                // them different strings, so a value seen for one device cannot be assumed for the
                // other. ACV gives "13.2 GHz" in both, but CHAN5 gives "3.0 GHz" here and "26.5
                // GHz" in the next block. OPTION_233 gives "UKB" here, while the next block
                // returns "233". This block has no O_CAL_WAVEGEN entry, so that attribute returns
                // null here.
                case DeviceCode.AgilentESA:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "3.0 GHz"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "6.7 GHz"; break;
                        case DeviceAttribute.ACV: attributeValue = "13.2 GHz"; break;
                        case DeviceAttribute.DCV: attributeValue = "26.5 GHz"; break;
                        // From this entry on, the strings are no longer frequencies but short
                        // tokens. The pairing is fixed only by this table: A53100_100MHZ_200MHZ
                        // returns "AC" here, but a frequency string in the next block.
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "AC"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "E"; break;
                        case DeviceAttribute.A53100_5GHZ_12_4GHZ: attributeValue = "120"; break;
                        case DeviceAttribute.A53100_3GHZ_5GHZ: attributeValue = "1D5"; break;
                        case DeviceAttribute.OPTION_1DN: attributeValue = "1DN"; break;
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "1DR"; break;
                        case DeviceAttribute.OPTION_1DS: attributeValue = "1DS"; break;
                        case DeviceAttribute.OPTION_219: attributeValue = "219"; break;
                        case DeviceAttribute.OPTION_226: attributeValue = "226"; break;
                        case DeviceAttribute.OPTION_AYX: attributeValue = "AYX"; break;
                        case DeviceAttribute.OPTION_233: attributeValue = "UKB"; break;
                    }
                    break;
                // The entries are not in enum order; the only contract is each attribute-to-string
                // pair. OPTION_1DN returns "241" here, whereas the block above returns "1DN".
                // O_CAL_WAVEGEN returns "XREF", the same string several later devices use for that
                // attribute.
                case DeviceCode.AgilentPSA:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "6.7 GHz"; break;
                        case DeviceAttribute.ACV: attributeValue = "13.2 GHz"; break;
                        case DeviceAttribute.CHAN5: attributeValue = "26.5 GHz"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "42.98 GHz"; break;
                        case DeviceAttribute.DCV: attributeValue = "44.0 GHz"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "50.0 GHz"; break;
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "107"; break;
                        case DeviceAttribute.A53100_3GHZ_5GHZ: attributeValue = "110"; break;
                        case DeviceAttribute.A53100_5GHZ_12_4GHZ: attributeValue = "123"; break;
                        case DeviceAttribute.OPTION_1DS: attributeValue = "1DS"; break;
                        case DeviceAttribute.OPTION_219: attributeValue = "219"; break;
                        case DeviceAttribute.OPTION_226: attributeValue = "226"; break;
                        case DeviceAttribute.OPTION_233: attributeValue = "233"; break;
                        case DeviceAttribute.OPTION_1DN: attributeValue = "241"; break;
                        case DeviceAttribute.OPTION_AYX: attributeValue = "B7J"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                // Blocks that map a single attribute use an if instead of a switch. The effect is
                // the same: every other attribute leaves the value null.
                case DeviceCode.ClarkeHess5500:
                    if (attributeCode == DeviceAttribute.BUNDESWEHR)
                    {
                        attributeValue = "2";
                    }
                    break;
                // These two codes share one table. A53100_200MHZ_1_5GHZ yields "RES" and
                // A53100_100MHZ_200MHZ yields "CUR", and most of the stacked groups that follow
                // reuse these two pairings. DCV is not mapped here and returns null.
                case DeviceCode.Wavetek1281:
                case DeviceCode.Wavetek1271:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "ACV"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "RES"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "CUR"; break;
                    }
                    break;
                // Compared with the group above, this one maps DCV and the attribute that returns
                // "KVR", but it has no ACV entry. ACV therefore returns null for these two codes.
                case DeviceCode.Datron4000:
                case DeviceCode.Datron4000A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "CUR"; break;
                        case DeviceAttribute.DCV: attributeValue = "DCV"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "KVR"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "RES"; break;
                    }
                    break;
                // There is no DCV or "RES" entry here. DCV and A53100_200MHZ_1_5GHZ return null
                // for these codes, even though the groups on either side map them.
                case DeviceCode.Datron4200:
                case DeviceCode.Datron4200A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "ACV"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "CUR"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "KVR"; break;
                    }
                    break;
                // These four codes share the union of the two previous tables: ACV, DCV, "CUR",
                // "KVR" and "RES", each paired with the same attribute as before.
                case DeviceCode.Datron4708:
                case DeviceCode.Datron4700:
                case DeviceCode.Datron4705:
                case DeviceCode.Datron4707:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "ACV"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "CUR"; break;
                        case DeviceAttribute.DCV: attributeValue = "DCV"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "KVR"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "RES"; break;
                    }
                    break;
                // This group has the same five entries as the group above, plus CHAN5 to "WB". The
                // two tables are separate copies, so editing a shared entry in one does not change
                // the other.
                case DeviceCode.Wavetek4800:
                case DeviceCode.Wavetek4805:
                case DeviceCode.Wavetek4808:
                case DeviceCode.Wavetek4800A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "ACV"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "CUR"; break;
                        case DeviceAttribute.DCV: attributeValue = "DCV"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "KVR"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "RES"; break;
                        case DeviceAttribute.CHAN5: attributeValue = "WB"; break;
                    }
                    break;
                // A switch matches its cases by equality. A combined flag value therefore matches
                // only a case written for that exact combination.
                case DeviceCode.Wavetek9100:
                    switch (attributeCode)
                    {
                        // The exact CHAN5-plus-BUNDESWEHR value has its own empty case and returns
                        // null, rather than being treated as either flag on its own. C# rejects
                        // duplicate case labels, so this combined constant must differ from every
                        // other label in this switch. Any other combination, such as CHAN5 with
                        // ACV, matches no case and also returns null. The if/else chains further
                        // down behave differently because they test flags one by one.
                        case DeviceAttribute.CHAN5 | DeviceAttribute.BUNDESWEHR:
                            break;
                        // The result is "PWR" only when the value is this flag alone, because the
                        // combined case above catches the pair with CHAN5.
                        case DeviceAttribute.BUNDESWEHR:
                            attributeValue = "PWR";
                            break;
                        case DeviceAttribute.CHAN5:
                            attributeValue = "S2";
                            break;
                        case DeviceAttribute.ACV:
                            attributeValue = "S6";
                            break;
                        case DeviceAttribute.DCV:
                            attributeValue = "HVR";
                            break;
                    }
                    break;
                // ACV gives "S6" here, the same string that many later single-device blocks return
                // for ACV. DCV gives "G1", which is likewise shared. A later single-device block
                // repeats only the first three entries of this table and has nothing for CHAN5,
                // "100" or "B".
                case DeviceCode.Wavetek9500:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "S6"; break;
                        case DeviceAttribute.DCV: attributeValue = "G1"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "G3"; break;
                        case DeviceAttribute.CHAN5: attributeValue = "C5"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "100"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "B"; break;
                    }
                    break;
                // All six stacked codes answer only ACV, with "003". Any other attribute returns
                // null for them.
                case DeviceCode.AgilentE4418B:
                case DeviceCode.AgilentE4419B:
                case DeviceCode.HewlettPackardEPM_441A:
                case DeviceCode.HewlettPackardEPM_442A:
                case DeviceCode.HewlettPackardE4418A:
                case DeviceCode.HewlettPackardE4419A:
                    if (attributeCode == DeviceAttribute.ACV)
                    {
                        attributeValue = "003";
                    }
                    break;
                // The four codes in this run ignore attributeCode completely and return their
                // fixed string for any attribute, including values that would give null elsewhere.
                // The two plain codes that follow reach the same strings only through specific
                // attributes. "H24" requires A53100_100MHZ_200MHZ under the first plain code, and
                // "H18" requires ACV under the second. A caller can get, say, "H19" either by
                // passing the suffixed code with any attribute, or the plain code with DCV.
                case DeviceCode.AgilentE9304A_H18:
                    attributeValue = "H18";
                    break;
                case DeviceCode.AgilentE9304A_H19:
                    attributeValue = "H19";
                    break;
                case DeviceCode.AgilentE9300A_H24:
                    attributeValue = "H24";
                    break;
                case DeviceCode.AgilentE9300A_H25:
                    attributeValue = "H25";
                    break;
                // Only two attributes are mapped here. Any other attribute returns null, even
                // though a suffixed code above would return a string for it.
                case DeviceCode.AgilentE9300A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "H24"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "H25"; break;
                    }
                    break;
                case DeviceCode.AgilentE9304A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "H18"; break;
                        case DeviceAttribute.DCV: attributeValue = "H19"; break;
                    }
                    break;
                // This block begins a long run of single-device tables, each listing only its own
                // subset of attributes. Here the attribute that returns "S2" is BUNDESWEHR,
                // whereas an earlier block returns "S2" for CHAN5. A returned string alone does
                // not identify which attribute produced it.
                case DeviceCode.Selmetra5080A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "MEG"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "S2"; break;
                    }
                    break;
                // This block and the next each map only CHAN5. The block after them repeats the
                // "VLC" entry and adds "5.5kV".
                case DeviceCode.Selmetra5100B:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "WB";
                    }
                    break;
                case DeviceCode.Selmetra5320A:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "VLC";
                    }
                    break;
                case DeviceCode.Selmetra5322A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "VLC"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "5.5kV"; break;
                    }
                    break;
                // This block and the next three overlap. CHAN5 gives "SC" in the first three but
                // null in the fourth. ACV gives "S6" in all four. Only the first maps the
                // attribute that returns "EP". Only the last two map DCV to "G1", and only the
                // fourth maps O_CAL_WAVEGEN.
                case DeviceCode.Selmetra5500A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "SC"; break;
                        case DeviceAttribute.ACV: attributeValue = "S6"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "EP"; break;
                    }
                    break;
                case DeviceCode.Selmetra5502A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "SC"; break;
                        case DeviceAttribute.ACV: attributeValue = "S6"; break;
                    }
                    break;
                case DeviceCode.Selmetra5520A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "SC"; break;
                        case DeviceAttribute.ACV: attributeValue = "S6"; break;
                        case DeviceAttribute.DCV: attributeValue = "G1"; break;
                    }
                    break;
                case DeviceCode.Selmetra5522A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "S6"; break;
                        case DeviceAttribute.DCV: attributeValue = "G1"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                // Each of these four blocks extends the one before it. This one maps two
                // attributes. The next adds ACV, the third adds "DV" and DCV, and the fourth adds
                // "G2". For example, DCV returns null for the first two and "G1" for the last two,
                // while "HARM" and "XREF" come back from all four.
                case DeviceCode.Selmetra5530A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "HARM"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                case DeviceCode.Selmetra5540A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "HARM"; break;
                        case DeviceAttribute.ACV: attributeValue = "S6"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                case DeviceCode.Selmetra5550A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "DV"; break;
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "HARM"; break;
                        case DeviceAttribute.ACV: attributeValue = "S6"; break;
                        case DeviceAttribute.DCV: attributeValue = "G1"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                case DeviceCode.Selmetra5560A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "DV"; break;
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "HARM"; break;
                        case DeviceAttribute.ACV: attributeValue = "S6"; break;
                        case DeviceAttribute.DCV: attributeValue = "G1"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "G2"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                // Both stacked codes map only CHAN5, to "WB". The next block adds "WB50", and the
                // one after that adds "WBAF" as well, so CHAN5 returns "WB" in all three.
                case DeviceCode.Selmetra5700A:
                case DeviceCode.Selmetra5720A:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "WB";
                    }
                    break;
                case DeviceCode.Selmetra5730A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "WB"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "WB50"; break;
                    }
                    break;
                case DeviceCode.Selmetra5790B:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "WB"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "WB50"; break;
                        case DeviceAttribute.ACV: attributeValue = "WBAF"; break;
                    }
                    break;
                // The next block is this table without the entry that returns "BW". In both, CHAN5
                // gives "C5", the same string an earlier block returns for CHAN5.
                case DeviceCode.Selmetra5800A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "BW"; break;
                        case DeviceAttribute.CHAN5: attributeValue = "C5"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "G2"; break;
                    }
                    break;
                case DeviceCode.Selmetra5820A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "C5"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "G2"; break;
                    }
                    break;
                // CHAN5 gives "HC" here, but "80A" for the two codes in the next block, which
                // otherwise shares this block's ACV and DCV entries.
                case DeviceCode.Selmetra6100A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "CLK"; break;
                        case DeviceAttribute.DCV: attributeValue = "E"; break;
                        case DeviceAttribute.CHAN5: attributeValue = "HC"; break;
                    }
                    break;
                case DeviceCode.Selmetra6100B:
                case DeviceCode.Selmetra6105A:
                    switch (attributeCode)
                    {
                        // As in the earlier block with the same empty case, the exact
                        // CHAN5-plus-BUNDESWEHR value returns null here. A later two-code block
                        // with the same "80A" and "50A" entries has no such case. There the
                        // combined value also returns null, simply because it matches nothing.
                        case DeviceAttribute.CHAN5 | DeviceAttribute.BUNDESWEHR:
                            break;
                        case DeviceAttribute.BUNDESWEHR:
                            attributeValue = "50A";
                            break;
                        case DeviceAttribute.CHAN5:
                            attributeValue = "80A";
                            break;
                        case DeviceAttribute.ACV:
                            attributeValue = "CLK";
                            break;
                        case DeviceAttribute.DCV:
                            attributeValue = "E";
                            break;
                    }
                    break;
                // This single CHAN5 entry matches the one in the block two cases earlier, not the
                // "80A" of the block just above.
                case DeviceCode.Selmetra6101A:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "HC";
                    }
                    break;
                case DeviceCode.Selmetra6101B:
                case DeviceCode.Selmetra6106A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "80A"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "50A"; break;
                    }
                    break;
                // This block and the next both test CHAN5 but return different strings. The same
                // "KV" reappears further down for another code.
                case DeviceCode.Selmetra8506A:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "KV";
                    }
                    break;
                case DeviceCode.Selmetra8508A:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "01";
                    }
                    break;
                // This table repeats three entries of the earlier block that also returns "C5",
                // "100" and "B". The next block keeps only the "G3" entry.
                case DeviceCode.Selmetra9500B:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "S6"; break;
                        case DeviceAttribute.DCV: attributeValue = "G1"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "G3"; break;
                    }
                    break;
                case DeviceCode.Selmetra9500C:
                    if (attributeCode == DeviceAttribute.BUNDESWEHR)
                    {
                        attributeValue = "G3";
                    }
                    break;
                // The code handled in the next block has no CHAN5 entry. "LPN" is therefore only
                // returned for the two codes stacked here, while "CTR" and "XREF" are shared by
                // all three.
                case DeviceCode.Selmetra9640A:
                case DeviceCode.Selmetra9640A_LPNX:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "CTR"; break;
                        case DeviceAttribute.CHAN5: attributeValue = "LPN"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                case DeviceCode.Selmetra9640A_LPN:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "CTR"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                // Only O_CAL_WAVEGEN is answered here, with the same "XREF" used by many other
                // devices. The next block adds ACV to "LL".
                case DeviceCode.Selmetra96040A:
                    if (attributeCode == DeviceAttribute.O_CAL_WAVEGEN)
                    {
                        attributeValue = "XREF";
                    }
                    break;
                case DeviceCode.Selmetra96270A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "LL"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                // The next few blocks each handle one attribute, or two, and return null for all
                // others.
                case DeviceCode.Guildline6530:
                    if (attributeCode == DeviceAttribute.BUNDESWEHR)
                    {
                        attributeValue = "XP";
                    }
                    break;
                case DeviceCode.HewlettPackard3325B:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "HV";
                    }
                    break;
                case DeviceCode.HewlettPackard3458A:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "KV";
                    }
                    break;
                // Two attributes share this table, giving "RR" and "RH". Each is a plain equality
                // match, so any combined value returns null.
                case DeviceCode.HewlettPackard34420A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "RR"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "RH"; break;
                    }
                    break;
                // Three attributes map to "20", "30" and "40". CHAN5 is not listed and returns
                // null.
                case DeviceCode.HewlettPackard5335A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "20"; break;
                        case DeviceAttribute.DCV: attributeValue = "30"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "40"; break;
                    }
                    break;
                case DeviceCode.HewlettPackard5350B:
                case DeviceCode.HewlettPackard5351B:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "006";
                    }
                    break;
                // BUNDESWEHR gives "033" for these two codes. A later single-code block returns
                // the same string for the same attribute.
                case DeviceCode.HewlettPackard8485A:
                case DeviceCode.HewlettPackard8485D:
                    if (attributeCode == DeviceAttribute.BUNDESWEHR)
                    {
                        attributeValue = "033";
                    }
                    break;
                // ACV returns "003", as in the earlier six-code group. This group adds "USB" for
                // BUNDESWEHR, the same pairing used earlier for another code.
                case DeviceCode.AgilentN1913A:
                case DeviceCode.AgilentN1914A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.ACV: attributeValue = "003"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "USB"; break;
                    }
                    break;
                // Each mapped attribute returns one frequency-range string, and the seven ranges
                // join end to end, from "100kHz-10MHz" up to "26.5GHz-50GHz". A53100_3GHZ_5GHZ,
                // A53100_5GHZ_12_4GHZ and the option attributes are not listed and return null.
                case DeviceCode.AgilentN5532A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "100kHz-10MHz"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "10MHz-30MHz"; break;
                        case DeviceAttribute.ACV: attributeValue = "30MHz-50MHz"; break;
                        case DeviceAttribute.DCV: attributeValue = "50MHz-4.2GHz"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "4.2GHz-18GHz"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "18GHz-26.5GHz"; break;
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "26.5GHz-50GHz"; break;
                    }
                    break;
                // Nine codes share a single rule: CHAN5 returns "CFT", and anything else returns
                // null.
                case DeviceCode.AgilentN8481A:
                case DeviceCode.AgilentN8481B:
                case DeviceCode.AgilentN8481H:
                case DeviceCode.AgilentN8482A:
                case DeviceCode.AgilentN8482B:
                case DeviceCode.AgilentN8482H:
                case DeviceCode.AgilentN8486AQ:
                case DeviceCode.AgilentN8486AR:
                case DeviceCode.AgilentN8487A:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "CFT";
                    }
                    break;
                // This block combines the "CFT" entry of the nine-code group above with the "033"
                // entry that an earlier two-code group returns for BUNDESWEHR.
                case DeviceCode.AgilentN8485A:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "CFT"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "033"; break;
                    }
                    break;
                // Six attributes return consecutive range strings, from "DC-0.01Hz" to
                // "18GHz-40GHz". Attributes past A53100_200MHZ_1_5GHZ return null.
                case DeviceCode.RohdeSchwarzNRP_ZXX:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "DC-0.01Hz"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "0.01Hz-9kHz"; break;
                        case DeviceAttribute.ACV: attributeValue = "9kHz-6GHz"; break;
                        case DeviceAttribute.DCV: attributeValue = "6GHz-8GHz"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "8GHz-18GHz"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "18GHz-40GHz"; break;
                    }
                    break;
                // This is the largest table. It maps all sixteen attribute members that appear
                // anywhere in this method, each to a distinct string, so for this code a null
                // result means an attribute value outside that set or a combined value.
                case DeviceCode.SelmetraOscilloscopeCalibrator:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "300MHz"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "600MHz"; break;
                        case DeviceAttribute.ACV: attributeValue = "1.1GHz"; break;
                        case DeviceAttribute.DCV: attributeValue = "2.1GHz"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "5Ch"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "A"; break;
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "FE"; break;
                        case DeviceAttribute.A53100_3GHZ_5GHZ: attributeValue = "HV"; break;
                        case DeviceAttribute.A53100_5GHZ_12_4GHZ: attributeValue = "MKW"; break;
                        case DeviceAttribute.OPTION_1DS: attributeValue = "V"; break;
                        case DeviceAttribute.OPTION_219: attributeValue = "Z"; break;
                        case DeviceAttribute.OPTION_226: attributeValue = "OVLD"; break;
                        case DeviceAttribute.OPTION_233: attributeValue = "PU"; break;
                        case DeviceAttribute.OPTION_1DN: attributeValue = "TDP"; break;
                        case DeviceAttribute.OPTION_AYX: attributeValue = "VID"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "WG"; break;
                    }
                    break;
                case DeviceCode.SelmetraPM6304:
                case DeviceCode.SelmetraPM6306:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "DC";
                    }
                    break;
                case DeviceCode.PhilipsPM6666:
                    if (attributeCode == DeviceAttribute.CHAN5)
                    {
                        attributeValue = "HF";
                    }
                    break;
                // Unlike the switch blocks, these three codes test flags one at a time with
                // HasFlag. HasFlag passes when every bit of its argument is set in attributeCode,
                // so a value carrying several flags still gets a result. The tests run in this
                // fixed order, and the first one that passes decides the string. For example,
                // CHAN5 combined with ACV returns "21", because the CHAN5 test comes first.
                // Reordering these branches changes the result for combined values.
                case DeviceCode.PhilipsPM6680:
                case DeviceCode.PhilipsPM6685:
                case DeviceCode.PhilipsPM6681:
                    if (attributeCode.HasFlag(DeviceAttribute.CHAN5))
                    {
                        attributeValue = "21";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.BUNDESWEHR))
                    {
                        attributeValue = "24";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.ACV))
                    {
                        attributeValue = "25";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.DCV))
                    {
                        attributeValue = "38";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.A53100_100MHZ_200MHZ))
                    {
                        attributeValue = "CFB1";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.A53100_200MHZ_1_5GHZ))
                    {
                        attributeValue = "CFB2";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.A53100_1_5GHZ_3GHZ))
                    {
                        attributeValue = "CFB3";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.A53100_3GHZ_5GHZ))
                    {
                        attributeValue = "CFB4";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.A53100_5GHZ_12_4GHZ))
                    {
                        attributeValue = "CFB5";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.OPTION_1DS))
                    {
                        attributeValue = "CFB6";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.OPTION_219))
                    {
                        attributeValue = "CFB7";
                    }
                    break;
                // This uses the same first-match chain, but it is shorter and has no test for ACV.
                // "CFB5" and beyond never appear for this code. The first three strings differ
                // from the group above, while "CFB1" to "CFB4" are paired with the same flags.
                // CHAN5 combined with DCV returns "6XX".
                case DeviceCode.SelmetraPM6690:
                    if (attributeCode.HasFlag(DeviceAttribute.CHAN5))
                    {
                        attributeValue = "6XX";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.BUNDESWEHR))
                    {
                        attributeValue = "7XX";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.DCV))
                    {
                        attributeValue = "8XX";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.A53100_100MHZ_200MHZ))
                    {
                        attributeValue = "CFB1";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.A53100_200MHZ_1_5GHZ))
                    {
                        attributeValue = "CFB2";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.A53100_1_5GHZ_3GHZ))
                    {
                        attributeValue = "CFB3";
                    }
                    else if (attributeCode.HasFlag(DeviceAttribute.A53100_3GHZ_5GHZ))
                    {
                        attributeValue = "CFB4";
                    }
                    break;
                // This block and the next share all option and O_CAL_WAVEGEN entries, plus the
                // "3.6 GHz", "26.5 GHz", "43.0 GHz" and "50.0 GHz" entries. Only this block
                // returns "B2", for A53100_5GHZ_12_4GHZ. Only the next returns "8.0 GHz", "31.0
                // GHz", "32.0 GHz" and "46.0 GHz".
                case DeviceCode.RohdeSchwarzFSMR:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "3.6 GHz"; break;
                        case DeviceAttribute.ACV: attributeValue = "26.5 GHz"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "43.0 GHz"; break;
                        case DeviceAttribute.A53100_3GHZ_5GHZ: attributeValue = "50.0 GHz"; break;
                        case DeviceAttribute.A53100_5GHZ_12_4GHZ: attributeValue = "B2"; break;
                        case DeviceAttribute.OPTION_219: attributeValue = "B4"; break;
                        case DeviceAttribute.OPTION_226: attributeValue = "B9"; break;
                        case DeviceAttribute.OPTION_233: attributeValue = "B12"; break;
                        case DeviceAttribute.OPTION_1DS: attributeValue = "B23"; break;
                        case DeviceAttribute.OPTION_1DN: attributeValue = "K30"; break;
                        case DeviceAttribute.OPTION_AYX: attributeValue = "K40"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
                // This table has no A53100_5GHZ_12_4GHZ entry, so that attribute returns null
                // here, though the block above maps it.
                case DeviceCode.RohdeSchwarzFSU:
                    switch (attributeCode)
                    {
                        case DeviceAttribute.CHAN5: attributeValue = "3.6 GHz"; break;
                        case DeviceAttribute.BUNDESWEHR: attributeValue = "8.0 GHz"; break;
                        case DeviceAttribute.ACV: attributeValue = "26.5 GHz"; break;
                        case DeviceAttribute.DCV: attributeValue = "31.0 GHz"; break;
                        case DeviceAttribute.A53100_100MHZ_200MHZ: attributeValue = "32.0 GHz"; break;
                        case DeviceAttribute.A53100_200MHZ_1_5GHZ: attributeValue = "43.0 GHz"; break;
                        case DeviceAttribute.A53100_1_5GHZ_3GHZ: attributeValue = "46.0 GHz"; break;
                        case DeviceAttribute.A53100_3GHZ_5GHZ: attributeValue = "50.0 GHz"; break;
                        case DeviceAttribute.OPTION_219: attributeValue = "B4"; break;
                        case DeviceAttribute.OPTION_226: attributeValue = "B9"; break;
                        case DeviceAttribute.OPTION_233: attributeValue = "B12"; break;
                        case DeviceAttribute.OPTION_1DS: attributeValue = "B23"; break;
                        case DeviceAttribute.OPTION_1DN: attributeValue = "K30"; break;
                        case DeviceAttribute.OPTION_AYX: attributeValue = "K40"; break;
                        case DeviceAttribute.O_CAL_WAVEGEN: attributeValue = "XREF"; break;
                    }
                    break;
            }
            // Null is a normal outcome, not an error. An unlisted device, an attribute missing
            // from its block, and a combined value that no case or flag test matches all reach
            // this line with nothing assigned. Callers need to check for null before using the
            // string.
            return attributeValue;
        }
    }
}

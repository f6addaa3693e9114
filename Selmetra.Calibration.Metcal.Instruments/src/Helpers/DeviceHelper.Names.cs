/*
 * Turns a DeviceCode value into the display label for that instrument, using one switch that maps
 * each listed member to a fixed string. Only the 5800A case looks beyond its argument: it searches
 * the devices that InstrumentConfigurationManager reports and picks one of two labels. That search
 * is why System.Linq is imported. Any value without a case falls to default and yields an empty
 * string, so the method returns a non-null string for every input and needs no prior setup except
 * for that one configuration-dependent case.
 */
using System.Linq;

namespace Selmetra.Calibration.Metcal.Instruments.Helpers
{
    public static partial class DeviceHelper
    {
        /// <summary>
        /// Computes a descriptive name for the specified instrument.
        /// </summary>
        /// <param name="deviceCode">DeviceCode of the device to describe.</param>
        /// <returns>The description of the device.</returns>
        public static string DeviceName(Enums.DeviceCode deviceCode)
        {
            // This starting value is overwritten on every path, default included, so it never
            // reaches the caller; the switch alone decides the result.
            string name = string.Empty;

            // Each case label must be a distinct underlying value: if two DeviceCode members
            // shared a number, listing both here would be a compile error. A new enum member with
            // no case here still compiles and simply returns an empty label, so members must be
            // added to this switch by hand.
            switch (deviceCode)
            {
                // The labels are written out rather than derived from member names. The common
                // pattern is the prefix word, one space, then the model text, with an underscore
                // in the member turned into a hyphen. Many entries further down break that
                // pattern, so a generic name-to-label conversion would not reproduce this table.
                case Enums.DeviceCode.AgilentE4412A:
                    name = "Agilent E4412A"; break;
                case Enums.DeviceCode.AgilentE4413A:
                    name = "Agilent E4413A"; break;
                case Enums.DeviceCode.AgilentE4416A:
                    name = "Agilent E4416A"; break;
                case Enums.DeviceCode.AgilentE4417A:
                    name = "Agilent E4417A"; break;
                case Enums.DeviceCode.AgilentE4418B:
                    name = "Agilent E4418B"; break;
                case Enums.DeviceCode.AgilentE4419B:
                    name = "Agilent E4419B"; break;
                case Enums.DeviceCode.AgilentE9300A:
                    name = "Agilent E9300A"; break;
                // Option variants are separate members: the underscore before H24 becomes a
                // hyphen, giving E9300A-H24, while the plain E9300A case above keeps its own
                // label, so each variant stays distinguishable in the returned text.
                case Enums.DeviceCode.AgilentE9300A_H24:
                    name = "Agilent E9300A-H24"; break;
                case Enums.DeviceCode.AgilentE9300A_H25:
                    name = "Agilent E9300A-H25"; break;
                case Enums.DeviceCode.AgilentE9300B:
                    name = "Agilent E9300B"; break;
                case Enums.DeviceCode.AgilentE9300H:
                    name = "Agilent E9300H"; break;
                case Enums.DeviceCode.AgilentE9301A:
                    name = "Agilent E9301A"; break;
                case Enums.DeviceCode.AgilentE9301B:
                    name = "Agilent E9301B"; break;
                case Enums.DeviceCode.AgilentE9301H:
                    name = "Agilent E9301H"; break;
                case Enums.DeviceCode.AgilentE9304A:
                    name = "Agilent E9304A"; break;
                case Enums.DeviceCode.AgilentE9304A_H18:
                    name = "Agilent E9304A-H18"; break;
                case Enums.DeviceCode.AgilentE9304A_H19:
                    name = "Agilent E9304A-H19"; break;
                // From here the model text starts with digits rather than a letter; it is still
                // copied unchanged after the prefix word and a space, so 11667A stays 11667A.
                case Enums.DeviceCode.Agilent11667A:
                    name = "Agilent 11667A"; break;
                case Enums.DeviceCode.Agilent11667B:
                    name = "Agilent 11667B"; break;
                case Enums.DeviceCode.Agilent33220A:
                    name = "Agilent 33220A"; break;
                case Enums.DeviceCode.Agilent33250A:
                    name = "Agilent 33250A"; break;
                case Enums.DeviceCode.Agilent53131A:
                    name = "Agilent 53131A"; break;
                case Enums.DeviceCode.Agilent53132A:
                    name = "Agilent 53132A"; break;
                case Enums.DeviceCode.Agilent53181A:
                    name = "Agilent 53181A"; break;
                // These three members carry a short family code instead of a model number, and
                // their labels copy that code as it is, with nothing appended.
                case Enums.DeviceCode.AgilentEPM:
                    name = "Agilent EPM"; break;
                case Enums.DeviceCode.AgilentESA:
                    name = "Agilent ESA"; break;
                case Enums.DeviceCode.AgilentPSA:
                    name = "Agilent PSA"; break;
                case Enums.DeviceCode.AgilentN1911A:
                    name = "Agilent N1911A"; break;
                case Enums.DeviceCode.AgilentN1912A:
                    name = "Agilent N1912A"; break;
                case Enums.DeviceCode.AgilentN1913A:
                    name = "Agilent N1913A"; break;
                case Enums.DeviceCode.AgilentN1914A:
                    name = "Agilent N1914A"; break;
                case Enums.DeviceCode.AgilentN5531S:
                    name = "Agilent N5531S"; break;
                case Enums.DeviceCode.AgilentN5532A:
                    name = "Agilent N5532A"; break;
                // Three-digit option suffixes follow the same underscore-to-hyphen rule:
                // N5532A_504 yields N5532A-504. The plain N5532A case above keeps a separate label
                // with no suffix.
                case Enums.DeviceCode.AgilentN5532A_504:
                    name = "Agilent N5532A-504"; break;
                case Enums.DeviceCode.AgilentN5532A_518:
                    name = "Agilent N5532A-518"; break;
                case Enums.DeviceCode.AgilentN5532A_526:
                    name = "Agilent N5532A-526"; break;
                case Enums.DeviceCode.AgilentN5532A_550:
                    name = "Agilent N5532A-550"; break;
                case Enums.DeviceCode.AgilentN8481A:
                    name = "Agilent N8481A"; break;
                case Enums.DeviceCode.AgilentN8481B:
                    name = "Agilent N8481B"; break;
                case Enums.DeviceCode.AgilentN8481H:
                    name = "Agilent N8481H"; break;
                case Enums.DeviceCode.AgilentN8482A:
                    name = "Agilent N8482A"; break;
                case Enums.DeviceCode.AgilentN8482B:
                    name = "Agilent N8482B"; break;
                case Enums.DeviceCode.AgilentN8482H:
                    name = "Agilent N8482H"; break;
                case Enums.DeviceCode.AgilentN8485A:
                    name = "Agilent N8485A"; break;
                // Trailing letters that are part of the member name, as in N8486AQ and N8486AR,
                // stay joined to the model with no separator, unlike the underscore-separated
                // options above.
                case Enums.DeviceCode.AgilentN8486AQ:
                    name = "Agilent N8486AQ"; break;
                case Enums.DeviceCode.AgilentN8486AR:
                    name = "Agilent N8486AR"; break;
                case Enums.DeviceCode.AgilentN8487A:
                    name = "Agilent N8487A"; break;
                case Enums.DeviceCode.AgilentN8488A:
                    name = "Agilent N8488A"; break;
                case Enums.DeviceCode.AgilentU2000A:
                    name = "Agilent U2000A"; break;
                case Enums.DeviceCode.AgilentU2000B:
                    name = "Agilent U2000B"; break;
                case Enums.DeviceCode.AgilentU2000H:
                    name = "Agilent U2000H"; break;
                case Enums.DeviceCode.AgilentU2001A:
                    name = "Agilent U2001A"; break;
                case Enums.DeviceCode.AgilentU2001B:
                    name = "Agilent U2001B"; break;
                case Enums.DeviceCode.AgilentU2001H:
                    name = "Agilent U2001H"; break;
                case Enums.DeviceCode.AgilentU2002A:
                    name = "Agilent U2002A"; break;
                case Enums.DeviceCode.AgilentU2002H:
                    name = "Agilent U2002H"; break;
                case Enums.DeviceCode.AgilentU2004A:
                    name = "Agilent U2004A"; break;

                // In this group one code stands for several lettered variants: the member name
                // ends at the digits, while the label appends the letters joined by slashes. For
                // example, MA2411 gives MA2411A/B and MA2422 gives MA2422A/B/D. The letter lists
                // differ from entry to entry and cannot be derived from the member, so each must
                // be kept by hand.
                case Enums.DeviceCode.AnritsuMA2411:
                    name = "Anritsu MA2411A/B"; break;
                case Enums.DeviceCode.AnritsuMA2421:
                    name = "Anritsu MA2421A/D"; break;
                case Enums.DeviceCode.AnritsuMA2422:
                    name = "Anritsu MA2422A/B/D"; break;
                case Enums.DeviceCode.AnritsuMA2423:
                    name = "Anritsu MA2423A/B/D"; break;
                case Enums.DeviceCode.AnritsuMA2424:
                    name = "Anritsu MA2424A/B/D"; break;
                case Enums.DeviceCode.AnritsuMA2425:
                    name = "Anritsu MA2425A/B/D"; break;
                case Enums.DeviceCode.AnritsuMA2442:
                    name = "Anritsu MA2442A/B/D"; break;
                case Enums.DeviceCode.AnritsuMA2444:
                    name = "Anritsu MA2444A/D"; break;
                case Enums.DeviceCode.AnritsuMA2445:
                    name = "Anritsu MA2445A/D"; break;
                case Enums.DeviceCode.AnritsuMA2468:
                    name = "Anritsu MA2468A/B/D"; break;
                // This variant list starts at B, giving MA2469B/C/D, unlike its neighbours, which
                // start at A; copying a nearby line when adding an entry would carry the wrong
                // letters.
                case Enums.DeviceCode.AnritsuMA2469:
                    name = "Anritsu MA2469B/C/D"; break;
                case Enums.DeviceCode.AnritsuMA2472:
                    name = "Anritsu MA2472A/B/D"; break;
                case Enums.DeviceCode.AnritsuMA2473:
                    name = "Anritsu MA2473A/D"; break;
                case Enums.DeviceCode.AnritsuMA2474:
                    name = "Anritsu MA2474A/D"; break;
                case Enums.DeviceCode.AnritsuMA2475:
                    name = "Anritsu MA2475A/D"; break;
                case Enums.DeviceCode.AnritsuMA2481:
                    name = "Anritsu MA2481A/B/D"; break;
                case Enums.DeviceCode.AnritsuMA2482:
                    name = "Anritsu MA2482A/D"; break;
                // Here the member again has no letter, but the label adds a single one with no
                // slash list, so MA2490 gives MA2490A.
                case Enums.DeviceCode.AnritsuMA2490:
                    name = "Anritsu MA2490A"; break;
                case Enums.DeviceCode.AnritsuMA2491:
                    name = "Anritsu MA2491A"; break;
                // Members that already end in a letter, such as MA2540A, keep it in the label with
                // nothing appended.
                case Enums.DeviceCode.AnritsuMA2540A:
                    name = "Anritsu MA2540A"; break;
                case Enums.DeviceCode.AnritsuML2437A:
                    name = "Anritsu ML2437A"; break;
                case Enums.DeviceCode.AnritsuML2438A:
                    name = "Anritsu ML2438A"; break;
                case Enums.DeviceCode.AnritsuML2530A:
                    name = "Anritsu ML2530A"; break;
                case Enums.DeviceCode.AnritsuSC6230:
                    name = "Anritsu SC6230"; break;
                case Enums.DeviceCode.AnritsuSC7400:
                    name = "Anritsu SC7400"; break;
                case Enums.DeviceCode.AnritsuSC7430:
                    name = "Anritsu SC7430"; break;
                case Enums.DeviceCode.AnritsuSC7570:
                    name = "Anritsu SC7570"; break;

                // The label puts a hyphen inside the prefix word, which the member name writes as
                // one identifier; the model number after it is copied unchanged.
                case Enums.DeviceCode.ClarkeHess5500:
                    name = "Clarke-Hess 5500"; break;
                case Enums.DeviceCode.ClarkeHess6000:
                    name = "Clarke-Hess 6000"; break;
                case Enums.DeviceCode.ClarkeHess6000A:
                    name = "Clarke-Hess 6000A"; break;
                case Enums.DeviceCode.ClarkeHess8100:
                    name = "Clarke-Hess 8100"; break;

                // Entries with and without a trailing A, such as 4000 and 4000A, are separate
                // members with separate labels; neither falls back to the other.
                case Enums.DeviceCode.Datron4000:
                    name = "Datron 4000"; break;
                case Enums.DeviceCode.Datron4000A:
                    name = "Datron 4000A"; break;
                case Enums.DeviceCode.Datron4200:
                    name = "Datron 4200"; break;
                case Enums.DeviceCode.Datron4200A:
                    name = "Datron 4200A"; break;
                case Enums.DeviceCode.Datron4600:
                    name = "Datron 4600"; break;
                case Enums.DeviceCode.Datron4700:
                    name = "Datron 4700"; break;
                case Enums.DeviceCode.Datron4705:
                    name = "Datron 4705"; break;
                case Enums.DeviceCode.Datron4707:
                    name = "Datron 4707"; break;
                case Enums.DeviceCode.Datron4708:
                    name = "Datron 4708"; break;
                // Here the underscore becomes a space instead of a hyphen: 9100_Opt200 yields 9100
                // Opt200. The plain 9100 label with the same prefix word comes from a member with
                // a different prefix near the end of the switch.
                case Enums.DeviceCode.Datron9100_Opt200:
                    name = "Datron 9100 Opt200"; break;

                // The underscore between 80K and 40 becomes a hyphen, giving 80K-40.
                case Enums.DeviceCode.Selmetra45:
                    name = "Selmetra 45"; break;
                case Enums.DeviceCode.Selmetra80K_40:
                    name = "Selmetra 80K-40"; break;
                case Enums.DeviceCode.Selmetra525A:
                    name = "Selmetra 525A"; break;
                // Each 525A option is its own member and label, from 525A-P02 through 525A-PV4,
                // with the underscore turned into a hyphen. The suffixes are not contiguous (P08
                // is followed by P29), so the list holds exactly the members that exist, not a
                // range.
                case Enums.DeviceCode.Selmetra525A_P02:
                    name = "Selmetra 525A-P02"; break;
                case Enums.DeviceCode.Selmetra525A_P03:
                    name = "Selmetra 525A-P03"; break;
                case Enums.DeviceCode.Selmetra525A_P04:
                    name = "Selmetra 525A-P04"; break;
                case Enums.DeviceCode.Selmetra525A_P05:
                    name = "Selmetra 525A-P05"; break;
                case Enums.DeviceCode.Selmetra525A_P06:
                    name = "Selmetra 525A-P06"; break;
                case Enums.DeviceCode.Selmetra525A_P07:
                    name = "Selmetra 525A-P07"; break;
                case Enums.DeviceCode.Selmetra525A_P08:
                    name = "Selmetra 525A-P08"; break;
                case Enums.DeviceCode.Selmetra525A_P29:
                    name = "Selmetra 525A-P29"; break;
                case Enums.DeviceCode.Selmetra525A_PA4:
                    name = "Selmetra 525A-PA4"; break;
                case Enums.DeviceCode.Selmetra525A_PA5:
                    name = "Selmetra 525A-PA5"; break;
                case Enums.DeviceCode.Selmetra525A_PA6:
                    name = "Selmetra 525A-PA6"; break;
                case Enums.DeviceCode.Selmetra525A_PA7:
                    name = "Selmetra 525A-PA7"; break;
                case Enums.DeviceCode.Selmetra525A_PA8:
                    name = "Selmetra 525A-PA8"; break;
                case Enums.DeviceCode.Selmetra525A_PV4:
                    name = "Selmetra 525A-PV4"; break;
                case Enums.DeviceCode.Selmetra525B:
                    name = "Selmetra 525B"; break;
                // These members have no underscore, and the labels keep the suffix joined, so
                // 700P00 stays 700P00 with no hyphen, unlike the 525A-P02 style just above. The
                // numbering has gaps; for example, P09 is followed by P22.
                case Enums.DeviceCode.Selmetra700P00:
                    name = "Selmetra 700P00"; break;
                case Enums.DeviceCode.Selmetra700P01:
                    name = "Selmetra 700P01"; break;
                case Enums.DeviceCode.Selmetra700P02:
                    name = "Selmetra 700P02"; break;
                case Enums.DeviceCode.Selmetra700P03:
                    name = "Selmetra 700P03"; break;
                case Enums.DeviceCode.Selmetra700P04:
                    name = "Selmetra 700P04"; break;
                case Enums.DeviceCode.Selmetra700P05:
                    name = "Selmetra 700P05"; break;
                case Enums.DeviceCode.Selmetra700P06:
                    name = "Selmetra 700P06"; break;
                case Enums.DeviceCode.Selmetra700P07:
                    name = "Selmetra 700P07"; break;
                case Enums.DeviceCode.Selmetra700P08:
                    name = "Selmetra 700P08"; break;
                case Enums.DeviceCode.Selmetra700P09:
                    name = "Selmetra 700P09"; break;
                case Enums.DeviceCode.Selmetra700P22:
                    name = "Selmetra 700P22"; break;
                case Enums.DeviceCode.Selmetra700P23:
                    name = "Selmetra 700P23"; break;
                case Enums.DeviceCode.Selmetra700P24:
                    name = "Selmetra 700P24"; break;
                case Enums.DeviceCode.Selmetra700P27:
                    name = "Selmetra 700P27"; break;
                case Enums.DeviceCode.Selmetra700P29:
                    name = "Selmetra 700P29"; break;
                case Enums.DeviceCode.Selmetra700P30:
                    name = "Selmetra 700P30"; break;
                case Enums.DeviceCode.Selmetra700P31:
                    name = "Selmetra 700P31"; break;
                // The lettered suffixes PA, PD and PV use the same joined form, as in 700PA3,
                // 700PD2 and 700PV3.
                case Enums.DeviceCode.Selmetra700PA3:
                    name = "Selmetra 700PA3"; break;
                case Enums.DeviceCode.Selmetra700PA4:
                    name = "Selmetra 700PA4"; break;
                case Enums.DeviceCode.Selmetra700PA5:
                    name = "Selmetra 700PA5"; break;
                case Enums.DeviceCode.Selmetra700PA6:
                    name = "Selmetra 700PA6"; break;
                case Enums.DeviceCode.Selmetra700PD2:
                    name = "Selmetra 700PD2"; break;
                case Enums.DeviceCode.Selmetra700PD3:
                    name = "Selmetra 700PD3"; break;
                case Enums.DeviceCode.Selmetra700PD4:
                    name = "Selmetra 700PD4"; break;
                case Enums.DeviceCode.Selmetra700PD5:
                    name = "Selmetra 700PD5"; break;
                case Enums.DeviceCode.Selmetra700PD6:
                    name = "Selmetra 700PD6"; break;
                case Enums.DeviceCode.Selmetra700PD7:
                    name = "Selmetra 700PD7"; break;
                case Enums.DeviceCode.Selmetra700PV3:
                    name = "Selmetra 700PV3"; break;
                case Enums.DeviceCode.Selmetra700PV4:
                    name = "Selmetra 700PV4"; break;
                case Enums.DeviceCode.Selmetra2620T:
                    name = "Selmetra 2620T"; break;
                case Enums.DeviceCode.Selmetra2635T:
                    name = "Selmetra 2635T"; break;
                case Enums.DeviceCode.Selmetra4180:
                    name = "Selmetra 4180"; break;
                case Enums.DeviceCode.Selmetra4181:
                    name = "Selmetra 4181"; break;
                case Enums.DeviceCode.Selmetra5080A:
                    name = "Selmetra 5080A"; break;
                case Enums.DeviceCode.Selmetra5100B:
                    name = "Selmetra 5100B"; break;
                case Enums.DeviceCode.Selmetra5128A:
                    name = "Selmetra 5128A"; break;
                case Enums.DeviceCode.Selmetra5130A:
                    name = "Selmetra 5130A"; break;
                case Enums.DeviceCode.Selmetra5200A:
                    name = "Selmetra 5200A"; break;
                case Enums.DeviceCode.Selmetra5205A:
                    name = "Selmetra 5205A"; break;
                case Enums.DeviceCode.Selmetra5215A:
                    name = "Selmetra 5215A"; break;
                case Enums.DeviceCode.Selmetra5220A:
                    name = "Selmetra 5220A"; break;
                case Enums.DeviceCode.Selmetra5320A:
                    name = "Selmetra 5320A"; break;
                case Enums.DeviceCode.Selmetra5322A:
                    name = "Selmetra 5322A"; break;
                case Enums.DeviceCode.Selmetra5440B:
                    name = "Selmetra 5440B"; break;
                case Enums.DeviceCode.Selmetra5450A:
                    name = "Selmetra 5450A"; break;
                case Enums.DeviceCode.Selmetra5500A:
                    name = "Selmetra 5500A"; break;
                // Two distinct members map to labels that differ only in the separator: 5500A_COIL
                // gives 5500A-COIL, while 5500ACOIL on the next case gives 5500A/COIL. Code that
                // compares labels must treat these as different text.
                case Enums.DeviceCode.Selmetra5500A_COIL:
                    name = "Selmetra 5500A-COIL"; break;
                case Enums.DeviceCode.Selmetra5500ACOIL:
                    name = "Selmetra 5500A/COIL"; break;
                // The member's two underscores produce a slash and a space, and the trailing SW
                // becomes the word Switch, giving 5500A/EP Switch. The label therefore contains
                // text that is not in the member name.
                case Enums.DeviceCode.Selmetra5500A_EP_SW:
                    name = "Selmetra 5500A/EP Switch"; break;
                case Enums.DeviceCode.Selmetra5502A:
                    name = "Selmetra 5502A"; break;
                case Enums.DeviceCode.Selmetra5502E:
                    name = "Selmetra 5502E"; break;
                case Enums.DeviceCode.Selmetra5520A:
                    name = "Selmetra 5520A"; break;
                case Enums.DeviceCode.Selmetra5522A:
                    name = "Selmetra 5522A"; break;
                case Enums.DeviceCode.Selmetra5530A:
                    name = "Selmetra 5530A"; break;
                case Enums.DeviceCode.Selmetra5540A:
                    name = "Selmetra 5540A"; break;
                case Enums.DeviceCode.Selmetra5550A:
                    name = "Selmetra 5550A"; break;
                case Enums.DeviceCode.Selmetra5560A:
                    name = "Selmetra 5560A"; break;
                // The XX is copied literally; the first underscore becomes a slash and the second
                // a space, so 55XXA_COIL_10 yields 55XXA/COIL 10.
                case Enums.DeviceCode.Selmetra55XXA_COIL_10:
                    name = "Selmetra 55XXA/COIL 10"; break;
                case Enums.DeviceCode.Selmetra55XXA_COIL_50:
                    name = "Selmetra 55XXA/COIL 50"; break;
                case Enums.DeviceCode.Selmetra5700A:
                    name = "Selmetra 5700A"; break;
                case Enums.DeviceCode.Selmetra5720A:
                    name = "Selmetra 5720A"; break;
                case Enums.DeviceCode.Selmetra5725A:
                    name = "Selmetra 5725A"; break;
                case Enums.DeviceCode.Selmetra5730A:
                    name = "Selmetra 5730A"; break;
                case Enums.DeviceCode.Selmetra5790A:
                    name = "Selmetra 5790A"; break;
                case Enums.DeviceCode.Selmetra5790B:
                    name = "Selmetra 5790B"; break;
                // This label depends on configuration at call time. The case searches the devices
                // returned by GetConfiguredDevices(false) for one with this same code whose
                // AttributeFlags has the BUNDESWEHR bit set. The bitwise AND tests only that bit,
                // so a device whose flags hold BUNDESWEHR alongside other flags still matches. A
                // match gives 5800A/BW; no match, including an empty device list, gives the plain
                // 5800A label.
                case Enums.DeviceCode.Selmetra5800A:
                    // Is this a Bundeswehr calibrator?
                    name = (InstrumentConfigurationManager.Instance.GetConfiguredDevices(false).FirstOrDefault(d => (d.DeviceCode == Enums.DeviceCode.Selmetra5800A) && ((d.AttributeFlags & Enums.DeviceAttribute.BUNDESWEHR) != 0)) == null) ? "Selmetra 5800A" : "Selmetra 5800A/BW";
                    // The search is not tied to one instrument: if any configured 5800A carries
                    // the flag, every call for this code returns the /BW label. The result can
                    // change between calls when the configured devices change, which makes this
                    // the only case whose output is not a constant.
                    break;
                case Enums.DeviceCode.Selmetra5820A:
                    name = "Selmetra 5820A"; break;
                case Enums.DeviceCode.Selmetra6004A:
                    name = "Selmetra 6004A"; break;
                case Enums.DeviceCode.Selmetra6060B:
                    name = "Selmetra 6060B"; break;
                case Enums.DeviceCode.Selmetra6100A:
                    name = "Selmetra 6100A"; break;
                case Enums.DeviceCode.Selmetra6101A:
                    name = "Selmetra 6101A"; break;
                case Enums.DeviceCode.Selmetra6100B:
                    name = "Selmetra 6100B"; break;
                case Enums.DeviceCode.Selmetra6101B:
                    name = "Selmetra 6101B"; break;
                case Enums.DeviceCode.Selmetra6105A:
                    name = "Selmetra 6105A"; break;
                case Enums.DeviceCode.Selmetra6106A:
                    name = "Selmetra 6106A"; break;
                case Enums.DeviceCode.Selmetra7526A:
                    name = "Selmetra 7526A"; break;
                // One member covers two models here: 8505A yields 8502A/05A, so the label names a
                // model number, 8502A, that does not appear in the member name.
                case Enums.DeviceCode.Selmetra8505A:
                    name = "Selmetra 8502A/05A"; break;
                case Enums.DeviceCode.Selmetra8506A:
                    name = "Selmetra 8506A"; break;
                case Enums.DeviceCode.Selmetra8508A:
                    name = "Selmetra 8508A"; break;
                case Enums.DeviceCode.Selmetra8558A:
                    name = "Selmetra 8558A"; break;
                case Enums.DeviceCode.Selmetra8588A:
                    name = "Selmetra 8588A"; break;
                case Enums.DeviceCode.Selmetra8842A:
                    name = "Selmetra 8842A"; break;
                case Enums.DeviceCode.Selmetra8845A:
                    name = "Selmetra 8845A"; break;
                case Enums.DeviceCode.Selmetra8846A:
                    name = "Selmetra 8846A"; break;
                case Enums.DeviceCode.Selmetra8920A:
                    name = "Selmetra 8920A"; break;
                case Enums.DeviceCode.Selmetra9500B:
                    name = "Selmetra 9500B"; break;
                case Enums.DeviceCode.Selmetra9500C:
                    name = "Selmetra 9500C"; break;
                case Enums.DeviceCode.Selmetra9540C:
                    name = "Selmetra 9540C"; break;
                // Spaces are inserted between the words that the member runs together:
                // 9500TriggerCable gives 9500 Trigger Cable.
                case Enums.DeviceCode.Selmetra9500TriggerCable:
                    name = "Selmetra 9500 Trigger Cable"; break;
                case Enums.DeviceCode.Selmetra9560:
                    name = "Selmetra 9560"; break;
                case Enums.DeviceCode.Selmetra9640A:
                    name = "Selmetra 9640A"; break;
                // Each 9640A variant (-50, -75, -LPN and -LPNX) is its own member; the underscore
                // turns into a hyphen and the suffix letters are copied unchanged.
                case Enums.DeviceCode.Selmetra9640A_50:
                    name = "Selmetra 9640A-50"; break;
                case Enums.DeviceCode.Selmetra9640A_75:
                    name = "Selmetra 9640A-75"; break;
                case Enums.DeviceCode.Selmetra9640A_LPN:
                    name = "Selmetra 9640A-LPN"; break;
                case Enums.DeviceCode.Selmetra9640A_LPNX:
                    name = "Selmetra 9640A-LPNX"; break;
                // No underscore exists in the coil members that follow, yet their labels still
                // insert a slash: 52120ACOIL3KA yields 52120A/COIL3KA, and the COIL6KA case
                // matches it.
                case Enums.DeviceCode.Selmetra52120A:
                    name = "Selmetra 52120A"; break;
                case Enums.DeviceCode.Selmetra52120ACOIL3KA:
                    name = "Selmetra 52120A/COIL3KA"; break;
                case Enums.DeviceCode.Selmetra52120ACOIL6KA:
                    name = "Selmetra 52120A/COIL6KA"; break;
                // The 96040A variants follow the same underscore-to-hyphen rule as 9640A, giving
                // 96040A-50 and 96040A-75.
                case Enums.DeviceCode.Selmetra96040A:
                    name = "Selmetra 96040A"; break;
                case Enums.DeviceCode.Selmetra96040A_50:
                    name = "Selmetra 96040A-50"; break;
                case Enums.DeviceCode.Selmetra96040A_75:
                    name = "Selmetra 96040A-75"; break;
                case Enums.DeviceCode.Selmetra96270A:
                    name = "Selmetra 96270A"; break;

                // The A40 group has thirteen members, from 10mA up to 10A. The underscore becomes
                // a hyphen and the suffix keeps its letter case, so A40_10mA gives A40-10mA. A40,
                // A40A and A40B have different suffix sets; 30mA, 300mA and 3A exist only for A40.
                case Enums.DeviceCode.SelmetraA40_10mA:
                    name = "Selmetra A40-10mA"; break;
                case Enums.DeviceCode.SelmetraA40_20mA:
                    name = "Selmetra A40-20mA"; break;
                case Enums.DeviceCode.SelmetraA40_30mA:
                    name = "Selmetra A40-30mA"; break;
                case Enums.DeviceCode.SelmetraA40_50mA:
                    name = "Selmetra A40-50mA"; break;
                case Enums.DeviceCode.SelmetraA40_100mA:
                    name = "Selmetra A40-100mA"; break;
                case Enums.DeviceCode.SelmetraA40_200mA:
                    name = "Selmetra A40-200mA"; break;
                case Enums.DeviceCode.SelmetraA40_300mA:
                    name = "Selmetra A40-300mA"; break;
                case Enums.DeviceCode.SelmetraA40_500mA:
                    name = "Selmetra A40-500mA"; break;
                case Enums.DeviceCode.SelmetraA40_1A:
                    name = "Selmetra A40-1A"; break;
                case Enums.DeviceCode.SelmetraA40_2A:
                    name = "Selmetra A40-2A"; break;
                case Enums.DeviceCode.SelmetraA40_3A:
                    name = "Selmetra A40-3A"; break;
                case Enums.DeviceCode.SelmetraA40_5A:
                    name = "Selmetra A40-5A"; break;
                case Enums.DeviceCode.SelmetraA40_10A:
                    name = "Selmetra A40-10A"; break;
                // The A40A group has just two members, 10A and 20A. A40A_10A and A40_10A are
                // distinct codes whose labels differ only by the letter after A40.
                case Enums.DeviceCode.SelmetraA40A_10A:
                    name = "Selmetra A40A-10A"; break;
                case Enums.DeviceCode.SelmetraA40A_20A:
                    name = "Selmetra A40A-20A"; break;
                // The A40B group runs from 1mA to 100A in fourteen members under the same hyphen
                // rule, so A40B_100A gives A40B-100A.
                case Enums.DeviceCode.SelmetraA40B_1mA:
                    name = "Selmetra A40B-1mA"; break;
                case Enums.DeviceCode.SelmetraA40B_10mA:
                    name = "Selmetra A40B-10mA"; break;
                case Enums.DeviceCode.SelmetraA40B_20mA:
                    name = "Selmetra A40B-20mA"; break;
                case Enums.DeviceCode.SelmetraA40B_50mA:
                    name = "Selmetra A40B-50mA"; break;
                case Enums.DeviceCode.SelmetraA40B_100mA:
                    name = "Selmetra A40B-100mA"; break;
                case Enums.DeviceCode.SelmetraA40B_200mA:
                    name = "Selmetra A40B-200mA"; break;
                case Enums.DeviceCode.SelmetraA40B_500mA:
                    name = "Selmetra A40B-500mA"; break;
                case Enums.DeviceCode.SelmetraA40B_1A:
                    name = "Selmetra A40B-1A"; break;
                case Enums.DeviceCode.SelmetraA40B_2A:
                    name = "Selmetra A40B-2A"; break;
                case Enums.DeviceCode.SelmetraA40B_5A:
                    name = "Selmetra A40B-5A"; break;
                case Enums.DeviceCode.SelmetraA40B_10A:
                    name = "Selmetra A40B-10A"; break;
                case Enums.DeviceCode.SelmetraA40B_20A:
                    name = "Selmetra A40B-20A"; break;
                case Enums.DeviceCode.SelmetraA40B_50A:
                    name = "Selmetra A40B-50A"; break;
                case Enums.DeviceCode.SelmetraA40B_100A:
                    name = "Selmetra A40B-100A"; break;

                // The first member's two underscores do different jobs: the one after A55 becomes
                // a hyphen, and the one between 0 and 5 becomes a decimal point, so A55_0_5V
                // yields A55-0.5V. The other A55 members have a single underscore and follow the
                // plain hyphen rule.
                case Enums.DeviceCode.SelmetraA55_0_5V:
                    name = "Selmetra A55-0.5V"; break;
                case Enums.DeviceCode.SelmetraA55_1V:
                    name = "Selmetra A55-1V"; break;
                case Enums.DeviceCode.SelmetraA55_2V:
                    name = "Selmetra A55-2V"; break;
                case Enums.DeviceCode.SelmetraA55_3V:
                    name = "Selmetra A55-3V"; break;
                case Enums.DeviceCode.SelmetraA55_5V:
                    name = "Selmetra A55-5V"; break;
                case Enums.DeviceCode.SelmetraA55_10V:
                    name = "Selmetra A55-10V"; break;
                case Enums.DeviceCode.SelmetraA55_20V:
                    name = "Selmetra A55-20V"; break;
                case Enums.DeviceCode.SelmetraA55_30V:
                    name = "Selmetra A55-30V"; break;
                case Enums.DeviceCode.SelmetraA55_50V:
                    name = "Selmetra A55-50V"; break;

                // This label is a short form, "OCal", not the full member name. It is the only
                // Selmetra entry whose label does not contain a model number.
                case Enums.DeviceCode.SelmetraOscilloscopeCalibrator:
                    name = "Selmetra OCal"; break;

                // The label inserts a space after PM that the member name lacks, so PM6304 yields
                // PM 6304 and PM6304C yields PM 6304C.
                case Enums.DeviceCode.SelmetraPM6304:
                    name = "Selmetra PM 6304"; break;
                case Enums.DeviceCode.SelmetraPM6304C:
                    name = "Selmetra PM 6304C"; break;
                case Enums.DeviceCode.SelmetraPM6306:
                    name = "Selmetra PM 6306"; break;
                case Enums.DeviceCode.SelmetraPM6690:
                    name = "Selmetra PM 6690"; break;
                // These two entries start a new prefix word with no blank line before them. Case
                // order has no effect on the result, because the switch matches by enum value, not
                // by position.
                case Enums.DeviceCode.Guildline6520:
                    name = "Guildline 6520"; break;
                case Enums.DeviceCode.Guildline6530:
                    name = "Guildline 6530"; break;
                // In this group the label's brand word is a two-letter abbreviation instead of the
                // member's prefix, so a label search by member prefix will not find these entries.
                // The model part, such as 437B, is copied as it is.
                case Enums.DeviceCode.HewlettPackard437B:
                    name = "HP 437B"; break;
                case Enums.DeviceCode.HewlettPackard3325B:
                    name = "HP 3325B"; break;
                case Enums.DeviceCode.HewlettPackard3458A:
                    name = "HP 3458A"; break;
                case Enums.DeviceCode.HewlettPackard5335A:
                    name = "HP 5335A"; break;
                case Enums.DeviceCode.HewlettPackard5350B:
                    name = "HP 5350B"; break;
                case Enums.DeviceCode.HewlettPackard5351B:
                    name = "HP 5351B"; break;
                case Enums.DeviceCode.HewlettPackard5352B:
                    name = "HP 5352B"; break;
                case Enums.DeviceCode.HewlettPackard6060B:
                    name = "HP 6060B"; break;
                case Enums.DeviceCode.HewlettPackard6063B:
                    name = "HP 6063B"; break;
                case Enums.DeviceCode.HewlettPackard8481A:
                    name = "HP 8481A"; break;
                case Enums.DeviceCode.HewlettPackard8481B:
                    name = "HP 8481B"; break;
                case Enums.DeviceCode.HewlettPackard8481D:
                    name = "HP 8481D"; break;
                case Enums.DeviceCode.HewlettPackard8481H:
                    name = "HP 8481H"; break;
                case Enums.DeviceCode.HewlettPackard8482A:
                    name = "HP 8482A"; break;
                case Enums.DeviceCode.HewlettPackard8482B:
                    name = "HP 8482B"; break;
                case Enums.DeviceCode.HewlettPackard8482H:
                    name = "HP 8482H"; break;
                case Enums.DeviceCode.HewlettPackard8483A:
                    name = "HP 8483A"; break;
                case Enums.DeviceCode.HewlettPackard8484A:
                    name = "HP 8484A"; break;
                case Enums.DeviceCode.HewlettPackard8485A:
                    name = "HP 8485A"; break;
                case Enums.DeviceCode.HewlettPackard8485D:
                    name = "HP 8485D"; break;
                case Enums.DeviceCode.HewlettPackard8487A:
                    name = "HP 8487A"; break;
                case Enums.DeviceCode.HewlettPackard8487D:
                    name = "HP 8487D"; break;
                // Some models here (8560, 8590 and 8648) carry no trailing letter in either the
                // member or the label.
                case Enums.DeviceCode.HewlettPackard8560:
                    name = "HP 8560"; break;
                case Enums.DeviceCode.HewlettPackard8566B:
                    name = "HP 8566B"; break;
                case Enums.DeviceCode.HewlettPackard8568B:
                    name = "HP 8568B"; break;
                case Enums.DeviceCode.HewlettPackard8590:
                    name = "HP 8590"; break;
                case Enums.DeviceCode.HewlettPackard8648:
                    name = "HP 8648"; break;
                case Enums.DeviceCode.HewlettPackard8901B:
                    name = "HP 8901B"; break;
                case Enums.DeviceCode.HewlettPackard8902A:
                    name = "HP 8902A"; break;
                case Enums.DeviceCode.HewlettPackard8903B:
                    name = "HP 8903B"; break;
                case Enums.DeviceCode.HewlettPackard33120A:
                    name = "HP 33120A"; break;
                case Enums.DeviceCode.HewlettPackard34401A:
                    name = "HP 34401A"; break;
                case Enums.DeviceCode.HewlettPackard34420A:
                    name = "HP 34420A"; break;
                case Enums.DeviceCode.HewlettPackardE4418A:
                    name = "HP E4418A"; break;
                case Enums.DeviceCode.HewlettPackardE4419A:
                    name = "HP E4419A"; break;
                // The underscore in EPM_441A becomes a hyphen, giving EPM-441A.
                case Enums.DeviceCode.HewlettPackardEPM_441A:
                    name = "HP EPM-441A"; break;
                case Enums.DeviceCode.HewlettPackardEPM_442A:
                    name = "HP EPM-442A"; break;
                // The letter before the model (Q, R, V or W) is part of the copied text, and
                // Q8486A and Q8486D are separate codes and labels.
                case Enums.DeviceCode.HewlettPackardQ8486A:
                    name = "HP Q8486A"; break;
                case Enums.DeviceCode.HewlettPackardQ8486D:
                    name = "HP Q8486D"; break;
                case Enums.DeviceCode.HewlettPackardR8486A:
                    name = "HP R8486A"; break;
                case Enums.DeviceCode.HewlettPackardR8486D:
                    name = "HP R8486D"; break;
                case Enums.DeviceCode.HewlettPackardV8486A:
                    name = "HP V8486A"; break;
                case Enums.DeviceCode.HewlettPackardW8486A:
                    name = "HP W8486A"; break;

                case Enums.DeviceCode.Keithley2000:
                    name = "Keithley 2000"; break;
                case Enums.DeviceCode.Keithley2001:
                    name = "Keithley 2001"; break;
                case Enums.DeviceCode.Keithley2002:
                    name = "Keithley 2002"; break;
                // Underscore-to-hyphen again: 2015_P yields 2015-P, and 2290_5 on the next case
                // yields 2290-5.
                case Enums.DeviceCode.Keithley2015_P:
                    name = "Keithley 2015-P"; break;
                case Enums.DeviceCode.Keithley2290_5:
                    name = "Keithley 2290-5"; break;
                case Enums.DeviceCode.KeithleyDMM6500:
                    name = "Keithley DMM6500"; break;
                case Enums.DeviceCode.KeithleyDMM7510:
                    name = "Keithley DMM7510"; break;

                case Enums.DeviceCode.Marconi2024:
                    name = "Marconi 2024"; break;

                // As in the earlier PM entries, the label inserts a space after PM: PM5191 yields
                // PM 5191.
                case Enums.DeviceCode.PhilipsPM5191:
                    name = "Philips PM 5191"; break;
                case Enums.DeviceCode.PhilipsPM5192:
                    name = "Philips PM 5192"; break;
                case Enums.DeviceCode.PhilipsPM5193:
                    name = "Philips PM 5193"; break;
                case Enums.DeviceCode.PhilipsPM6666:
                    name = "Philips PM 6666"; break;
                case Enums.DeviceCode.PhilipsPM6680:
                    name = "Philips PM 6680"; break;
                case Enums.DeviceCode.PhilipsPM6681:
                    name = "Philips PM 6681"; break;
                case Enums.DeviceCode.PhilipsPM6685:
                    name = "Philips PM 6685"; break;

                // The label turns the member's prefix into separate words joined by an ampersand
                // and spaces; the model part after it, such as FSMR, is copied unchanged.
                case Enums.DeviceCode.RohdeSchwarzFSMR:
                    name = "Rohde & Schwarz FSMR"; break;
                case Enums.DeviceCode.RohdeSchwarzFSU:
                    name = "Rohde & Schwarz FSU"; break;
                case Enums.DeviceCode.RohdeSchwarzNRF:
                    name = "Rohde & Schwarz NRF"; break;
                // The T and TN codes are distinct members with distinct labels, such as NRP18T and
                // NRP18TN; NRP110T has no TN partner in this switch.
                case Enums.DeviceCode.RohdeSchwarzNRP18T:
                    name = "Rohde & Schwarz NRP18T"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP18TN:
                    name = "Rohde & Schwarz NRP18TN"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP33T:
                    name = "Rohde & Schwarz NRP33T"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP33TN:
                    name = "Rohde & Schwarz NRP33TN"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP40T:
                    name = "Rohde & Schwarz NRP40T"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP40TN:
                    name = "Rohde & Schwarz NRP40TN"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP50T:
                    name = "Rohde & Schwarz NRP50T"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP50TN:
                    name = "Rohde & Schwarz NRP50TN"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP67T:
                    name = "Rohde & Schwarz NRP67T"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP67TN:
                    name = "Rohde & Schwarz NRP67TN"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP110T:
                    name = "Rohde & Schwarz NRP110T"; break;
                // The underscore after NRP becomes a hyphen: NRP_Z11 yields NRP-Z11.
                case Enums.DeviceCode.RohdeSchwarzNRP_Z11:
                    name = "Rohde & Schwarz NRP-Z11"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z21:
                    name = "Rohde & Schwarz NRP-Z21"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z22:
                    name = "Rohde & Schwarz NRP-Z22"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z23:
                    name = "Rohde & Schwarz NRP-Z23"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z24:
                    name = "Rohde & Schwarz NRP-Z24"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z27:
                    name = "Rohde & Schwarz NRP-Z27"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z37:
                    name = "Rohde & Schwarz NRP-Z37"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z51:
                    name = "Rohde & Schwarz NRP-Z51"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z52:
                    name = "Rohde & Schwarz NRP-Z52"; break;
                // Here the second underscore becomes a dot, not a hyphen: NRP_Z55_02 yields
                // NRP-Z55.02, and the 03 and 04 variants follow the same form.
                case Enums.DeviceCode.RohdeSchwarzNRP_Z55_02:
                    name = "Rohde & Schwarz NRP-Z55.02"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z55_03:
                    name = "Rohde & Schwarz NRP-Z55.03"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z55_04:
                    name = "Rohde & Schwarz NRP-Z55.04"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z56:
                    name = "Rohde & Schwarz NRP-Z56"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z57:
                    name = "Rohde & Schwarz NRP-Z57"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z58:
                    name = "Rohde & Schwarz NRP-Z58"; break;
                case Enums.DeviceCode.RohdeSchwarzNRP_Z91:
                    name = "Rohde & Schwarz NRP-Z91"; break;
                // The label lowercases the member's XX, giving NRP-Zxx; no other entry in this
                // group changes letter case.
                case Enums.DeviceCode.RohdeSchwarzNRP_ZXX:
                    name = "Rohde & Schwarz NRP-Zxx"; break;
                case Enums.DeviceCode.RohdeSchwarzNRV:
                    name = "Rohde & Schwarz NRV"; break;
                case Enums.DeviceCode.RohdeSchwarzNRVD:
                    name = "Rohde & Schwarz NRVD"; break;
                case Enums.DeviceCode.RohdeSchwarzNRVS:
                    name = "Rohde & Schwarz NRVS"; break;
                case Enums.DeviceCode.RohdeSchwarzSMY02:
                    name = "Rohde & Schwarz SMY02"; break;

                case Enums.DeviceCode.TegamSG5050:
                    name = "Tegam SG5050"; break;

                // The model text, such as CG5001 or DMM4020, is copied unchanged after the prefix
                // word and a space.
                case Enums.DeviceCode.TektronixCG5001:
                    name = "Tektronix CG5001"; break;
                case Enums.DeviceCode.TektronixCG5011:
                    name = "Tektronix CG5011"; break;
                case Enums.DeviceCode.TektronixDMM4020:
                    name = "Tektronix DMM4020"; break;
                case Enums.DeviceCode.TektronixDMM4040:
                    name = "Tektronix DMM4040"; break;
                case Enums.DeviceCode.TektronixDMM4050:
                    name = "Tektronix DMM4050"; break;
                case Enums.DeviceCode.TektronixSG5030:
                    name = "Tektronix SG5030"; break;

                // These first three members keep their own prefix word in the label, as with 39A.
                case Enums.DeviceCode.Wavetek39A:
                    name = "Wavetek 39A"; break;
                case Enums.DeviceCode.Wavetek195:
                    name = "Wavetek 195"; break;
                case Enums.DeviceCode.Wavetek395:
                    name = "Wavetek 395"; break;
                // From this case to the end of the switch, the label uses a different prefix word
                // from the member's: the same word as the 4000-series group further up. Searching
                // labels by this member prefix misses all of these entries.
                case Enums.DeviceCode.Wavetek1271:
                    name = "Datron 1271"; break;
                case Enums.DeviceCode.Wavetek1281:
                    name = "Datron 1281"; break;
                case Enums.DeviceCode.Wavetek4800:
                    name = "Datron 4800"; break;
                case Enums.DeviceCode.Wavetek4800A:
                    name = "Datron 4800A"; break;
                case Enums.DeviceCode.Wavetek4805:
                    name = "Datron 4805"; break;
                case Enums.DeviceCode.Wavetek4808:
                    name = "Datron 4808"; break;
                case Enums.DeviceCode.Wavetek4950:
                    name = "Datron 4950"; break;
                // Both underscores become spaces and LEAD becomes Lead, so 4950_2W_LEAD yields
                // 4950 2W Lead.
                case Enums.DeviceCode.Wavetek4950_2W_LEAD:
                    name = "Datron 4950 2W Lead"; break;
                case Enums.DeviceCode.Wavetek4953:
                    name = "Datron 4953"; break;
                case Enums.DeviceCode.Wavetek9000:
                    name = "Datron 9000"; break;
                // This plain 9100 label pairs with the 9100 Opt200 label from the earlier group;
                // the two come from members with different prefixes but share the label's prefix
                // word.
                case Enums.DeviceCode.Wavetek9100:
                    name = "Datron 9100"; break;
                // Like the coil entries in the Selmetra group, this is its own code, with "Coil"
                // appended to the parent model's label.
                case Enums.DeviceCode.Wavetek9100_COIL:
                    name = "Datron 9100 Coil"; break;
                // The 9500 label here has a different prefix word from the 9500B and 9500C labels
                // further up, so those labels share no common leading word.
                case Enums.DeviceCode.Wavetek9500:
                    name = "Datron 9500"; break;
                case Enums.DeviceCode.Wavetek9510:
                    name = "Datron 9510"; break;
                case Enums.DeviceCode.Wavetek9520:
                    name = "Datron 9520"; break;
                case Enums.DeviceCode.Wavetek9530:
                    name = "Datron 9530"; break;
                case Enums.DeviceCode.Wavetek9550:
                    name = "Datron 9550"; break;
                // Any DeviceCode value without a case above lands here, including an enum member
                // never added to this switch and an integer cast to DeviceCode that names no
                // member. Such input gets an empty string, not an exception or null, so callers
                // detect an unknown device by checking for an empty result.
                default:
                    name = ""; break;
            }

            // The returned string is never null: each case assigns a literal, the 5800A case picks
            // between two literals, and default assigns an empty string. For every code except
            // 5800A, the same input always returns the same text.
            return name;
        }
    }
}

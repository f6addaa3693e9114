/*
 * Turns a DeviceCode into the model text for that instrument using one switch statement. Each case
 * assigns a literal to a local and breaks, and the single return at the end hands back whatever
 * was assigned. A code with no case keeps the initial empty string, so the result is never null
 * but can be empty. Two cases, Selmetra5800A and Wavetek9500, do not use a fixed literal. They
 * search the configured device list through InstrumentConfigurationManager.Instance and pick one
 * of two strings by an attribute flag, so their answer depends on configuration at the moment of
 * the call. Every other case is a plain lookup with no side effects.
 */
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using System.Linq;

namespace Selmetra.Calibration.Metcal.Instruments.Helpers
{
    /// <summary>
    /// Maps device codes to the model text shown to users. The mapping is one way only: different
    /// codes can share a string (Selmetra6060B and HewlettPackard6060B both give "6060B"), so a
    /// model string cannot be turned back into a code.
    /// </summary>
    public static partial class DeviceHelper
    {
        /// <summary>
        /// Returns the standard calibrator (PC) model number corresponding to the device code.
        /// </summary>
        /// <param name="deviceCode">Device code of the PC device.</param>
        public static string ModelNumber(DeviceCode deviceCode)
        {
            // The empty string is the fallback. The switch has no default branch, so a code with
            // no case here, including an integer cast to DeviceCode that names no member, leaves
            // this value unchanged. No path assigns null, so callers that test the result should
            // check for an empty string rather than for null.
            string model = string.Empty;
            // C# allows no fall-through between non-empty sections and rejects duplicate case
            // labels, so each DeviceCode appears at most once and the order of the cases has no
            // effect on the result. A new code can go anywhere. Placing it next to its family
            // keeps related strings easy to compare by eye.
            switch (deviceCode)
            {
                // Agilent codes map to the bare model number with the maker dropped, as do most
                // makers below. The member name is not a reliable source for the text. Underscores
                // become hyphens in this group but dots, spaces or slashes in other groups, so no
                // single rule rebuilds a string from its member name.
                case DeviceCode.Agilent11667A:
                    {
                        model = "11667A";
                        break;
                    }
                // 11667A and 11667B differ only in the last letter. That letter is the whole
                // distinction between the two codes.
                case DeviceCode.Agilent11667B:
                    {
                        model = "11667B";
                        break;
                    }
                // 33220A and 33250A are separate codes whose text is the member name without the
                // maker, the simplest form used in this switch.
                case DeviceCode.Agilent33220A:
                    {
                        model = "33220A";
                        break;
                    }
                case DeviceCode.Agilent33250A:
                    {
                        model = "33250A";
                        break;
                    }
                // 53131A, 53132A and 53181A differ in one or two digits. Any comparison on these
                // strings has to use the full value, because they share the leading "531".
                case DeviceCode.Agilent53131A:
                    {
                        model = "53131A";
                        break;
                    }
                case DeviceCode.Agilent53132A:
                    {
                        model = "53132A";
                        break;
                    }
                case DeviceCode.Agilent53181A:
                    {
                        model = "53181A";
                        break;
                    }
                case DeviceCode.AgilentE4412A:
                    {
                        model = "E4412A";
                        break;
                    }
                case DeviceCode.AgilentE4413A:
                    {
                        model = "E4413A";
                        break;
                    }
                case DeviceCode.AgilentE4416A:
                    {
                        model = "E4416A";
                        break;
                    }
                case DeviceCode.AgilentE4417A:
                    {
                        model = "E4417A";
                        break;
                    }
                // AgilentE4418B gives "E4418B", while HewlettPackardE4418A further down gives
                // "E4418A". The same holds for E4419B and E4419A, so the final letter alone
                // separates the Agilent code from the HewlettPackard code.
                case DeviceCode.AgilentE4418B:
                    {
                        model = "E4418B";
                        break;
                    }
                case DeviceCode.AgilentE4419B:
                    {
                        model = "E4419B";
                        break;
                    }
                // "E9300A" is a prefix of the "E9300A-H24" and "E9300A-H25" strings that follow. A
                // StartsWith or Contains test for "E9300A" would also match those option codes, so
                // only an exact comparison singles out the plain model.
                case DeviceCode.AgilentE9300A:
                    {
                        model = "E9300A";
                        break;
                    }
                case DeviceCode.AgilentE9300A_H24:
                    {
                        model = "E9300A-H24";
                        break;
                    }
                case DeviceCode.AgilentE9300A_H25:
                    {
                        model = "E9300A-H25";
                        break;
                    }
                // E9300B and E9300H carry only a letter suffix, with no option part, so they map
                // one to one with their member names.
                case DeviceCode.AgilentE9300B:
                    {
                        model = "E9300B";
                        break;
                    }
                case DeviceCode.AgilentE9300H:
                    {
                        model = "E9300H";
                        break;
                    }
                // E9301A, E9301B and E9301H repeat the A/B/H letter pattern of the E9300 group,
                // differing from it in the fourth digit only.
                case DeviceCode.AgilentE9301A:
                    {
                        model = "E9301A";
                        break;
                    }
                case DeviceCode.AgilentE9301B:
                    {
                        model = "E9301B";
                        break;
                    }
                case DeviceCode.AgilentE9301H:
                    {
                        model = "E9301H";
                        break;
                    }
                case DeviceCode.AgilentE9304A:
                    {
                        model = "E9304A";
                        break;
                    }
                // These follow the E9300A option pattern. The _H18 and _H19 suffixes in the member
                // name become "-H18" and "-H19", and the plain "E9304A" string is a prefix of
                // both.
                case DeviceCode.AgilentE9304A_H18:
                    {
                        model = "E9304A-H18";
                        break;
                    }
                case DeviceCode.AgilentE9304A_H19:
                    {
                        model = "E9304A-H19";
                        break;
                    }
                // EPM and ESA, like PSA further down, are series names rather than numbered
                // models. The returned text is the bare name, shorter than most strings in this
                // switch.
                case DeviceCode.AgilentEPM:
                    {
                        model = "EPM";
                        break;
                    }
                case DeviceCode.AgilentESA:
                    {
                        model = "ESA";
                        break;
                    }
                // N1911A to N1914A form a run that differs only in the fourth digit. Each maps
                // straight from its member name.
                case DeviceCode.AgilentN1911A:
                    {
                        model = "N1911A";
                        break;
                    }
                case DeviceCode.AgilentN1912A:
                    {
                        model = "N1912A";
                        break;
                    }
                case DeviceCode.AgilentN1913A:
                    {
                        model = "N1913A";
                        break;
                    }
                case DeviceCode.AgilentN1914A:
                    {
                        model = "N1914A";
                        break;
                    }
                // N5532A has four option codes whose suffix follows a hyphen, while "N5531S" is a
                // separate model. The plain "N5532A" string is a prefix of each option string, so
                // text matching must be exact to tell them apart.
                case DeviceCode.AgilentN5531S:
                    {
                        model = "N5531S";
                        break;
                    }
                case DeviceCode.AgilentN5532A:
                    {
                        model = "N5532A";
                        break;
                    }
                case DeviceCode.AgilentN5532A_504:
                    {
                        model = "N5532A-504";
                        break;
                    }
                case DeviceCode.AgilentN5532A_518:
                    {
                        model = "N5532A-518";
                        break;
                    }
                case DeviceCode.AgilentN5532A_526:
                    {
                        model = "N5532A-526";
                        break;
                    }
                case DeviceCode.AgilentN5532A_550:
                    {
                        model = "N5532A-550";
                        break;
                    }
                // The N8481 to N8488 group carries an N prefix. The HewlettPackard codes further
                // down return the same digits without it, so "8481A" is contained in "N8481A" and
                // a substring search would match codes from both makers.
                case DeviceCode.AgilentN8481A:
                    {
                        model = "N8481A";
                        break;
                    }
                case DeviceCode.AgilentN8481B:
                    {
                        model = "N8481B";
                        break;
                    }
                case DeviceCode.AgilentN8481H:
                    {
                        model = "N8481H";
                        break;
                    }
                // N8482A, N8482B and N8482H use the same A/B/H letters as N8481. The letter is the
                // only difference within each number.
                case DeviceCode.AgilentN8482A:
                    {
                        model = "N8482A";
                        break;
                    }
                case DeviceCode.AgilentN8482B:
                    {
                        model = "N8482B";
                        break;
                    }
                case DeviceCode.AgilentN8482H:
                    {
                        model = "N8482H";
                        break;
                    }
                case DeviceCode.AgilentN8485A:
                    {
                        model = "N8485A";
                        break;
                    }
                // N8486AQ and N8486AR add a second trailing letter with no separator, unlike the
                // hyphenated option suffixes elsewhere in the Agilent group. HewlettPackard's
                // Q8486A and R8486A place the letter before the number instead.
                case DeviceCode.AgilentN8486AQ:
                    {
                        model = "N8486AQ";
                        break;
                    }
                case DeviceCode.AgilentN8486AR:
                    {
                        model = "N8486AR";
                        break;
                    }
                case DeviceCode.AgilentN8487A:
                    {
                        model = "N8487A";
                        break;
                    }
                case DeviceCode.AgilentN8488A:
                    {
                        model = "N8488A";
                        break;
                    }
                // PSA is another series name with no digits. It is the last of the three such
                // names in the Agilent group.
                case DeviceCode.AgilentPSA:
                    {
                        model = "PSA";
                        break;
                    }
                // The U2000 to U2004 codes use A, B and H suffixes. Not every number carries every
                // letter: U2002 has A and H, and U2004 has only A.
                case DeviceCode.AgilentU2000A:
                    {
                        model = "U2000A";
                        break;
                    }
                case DeviceCode.AgilentU2000B:
                    {
                        model = "U2000B";
                        break;
                    }
                case DeviceCode.AgilentU2000H:
                    {
                        model = "U2000H";
                        break;
                    }
                case DeviceCode.AgilentU2001A:
                    {
                        model = "U2001A";
                        break;
                    }
                case DeviceCode.AgilentU2001B:
                    {
                        model = "U2001B";
                        break;
                    }
                case DeviceCode.AgilentU2001H:
                    {
                        model = "U2001H";
                        break;
                    }
                case DeviceCode.AgilentU2002A:
                    {
                        model = "U2002A";
                        break;
                    }
                case DeviceCode.AgilentU2002H:
                    {
                        model = "U2002H";
                        break;
                    }
                case DeviceCode.AgilentU2004A:
                    {
                        model = "U2004A";
                        break;
                    }
                // Anritsu member names stop at the four-digit number, but the strings append
                // letter variants joined by slashes. For example, AnritsuMA2411 returns
                // "MA2411A/B". One code therefore stands for several lettered variants, and the
                // returned text cannot be split back into a single one.
                case DeviceCode.AnritsuMA2411:
                    {
                        model = "MA2411A/B";
                        break;
                    }
                case DeviceCode.AnritsuMA2421:
                    {
                        model = "MA2421A/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2422:
                    {
                        model = "MA2422A/B/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2423:
                    {
                        model = "MA2423A/B/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2424:
                    {
                        model = "MA2424A/B/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2425:
                    {
                        model = "MA2425A/B/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2442:
                    {
                        model = "MA2442A/B/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2444:
                    {
                        model = "MA2444A/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2445:
                    {
                        model = "MA2445A/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2468:
                    {
                        model = "MA2468A/B/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2469:
                    {
                        // MA2469 is the only entry in this group whose letter list starts at B
                        // ("MA2469B/C/D"). The letters differ from code to code, so they cannot be
                        // generated from the number.
                        model = "MA2469B/C/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2472:
                    {
                        model = "MA2472A/B/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2473:
                    {
                        model = "MA2473A/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2474:
                    {
                        model = "MA2474A/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2475:
                    {
                        model = "MA2475A/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2481:
                    {
                        model = "MA2481A/B/D";
                        break;
                    }
                case DeviceCode.AnritsuMA2482:
                    {
                        model = "MA2482A/D";
                        break;
                    }
                // MA2490A, MA2491A and MA2540A return a single variant with no slash. For the
                // first two, the member name omits the letter that the string includes.
                case DeviceCode.AnritsuMA2490:
                    {
                        model = "MA2490A";
                        break;
                    }
                case DeviceCode.AnritsuMA2491:
                    {
                        model = "MA2491A";
                        break;
                    }
                case DeviceCode.AnritsuMA2540A:
                    {
                        model = "MA2540A";
                        break;
                    }
                // The ML codes keep the letter in both the member name and the string, so these
                // map one to one.
                case DeviceCode.AnritsuML2437A:
                    {
                        model = "ML2437A";
                        break;
                    }
                case DeviceCode.AnritsuML2438A:
                    {
                        model = "ML2438A";
                        break;
                    }
                case DeviceCode.AnritsuML2530A:
                    {
                        model = "ML2530A";
                        break;
                    }
                // SC6230 and the three SC7 codes return the member name minus the maker, otherwise
                // unchanged.
                case DeviceCode.AnritsuSC6230:
                    {
                        model = "SC6230";
                        break;
                    }
                case DeviceCode.AnritsuSC7400:
                    {
                        model = "SC7400";
                        break;
                    }
                case DeviceCode.AnritsuSC7430:
                    {
                        model = "SC7430";
                        break;
                    }
                case DeviceCode.AnritsuSC7570:
                    {
                        model = "SC7570";
                        break;
                    }
                // ClarkeHess models return digits only, plus an A where the member has one. "6000"
                // is a prefix of "6000A", and "5500" is a prefix of Selmetra's "5500A", so
                // matching must compare the full text.
                case DeviceCode.ClarkeHess5500:
                    {
                        model = "5500";
                        break;
                    }
                case DeviceCode.ClarkeHess6000:
                    {
                        model = "6000";
                        break;
                    }
                case DeviceCode.ClarkeHess6000A:
                    {
                        model = "6000A";
                        break;
                    }
                case DeviceCode.ClarkeHess8100:
                    {
                        model = "8100";
                        break;
                    }
                // Datron codes use the same digits-only form. Datron4000 and Datron4000A, and
                // Datron4200 and Datron4200A, differ only by the trailing A, and "4000" is a
                // prefix of "4000A".
                case DeviceCode.Datron4000:
                    {
                        model = "4000";
                        break;
                    }
                case DeviceCode.Datron4000A:
                    {
                        model = "4000A";
                        break;
                    }
                case DeviceCode.Datron4200:
                    {
                        model = "4200";
                        break;
                    }
                case DeviceCode.Datron4200A:
                    {
                        model = "4200A";
                        break;
                    }
                case DeviceCode.Datron4600:
                    {
                        model = "4600";
                        break;
                    }
                case DeviceCode.Datron4700:
                    {
                        model = "4700";
                        break;
                    }
                case DeviceCode.Datron4705:
                    {
                        model = "4705";
                        break;
                    }
                case DeviceCode.Datron4707:
                    {
                        model = "4707";
                        break;
                    }
                case DeviceCode.Datron4708:
                    {
                        model = "4708";
                        break;
                    }
                // The _Opt200 suffix becomes a space followed by "Opt200", not a hyphen. The
                // result, "9100 Opt200", starts with the same "9100" that Wavetek9100 returns and
                // that also begins Wavetek9100_COIL's "9100 Coil".
                case DeviceCode.Datron9100_Opt200:
                    {
                        model = "9100 Opt200";
                        break;
                    }
                // Selmetra's own models drop the maker name like the other makers do. Selmetra45
                // returns "45", the shortest all-digit string in this switch, and that text also
                // appears inside longer ones such as "5450A" and "8845A".
                case DeviceCode.Selmetra45:
                    {
                        model = "45";
                        break;
                    }
                // The underscore in Selmetra80K_40 becomes a hyphen and the K is kept, giving
                // "80K-40".
                case DeviceCode.Selmetra80K_40:
                    {
                        model = "80K-40";
                        break;
                    }
                // The 525A options follow. Each _Pxx, _PAx or _PVx suffix becomes a hyphen plus
                // the same characters, and "525A" is a prefix of all of them. 525B is a separate
                // code with no options in this switch.
                case DeviceCode.Selmetra525A:
                    {
                        model = "525A";
                        break;
                    }
                case DeviceCode.Selmetra525A_P02:
                    {
                        model = "525A-P02";
                        break;
                    }
                case DeviceCode.Selmetra525A_P03:
                    {
                        model = "525A-P03";
                        break;
                    }
                case DeviceCode.Selmetra525A_P04:
                    {
                        model = "525A-P04";
                        break;
                    }
                case DeviceCode.Selmetra525A_P05:
                    {
                        model = "525A-P05";
                        break;
                    }
                case DeviceCode.Selmetra525A_P06:
                    {
                        model = "525A-P06";
                        break;
                    }
                case DeviceCode.Selmetra525A_P07:
                    {
                        model = "525A-P07";
                        break;
                    }
                case DeviceCode.Selmetra525A_P08:
                    {
                        model = "525A-P08";
                        break;
                    }
                case DeviceCode.Selmetra525A_P29:
                    {
                        model = "525A-P29";
                        break;
                    }
                case DeviceCode.Selmetra525A_PA4:
                    {
                        model = "525A-PA4";
                        break;
                    }
                case DeviceCode.Selmetra525A_PA5:
                    {
                        model = "525A-PA5";
                        break;
                    }
                case DeviceCode.Selmetra525A_PA6:
                    {
                        model = "525A-PA6";
                        break;
                    }
                case DeviceCode.Selmetra525A_PA7:
                    {
                        model = "525A-PA7";
                        break;
                    }
                case DeviceCode.Selmetra525A_PA8:
                    {
                        model = "525A-PA8";
                        break;
                    }
                case DeviceCode.Selmetra525A_PV4:
                    {
                        model = "525A-PV4";
                        break;
                    }
                case DeviceCode.Selmetra525B:
                    {
                        model = "525B";
                        break;
                    }
                // The 700P codes have no separator in either the member name or the string, so the
                // text equals the member name with "Selmetra" removed. The numbers jump (P09 to
                // P22, P24 to P27), and the PA, PD and PV letter groups follow the numeric ones.
                // The order has no effect on lookup.
                case DeviceCode.Selmetra700P00:
                    {
                        model = "700P00";
                        break;
                    }
                case DeviceCode.Selmetra700P01:
                    {
                        model = "700P01";
                        break;
                    }
                case DeviceCode.Selmetra700P02:
                    {
                        model = "700P02";
                        break;
                    }
                case DeviceCode.Selmetra700P03:
                    {
                        model = "700P03";
                        break;
                    }
                case DeviceCode.Selmetra700P04:
                    {
                        model = "700P04";
                        break;
                    }
                case DeviceCode.Selmetra700P05:
                    {
                        model = "700P05";
                        break;
                    }
                case DeviceCode.Selmetra700P06:
                    {
                        model = "700P06";
                        break;
                    }
                case DeviceCode.Selmetra700P07:
                    {
                        model = "700P07";
                        break;
                    }
                case DeviceCode.Selmetra700P08:
                    {
                        model = "700P08";
                        break;
                    }
                case DeviceCode.Selmetra700P09:
                    {
                        model = "700P09";
                        break;
                    }
                case DeviceCode.Selmetra700P22:
                    {
                        model = "700P22";
                        break;
                    }
                case DeviceCode.Selmetra700P23:
                    {
                        model = "700P23";
                        break;
                    }
                case DeviceCode.Selmetra700P24:
                    {
                        model = "700P24";
                        break;
                    }
                case DeviceCode.Selmetra700P27:
                    {
                        model = "700P27";
                        break;
                    }
                case DeviceCode.Selmetra700P29:
                    {
                        model = "700P29";
                        break;
                    }
                case DeviceCode.Selmetra700P30:
                    {
                        model = "700P30";
                        break;
                    }
                case DeviceCode.Selmetra700P31:
                    {
                        model = "700P31";
                        break;
                    }
                case DeviceCode.Selmetra700PA3:
                    {
                        model = "700PA3";
                        break;
                    }
                case DeviceCode.Selmetra700PA4:
                    {
                        model = "700PA4";
                        break;
                    }
                case DeviceCode.Selmetra700PA5:
                    {
                        model = "700PA5";
                        break;
                    }
                case DeviceCode.Selmetra700PA6:
                    {
                        model = "700PA6";
                        break;
                    }
                case DeviceCode.Selmetra700PD2:
                    {
                        model = "700PD2";
                        break;
                    }
                case DeviceCode.Selmetra700PD3:
                    {
                        model = "700PD3";
                        break;
                    }
                case DeviceCode.Selmetra700PD4:
                    {
                        model = "700PD4";
                        break;
                    }
                case DeviceCode.Selmetra700PD5:
                    {
                        model = "700PD5";
                        break;
                    }
                case DeviceCode.Selmetra700PD6:
                    {
                        model = "700PD6";
                        break;
                    }
                case DeviceCode.Selmetra700PD7:
                    {
                        model = "700PD7";
                        break;
                    }
                case DeviceCode.Selmetra700PV3:
                    {
                        model = "700PV3";
                        break;
                    }
                case DeviceCode.Selmetra700PV4:
                    {
                        model = "700PV4";
                        break;
                    }
                // From here the Selmetra numeric models run mostly in ascending order. Each string
                // equals the member name without the maker, and the exceptions are noted where
                // they occur.
                case DeviceCode.Selmetra2620T:
                    {
                        model = "2620T";
                        break;
                    }
                case DeviceCode.Selmetra2635T:
                    {
                        model = "2635T";
                        break;
                    }
                case DeviceCode.Selmetra4180:
                    {
                        model = "4180";
                        break;
                    }
                case DeviceCode.Selmetra4181:
                    {
                        model = "4181";
                        break;
                    }
                case DeviceCode.Selmetra5080A:
                    {
                        model = "5080A";
                        break;
                    }
                case DeviceCode.Selmetra5100B:
                    {
                        model = "5100B";
                        break;
                    }
                case DeviceCode.Selmetra5128A:
                    {
                        model = "5128A";
                        break;
                    }
                case DeviceCode.Selmetra5130A:
                    {
                        model = "5130A";
                        break;
                    }
                case DeviceCode.Selmetra5200A:
                    {
                        model = "5200A";
                        break;
                    }
                case DeviceCode.Selmetra5205A:
                    {
                        model = "5205A";
                        break;
                    }
                case DeviceCode.Selmetra5215A:
                    {
                        model = "5215A";
                        break;
                    }
                case DeviceCode.Selmetra5220A:
                    {
                        model = "5220A";
                        break;
                    }
                case DeviceCode.Selmetra5320A:
                    {
                        model = "5320A";
                        break;
                    }
                case DeviceCode.Selmetra5322A:
                    {
                        model = "5322A";
                        break;
                    }
                case DeviceCode.Selmetra5440B:
                    {
                        model = "5440B";
                        break;
                    }
                case DeviceCode.Selmetra5450A:
                    {
                        model = "5450A";
                        break;
                    }
                // "5500A" is a prefix of both coil strings that follow. A prefix match on "5500A"
                // would therefore catch all three codes.
                case DeviceCode.Selmetra5500A:
                    {
                        model = "5500A";
                        break;
                    }
                // This code and Selmetra5500ACOIL differ only in the separator ("5500A-COIL" and
                // "5500A/COIL"). Both are kept, so changing either string changes which device a
                // text comparison matches.
                case DeviceCode.Selmetra5500A_COIL:
                    {
                        model = "5500A-COIL";
                        break;
                    }
                case DeviceCode.Selmetra5500ACOIL:
                    {
                        model = "5500A/COIL";
                        break;
                    }
                // 5502A and 5502E differ only in their last letter.
                case DeviceCode.Selmetra5502A:
                    {
                        model = "5502A";
                        break;
                    }
                case DeviceCode.Selmetra5502E:
                    {
                        model = "5502E";
                        break;
                    }
                case DeviceCode.Selmetra5520A:
                    {
                        model = "5520A";
                        break;
                    }
                case DeviceCode.Selmetra5522A:
                    {
                        model = "5522A";
                        break;
                    }
                case DeviceCode.Selmetra5530A:
                    {
                        model = "5530A";
                        break;
                    }
                case DeviceCode.Selmetra5540A:
                    {
                        model = "5540A";
                        break;
                    }
                case DeviceCode.Selmetra5550A:
                    {
                        model = "5550A";
                        break;
                    }
                case DeviceCode.Selmetra5560A:
                    {
                        model = "5560A";
                        break;
                    }
                // These keep the literal XX from the member name. The first underscore becomes a
                // slash and the second becomes a space, giving "55XXA/COIL 10" and "55XXA/COIL
                // 50".
                case DeviceCode.Selmetra55XXA_COIL_10:
                    {
                        model = "55XXA/COIL 10";
                        break;
                    }
                case DeviceCode.Selmetra55XXA_COIL_50:
                    {
                        model = "55XXA/COIL 50";
                        break;
                    }
                case DeviceCode.Selmetra5700A:
                    {
                        model = "5700A";
                        break;
                    }
                case DeviceCode.Selmetra5720A:
                    {
                        model = "5720A";
                        break;
                    }
                case DeviceCode.Selmetra5725A:
                    {
                        model = "5725A";
                        break;
                    }
                case DeviceCode.Selmetra5730A:
                    {
                        model = "5730A";
                        break;
                    }
                case DeviceCode.Selmetra5790A:
                    {
                        model = "5790A";
                        break;
                    }
                case DeviceCode.Selmetra5790B:
                    {
                        model = "5790B";
                        break;
                    }
                // This is the first of two cases that read configuration. It takes the configured
                // device list from InstrumentConfigurationManager.Instance and looks for any entry
                // whose DeviceCode is Selmetra5800A and whose AttributeFlags has the BUNDESWEHR
                // bit set. If one exists it returns "5800A/BW", otherwise "5800A". Because the
                // code is the only input, the answer is global. With two 5800A entries configured
                // and only one flagged, every call for Selmetra5800A returns "5800A/BW".
                case DeviceCode.Selmetra5800A:
                    {
                        //5800A Bundeswehr
                        model = InstrumentConfigurationManager.Instance.GetConfiguredDevices(false)
                            .FirstOrDefault(d => d.DeviceCode == DeviceCode.Selmetra5800A && (d.AttributeFlags & DeviceAttribute.BUNDESWEHR) != 0) == null
                            ? "5800A" : "5800A/BW";
                        // The flag test is a bitwise AND compared with zero, so other bits in
                        // AttributeFlags do not matter and only the BUNDESWEHR bit decides. The
                        // list is searched on every call, so a configuration change between two
                        // calls can change the returned text, and a caller that stored the earlier
                        // string keeps the old value.
                        break;
                    }
                // 5820A returns a fixed literal. Unlike 5800A, it does not consult configuration.
                case DeviceCode.Selmetra5820A:
                    {
                        model = "5820A";
                        break;
                    }
                case DeviceCode.Selmetra6004A:
                    {
                        model = "6004A";
                        break;
                    }
                case DeviceCode.Selmetra6060B:
                    {
                        model = "6060B";
                        break;
                    }
                // 6100A, 6101A, 6100B and 6101B are listed in that order rather than numerically.
                // Order does not matter for lookup, since each case matches exactly one code.
                case DeviceCode.Selmetra6100A:
                    {
                        model = "6100A";
                        break;
                    }
                case DeviceCode.Selmetra6101A:
                    {
                        model = "6101A";
                        break;
                    }
                case DeviceCode.Selmetra6100B:
                    {
                        model = "6100B";
                        break;
                    }
                case DeviceCode.Selmetra6101B:
                    {
                        model = "6101B";
                        break;
                    }
                case DeviceCode.Selmetra6105A:
                    {
                        model = "6105A";
                        break;
                    }
                case DeviceCode.Selmetra6106A:
                    {
                        model = "6106A";
                        break;
                    }
                case DeviceCode.Selmetra7526A:
                    {
                        model = "7526A";
                        break;
                    }
                // Selmetra8505A returns "8502A/05A", a string with a slash whose second part is
                // "05A". It does not contain "8505A" as written, so searching the output for the
                // member's own number finds nothing.
                case DeviceCode.Selmetra8505A:
                    {
                        model = "8502A/05A";
                        break;
                    }
                case DeviceCode.Selmetra8506A:
                    {
                        model = "8506A";
                        break;
                    }
                case DeviceCode.Selmetra8508A:
                    {
                        model = "8508A";
                        break;
                    }
                case DeviceCode.Selmetra8558A:
                    {
                        model = "8558A";
                        break;
                    }
                case DeviceCode.Selmetra8588A:
                    {
                        model = "8588A";
                        break;
                    }
                case DeviceCode.Selmetra8842A:
                    {
                        model = "8842A";
                        break;
                    }
                case DeviceCode.Selmetra8845A:
                    {
                        model = "8845A";
                        break;
                    }
                case DeviceCode.Selmetra8846A:
                    {
                        model = "8846A";
                        break;
                    }
                case DeviceCode.Selmetra8920A:
                    {
                        model = "8920A";
                        break;
                    }
                // Selmetra9500B returns "9500B". Wavetek9500 returns the same text when a
                // configured 9500 carries the A53100_100MHZ_200MHZ flag, and in that state the
                // string does not tell the two codes apart.
                case DeviceCode.Selmetra9500B:
                    {
                        model = "9500B";
                        break;
                    }
                case DeviceCode.Selmetra9500C:
                    {
                        model = "9500C";
                        break;
                    }
                case DeviceCode.Selmetra9540C:
                    {
                        model = "9540C";
                        break;
                    }
                case DeviceCode.Selmetra9560:
                    {
                        model = "9560";
                        break;
                    }
                case DeviceCode.Selmetra9640A:
                    {
                        model = "9640A";
                        break;
                    }
                // For the 9640A options, _50 and _75 become "-50" and "-75", and LPN and LPNX keep
                // their letters. "9640A-LPN" is a prefix of "9640A-LPNX", so even matching on the
                // option part needs the whole string.
                case DeviceCode.Selmetra9640A_50:
                    {
                        model = "9640A-50";
                        break;
                    }
                case DeviceCode.Selmetra9640A_75:
                    {
                        model = "9640A-75";
                        break;
                    }
                case DeviceCode.Selmetra9640A_LPN:
                    {
                        model = "9640A-LPN";
                        break;
                    }
                case DeviceCode.Selmetra9640A_LPNX:
                    {
                        model = "9640A-LPNX";
                        break;
                    }
                // The 52120A coil variants join with a slash and keep the letters from the member
                // name, for example "52120A/COIL3KA". "52120A" is a prefix of both.
                case DeviceCode.Selmetra52120A:
                    {
                        model = "52120A";
                        break;
                    }
                case DeviceCode.Selmetra52120ACOIL3KA:
                    {
                        model = "52120A/COIL3KA";
                        break;
                    }
                case DeviceCode.Selmetra52120ACOIL6KA:
                    {
                        model = "52120A/COIL6KA";
                        break;
                    }
                // 96040A differs from 9640A by one extra 0. The two are separate codes with
                // parallel -50 and -75 options, so a one-character difference selects a different
                // entry.
                case DeviceCode.Selmetra96040A:
                    {
                        model = "96040A";
                        break;
                    }
                case DeviceCode.Selmetra96040A_50:
                    {
                        model = "96040A-50";
                        break;
                    }
                case DeviceCode.Selmetra96040A_75:
                    {
                        model = "96040A-75";
                        break;
                    }
                // 96270A has no option codes in this switch.
                case DeviceCode.Selmetra96270A:
                    {
                        model = "96270A";
                        break;
                    }
                // The A40 codes each carry a value and unit in the member name. The underscore
                // becomes a hyphen and the unit keeps its case, "mA" or "A". This series includes
                // 30mA, 300mA and 3A, which the A40B list lacks, while A40B adds 1mA, 20A, 50A and
                // 100A.
                case DeviceCode.SelmetraA40_10mA:
                    {
                        model = "A40-10mA";
                        break;
                    }
                case DeviceCode.SelmetraA40_20mA:
                    {
                        model = "A40-20mA";
                        break;
                    }
                case DeviceCode.SelmetraA40_30mA:
                    {
                        model = "A40-30mA";
                        break;
                    }
                case DeviceCode.SelmetraA40_50mA:
                    {
                        model = "A40-50mA";
                        break;
                    }
                case DeviceCode.SelmetraA40_100mA:
                    {
                        model = "A40-100mA";
                        break;
                    }
                case DeviceCode.SelmetraA40_200mA:
                    {
                        model = "A40-200mA";
                        break;
                    }
                case DeviceCode.SelmetraA40_300mA:
                    {
                        model = "A40-300mA";
                        break;
                    }
                case DeviceCode.SelmetraA40_500mA:
                    {
                        model = "A40-500mA";
                        break;
                    }
                case DeviceCode.SelmetraA40_1A:
                    {
                        model = "A40-1A";
                        break;
                    }
                case DeviceCode.SelmetraA40_2A:
                    {
                        model = "A40-2A";
                        break;
                    }
                case DeviceCode.SelmetraA40_3A:
                    {
                        model = "A40-3A";
                        break;
                    }
                case DeviceCode.SelmetraA40_5A:
                    {
                        model = "A40-5A";
                        break;
                    }
                // "A40-10mA" and "A40-10A" differ only by the "m". Any comparison that ignores or
                // strips units would merge these two codes.
                case DeviceCode.SelmetraA40_10A:
                    {
                        model = "A40-10A";
                        break;
                    }
                // A40A has just two codes, 10A and 20A. "A40-10A", "A40A-10A" and "A40B-10A"
                // differ in a single character after "A40", so one wrong letter selects another
                // series.
                case DeviceCode.SelmetraA40A_10A:
                    {
                        model = "A40A-10A";
                        break;
                    }
                case DeviceCode.SelmetraA40A_20A:
                    {
                        model = "A40A-20A";
                        break;
                    }
                // The A40B codes follow the same hyphen-and-unit form and run from 1mA up to 100A.
                case DeviceCode.SelmetraA40B_1mA:
                    {
                        model = "A40B-1mA";
                        break;
                    }
                case DeviceCode.SelmetraA40B_10mA:
                    {
                        model = "A40B-10mA";
                        break;
                    }
                case DeviceCode.SelmetraA40B_20mA:
                    {
                        model = "A40B-20mA";
                        break;
                    }
                case DeviceCode.SelmetraA40B_50mA:
                    {
                        model = "A40B-50mA";
                        break;
                    }
                case DeviceCode.SelmetraA40B_100mA:
                    {
                        model = "A40B-100mA";
                        break;
                    }
                case DeviceCode.SelmetraA40B_200mA:
                    {
                        model = "A40B-200mA";
                        break;
                    }
                case DeviceCode.SelmetraA40B_500mA:
                    {
                        model = "A40B-500mA";
                        break;
                    }
                case DeviceCode.SelmetraA40B_1A:
                    {
                        model = "A40B-1A";
                        break;
                    }
                case DeviceCode.SelmetraA40B_2A:
                    {
                        model = "A40B-2A";
                        break;
                    }
                case DeviceCode.SelmetraA40B_5A:
                    {
                        model = "A40B-5A";
                        break;
                    }
                case DeviceCode.SelmetraA40B_10A:
                    {
                        model = "A40B-10A";
                        break;
                    }
                case DeviceCode.SelmetraA40B_20A:
                    {
                        model = "A40B-20A";
                        break;
                    }
                case DeviceCode.SelmetraA40B_50A:
                    {
                        model = "A40B-50A";
                        break;
                    }
                case DeviceCode.SelmetraA40B_100A:
                    {
                        model = "A40B-100A";
                        break;
                    }
                // SelmetraOscilloscopeCalibrator returns the short form "OCal", which does not
                // follow the member name. Finding this code by its text means searching for
                // "OCal".
                case DeviceCode.SelmetraOscilloscopeCalibrator:
                    {
                        model = "OCal";
                        break;
                    }
                // The PM codes insert a space between "PM" and the number, which the member name
                // does not have, so the text is "PM 6304", not "PM6304". The Philips PM codes
                // below follow the same rule.
                case DeviceCode.SelmetraPM6304:
                    {
                        model = "PM 6304";
                        break;
                    }
                case DeviceCode.SelmetraPM6304C:
                    {
                        model = "PM 6304C";
                        break;
                    }
                case DeviceCode.SelmetraPM6306:
                    {
                        model = "PM 6306";
                        break;
                    }
                case DeviceCode.SelmetraPM6690:
                    {
                        model = "PM 6690";
                        break;
                    }
                // This is the only entry that keeps the maker's name inside the text. It also
                // describes the item in words rather than giving a model number.
                case DeviceCode.Selmetra9500TriggerCable:
                    {
                        model = "Selmetra 9500 Trigger Cable";
                        break;
                    }
                // Guildline codes return digits only. Their four-digit form is shared by many
                // other makers in this switch.
                case DeviceCode.Guildline6520:
                    {
                        model = "6520";
                        break;
                    }
                case DeviceCode.Guildline6530:
                    {
                        model = "6530";
                        break;
                    }
                // HewlettPackard codes drop the maker like the others. 437B is the only
                // three-digit entry in this group.
                case DeviceCode.HewlettPackard437B:
                    {
                        model = "437B";
                        break;
                    }
                case DeviceCode.HewlettPackard3325B:
                    {
                        model = "3325B";
                        break;
                    }
                case DeviceCode.HewlettPackard3458A:
                    {
                        model = "3458A";
                        break;
                    }
                case DeviceCode.HewlettPackard5335A:
                    {
                        model = "5335A";
                        break;
                    }
                // 5350B, 5351B and 5352B differ only in the fourth digit, so each one-digit change
                // maps to a different code.
                case DeviceCode.HewlettPackard5350B:
                    {
                        model = "5350B";
                        break;
                    }
                case DeviceCode.HewlettPackard5351B:
                    {
                        model = "5351B";
                        break;
                    }
                case DeviceCode.HewlettPackard5352B:
                    {
                        model = "5352B";
                        break;
                    }
                // Same string as Selmetra6060B; only the DeviceCode tells them apart.
                case DeviceCode.HewlettPackard6060B:
                    {
                        model = "6060B";
                        break;
                    }
                case DeviceCode.HewlettPackard6063B:
                    {
                        model = "6063B";
                        break;
                    }
                // The HewlettPackard 848x codes use A, B, D and H suffix letters. Each letter is
                // its own code and its own string.
                case DeviceCode.HewlettPackard8481A:
                    {
                        model = "8481A";
                        break;
                    }
                case DeviceCode.HewlettPackard8481B:
                    {
                        model = "8481B";
                        break;
                    }
                case DeviceCode.HewlettPackard8481D:
                    {
                        model = "8481D";
                        break;
                    }
                case DeviceCode.HewlettPackard8481H:
                    {
                        model = "8481H";
                        break;
                    }
                case DeviceCode.HewlettPackard8482A:
                    {
                        model = "8482A";
                        break;
                    }
                case DeviceCode.HewlettPackard8482B:
                    {
                        model = "8482B";
                        break;
                    }
                case DeviceCode.HewlettPackard8482H:
                    {
                        model = "8482H";
                        break;
                    }
                case DeviceCode.HewlettPackard8483A:
                    {
                        model = "8483A";
                        break;
                    }
                case DeviceCode.HewlettPackard8484A:
                    {
                        model = "8484A";
                        break;
                    }
                case DeviceCode.HewlettPackard8485A:
                    {
                        model = "8485A";
                        break;
                    }
                case DeviceCode.HewlettPackard8485D:
                    {
                        model = "8485D";
                        break;
                    }
                case DeviceCode.HewlettPackard8487A:
                    {
                        model = "8487A";
                        break;
                    }
                case DeviceCode.HewlettPackard8487D:
                    {
                        model = "8487D";
                        break;
                    }
                // 8560 and 8590 have no letter in either the member name or the text, while their
                // neighbours 8566B and 8568B do.
                case DeviceCode.HewlettPackard8560:
                    {
                        model = "8560";
                        break;
                    }
                case DeviceCode.HewlettPackard8566B:
                    {
                        model = "8566B";
                        break;
                    }
                case DeviceCode.HewlettPackard8568B:
                    {
                        model = "8568B";
                        break;
                    }
                case DeviceCode.HewlettPackard8590:
                    {
                        model = "8590";
                        break;
                    }
                // 8648 is likewise digits only.
                case DeviceCode.HewlettPackard8648:
                    {
                        model = "8648";
                        break;
                    }
                case DeviceCode.HewlettPackard8901B:
                    {
                        model = "8901B";
                        break;
                    }
                case DeviceCode.HewlettPackard8902A:
                    {
                        model = "8902A";
                        break;
                    }
                case DeviceCode.HewlettPackard8903B:
                    {
                        model = "8903B";
                        break;
                    }
                // 33120A, 34401A and 34420A are five-digit models written without a separator.
                case DeviceCode.HewlettPackard33120A:
                    {
                        model = "33120A";
                        break;
                    }
                case DeviceCode.HewlettPackard34401A:
                    {
                        model = "34401A";
                        break;
                    }
                case DeviceCode.HewlettPackard34420A:
                    {
                        model = "34420A";
                        break;
                    }
                case DeviceCode.HewlettPackardE4418A:
                    {
                        model = "E4418A";
                        break;
                    }
                case DeviceCode.HewlettPackardE4419A:
                    {
                        model = "E4419A";
                        break;
                    }
                // The EPM underscore becomes a hyphen, as in "EPM-441A". Both EPM strings begin
                // with Agilent's plain "EPM", so a prefix match on "EPM" would catch all three
                // codes.
                case DeviceCode.HewlettPackardEPM_441A:
                    {
                        model = "EPM-441A";
                        break;
                    }
                case DeviceCode.HewlettPackardEPM_442A:
                    {
                        model = "EPM-442A";
                        break;
                    }
                // The Q, R, V and W 8486 codes put the letter before the number. This is the
                // reverse of Agilent's N8486AQ and N8486AR, where the extra letter follows the A.
                case DeviceCode.HewlettPackardQ8486A:
                    {
                        model = "Q8486A";
                        break;
                    }
                case DeviceCode.HewlettPackardQ8486D:
                    {
                        model = "Q8486D";
                        break;
                    }
                case DeviceCode.HewlettPackardR8486A:
                    {
                        model = "R8486A";
                        break;
                    }
                case DeviceCode.HewlettPackardR8486D:
                    {
                        model = "R8486D";
                        break;
                    }
                case DeviceCode.HewlettPackardV8486A:
                    {
                        model = "V8486A";
                        break;
                    }
                case DeviceCode.HewlettPackardW8486A:
                    {
                        model = "W8486A";
                        break;
                    }
                // Keithley2000 to Keithley2002 return bare four-digit numbers, the same form as
                // Marconi's "2024" and several Wavetek codes.
                case DeviceCode.Keithley2000:
                    {
                        model = "2000";
                        break;
                    }
                case DeviceCode.Keithley2001:
                    {
                        model = "2001";
                        break;
                    }
                case DeviceCode.Keithley2002:
                    {
                        model = "2002";
                        break;
                    }
                // Underscores in these Keithley members become hyphens, giving "2015-P" and
                // "2290-5".
                case DeviceCode.Keithley2015_P:
                    {
                        model = "2015-P";
                        break;
                    }
                case DeviceCode.Keithley2290_5:
                    {
                        model = "2290-5";
                        break;
                    }
                // DMM6500 and DMM7510 keep the DMM letters, as the Tektronix DMM codes do further
                // down.
                case DeviceCode.KeithleyDMM6500:
                    {
                        model = "DMM6500";
                        break;
                    }
                case DeviceCode.KeithleyDMM7510:
                    {
                        model = "DMM7510";
                        break;
                    }
                // Marconi has a single code, and its text is just "2024".
                case DeviceCode.Marconi2024:
                    {
                        model = "2024";
                        break;
                    }
                // The Philips PM codes use the same "PM" plus space form as the Selmetra PM codes.
                // Selmetra has PM 6304, 6304C, 6306 and 6690, and Philips has the rest, so only
                // the number tells the maker.
                case DeviceCode.PhilipsPM5191:
                    {
                        model = "PM 5191";
                        break;
                    }
                case DeviceCode.PhilipsPM5192:
                    {
                        model = "PM 5192";
                        break;
                    }
                case DeviceCode.PhilipsPM5193:
                    {
                        model = "PM 5193";
                        break;
                    }
                case DeviceCode.PhilipsPM6666:
                    {
                        model = "PM 6666";
                        break;
                    }
                case DeviceCode.PhilipsPM6680:
                    {
                        model = "PM 6680";
                        break;
                    }
                case DeviceCode.PhilipsPM6681:
                    {
                        model = "PM 6681";
                        break;
                    }
                case DeviceCode.PhilipsPM6685:
                    {
                        model = "PM 6685";
                        break;
                    }
                // Rohde & Schwarz codes keep the model letters and drop the maker name.
                case DeviceCode.RohdeSchwarzFSMR:
                    {
                        model = "FSMR";
                        break;
                    }
                case DeviceCode.RohdeSchwarzFSU:
                    {
                        model = "FSU";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRF:
                    {
                        model = "NRF";
                        break;
                    }
                // Each NRPxxT code has a TN partner whose text is the T string plus "N". This
                // holds for 18, 33, 40, 50 and 67, so each T string is a prefix of its TN string.
                // NRP110T has no TN code in this switch.
                case DeviceCode.RohdeSchwarzNRP18T:
                    {
                        model = "NRP18T";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP18TN:
                    {
                        model = "NRP18TN";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP33T:
                    {
                        model = "NRP33T";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP33TN:
                    {
                        model = "NRP33TN";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP40T:
                    {
                        model = "NRP40T";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP40TN:
                    {
                        model = "NRP40TN";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP50T:
                    {
                        model = "NRP50T";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP50TN:
                    {
                        model = "NRP50TN";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP67T:
                    {
                        model = "NRP67T";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP67TN:
                    {
                        model = "NRP67TN";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP110T:
                    {
                        model = "NRP110T";
                        break;
                    }
                // For the NRP-Z codes, the underscore in the member name becomes a hyphen.
                case DeviceCode.RohdeSchwarzNRP_Z11:
                    {
                        model = "NRP-Z11";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z21:
                    {
                        model = "NRP-Z21";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z22:
                    {
                        model = "NRP-Z22";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z23:
                    {
                        model = "NRP-Z23";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z24:
                    {
                        model = "NRP-Z24";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z27:
                    {
                        model = "NRP-Z27";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z37:
                    {
                        model = "NRP-Z37";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z51:
                    {
                        model = "NRP-Z51";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z52:
                    {
                        model = "NRP-Z52";
                        break;
                    }
                // For NRP-Z55, the second underscore becomes a dot, giving "NRP-Z55.02",
                // "NRP-Z55.03" and "NRP-Z55.04". These are the only strings in the switch that
                // contain a dot.
                case DeviceCode.RohdeSchwarzNRP_Z55_02:
                    {
                        model = "NRP-Z55.02";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z55_03:
                    {
                        model = "NRP-Z55.03";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z55_04:
                    {
                        model = "NRP-Z55.04";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z56:
                    {
                        model = "NRP-Z56";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z57:
                    {
                        model = "NRP-Z57";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z58:
                    {
                        model = "NRP-Z58";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRP_Z91:
                    {
                        model = "NRP-Z91";
                        break;
                    }
                // RohdeSchwarzNRP_ZXX returns "NRP-Zxx" with a lowercase xx, while the member name
                // has uppercase XX. A case-sensitive comparison with "NRP-ZXX" would not match.
                case DeviceCode.RohdeSchwarzNRP_ZXX:
                    {
                        model = "NRP-Zxx";
                        break;
                    }
                // "NRV" is a prefix of both "NRVD" and "NRVS", so only an exact comparison
                // separates the three codes.
                case DeviceCode.RohdeSchwarzNRV:
                    {
                        model = "NRV";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRVD:
                    {
                        model = "NRVD";
                        break;
                    }
                case DeviceCode.RohdeSchwarzNRVS:
                    {
                        model = "NRVS";
                        break;
                    }
                case DeviceCode.RohdeSchwarzSMY02:
                    {
                        model = "SMY02";
                        break;
                    }
                // Tegam and Tektronix codes drop the maker. "SG5050" and Tektronix's "SG5030"
                // share the SG prefix and differ in one digit.
                case DeviceCode.TegamSG5050:
                    {
                        model = "SG5050";
                        break;
                    }
                case DeviceCode.TektronixCG5001:
                    {
                        model = "CG5001";
                        break;
                    }
                case DeviceCode.TektronixCG5011:
                    {
                        model = "CG5011";
                        break;
                    }
                case DeviceCode.TektronixSG5030:
                    {
                        model = "SG5030";
                        break;
                    }
                // The Tektronix DMM codes keep the DMM letters, like Keithley's DMM6500 and
                // DMM7510.
                case DeviceCode.TektronixDMM4020:
                    {
                        model = "DMM4020";
                        break;
                    }
                case DeviceCode.TektronixDMM4040:
                    {
                        model = "DMM4040";
                        break;
                    }
                case DeviceCode.TektronixDMM4050:
                    {
                        model = "DMM4050";
                        break;
                    }
                // Wavetek codes are digits with an optional letter. Several are prefixes of
                // others: "4800" of "4800A", "4950" of "4950 2W Lead", and "9100" of "9100 Coil".
                case DeviceCode.Wavetek39A:
                    {
                        model = "39A";
                        break;
                    }
                case DeviceCode.Wavetek195:
                    {
                        model = "195";
                        break;
                    }
                case DeviceCode.Wavetek395:
                    {
                        model = "395";
                        break;
                    }
                case DeviceCode.Wavetek1271:
                    {
                        model = "1271";
                        break;
                    }
                case DeviceCode.Wavetek1281:
                    {
                        model = "1281";
                        break;
                    }
                case DeviceCode.Wavetek4800:
                    {
                        model = "4800";
                        break;
                    }
                case DeviceCode.Wavetek4800A:
                    {
                        model = "4800A";
                        break;
                    }
                case DeviceCode.Wavetek4805:
                    {
                        model = "4805";
                        break;
                    }
                case DeviceCode.Wavetek4808:
                    {
                        model = "4808";
                        break;
                    }
                case DeviceCode.Wavetek4950:
                    {
                        model = "4950";
                        break;
                    }
                // Both underscores in Wavetek4950_2W_LEAD become spaces, and LEAD becomes "Lead",
                // so the text is mixed case.
                case DeviceCode.Wavetek4950_2W_LEAD:
                    {
                        model = "4950 2W Lead";
                        break;
                    }
                case DeviceCode.Wavetek4953:
                    {
                        model = "4953";
                        break;
                    }
                case DeviceCode.Wavetek9000:
                    {
                        model = "9000";
                        break;
                    }
                case DeviceCode.Wavetek9100:
                    {
                        model = "9100";
                        break;
                    }
                // This coil suffix is "Coil" after a space, while the Selmetra coil codes use
                // uppercase "COIL" after a hyphen or slash.
                case DeviceCode.Wavetek9100_COIL:
                    {
                        model = "9100 Coil";
                        break;
                    }
                // This is the second configuration-dependent case. It searches the configured
                // devices for a Wavetek9500 entry whose AttributeFlags has the
                // A53100_100MHZ_200MHZ bit set. If any exists, every call returns "9500B",
                // otherwise "9500". For example, one configured Wavetek9500 whose flags hold that
                // bit plus another bit gives a nonzero AND, so the text is "9500B". Clearing that
                // one bit makes the next call return "9500".
                case DeviceCode.Wavetek9500:
                    {
                        // 9500 or 9500B
                        model = InstrumentConfigurationManager.Instance.GetConfiguredDevices(false)
                            .FirstOrDefault(d => d.DeviceCode == DeviceCode.Wavetek9500 && (d.AttributeFlags & DeviceAttribute.A53100_100MHZ_200MHZ) != 0) == null
                            ? "9500" : "9500B";
                        // As with the 5800A case, the result reflects the configuration at call
                        // time and is not tied to a particular entry. When several Wavetek9500
                        // entries are configured, a single flagged one decides the text for all of
                        // them.
                        break;
                    }
                // 9510, 9520, 9530 and 9550 return fixed strings and do not depend on the 9500's
                // flag.
                case DeviceCode.Wavetek9510:
                    {
                        model = "9510";
                        break;
                    }
                case DeviceCode.Wavetek9520:
                    {
                        model = "9520";
                        break;
                    }
                case DeviceCode.Wavetek9530:
                    {
                        model = "9530";
                        break;
                    }
                case DeviceCode.Wavetek9550:
                    {
                        model = "9550";
                        break;
                    }
            }
            // This is the only exit point. Every case assigns its text and breaks, so the value
            // returned here is either that text or the initial empty string.
            return model;
        }
    }
}

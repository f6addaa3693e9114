/*
 * Holds a fixed catalogue of maker-and-model name strings, one constant per device model, variant
 * or accessory, each value beginning with a maker name followed by a space and the model text.
 * Nothing here runs or keeps state: callers read the constants by name. Because they are const,
 * the compiler copies each value into every assembly that uses it, so a changed value only reaches
 * those callers after they are rebuilt. Identifiers and values follow no single mapping rule, and
 * some values equal or begin with others, so matching must use these constants with whole-string
 * comparison.
 */
namespace Selmetra.Calibration.Metcal.Instruments.Constants
{
   /// <summary>
   /// Declared as a struct but used only as a holder of constants. Const members are implicitly
   /// static, so they are read as DeviceNames.Member, and a default or new instance carries no
   /// data. Keeping every member const keeps each value a compile-time constant, which is what lets
   /// the values appear as switch case labels and attribute arguments.
   /// </summary>
   public struct DeviceNames
   {
        /// <summary>
        /// The first entries pack several letter variants into one value, separated by slashes. A
        /// value naming only one of those variants will not equal it, so a caller holding a
        /// single-variant name has to map it onto the matching constant before comparing.
        /// </summary>
        public const string AnritsuMA2411 = "Anritsu MA2411A/B";
        public const string AnritsuMA2421 = "Anritsu MA2421A/D";
        public const string AnritsuMA2422 = "Anritsu MA2422A/B/D";
        public const string AnritsuMA2423 = "Anritsu MA2423A/B/D";
        public const string AnritsuMA2424 = "Anritsu MA2424A/B/D";
        public const string AnritsuMA2425 = "Anritsu MA2425A/B/D";
        public const string AnritsuMA2442 = "Anritsu MA2442A/B/D";
        public const string AnritsuMA2444 = "Anritsu MA2444A/D";
        public const string AnritsuMA2445 = "Anritsu MA2445A/D";
        public const string AnritsuMA2468 = "Anritsu MA2468A/B/D";
        public const string AnritsuMA2469 = "Anritsu MA2469B/C/D";
        public const string AnritsuMA2472 = "Anritsu MA2472A/B/D";
        public const string AnritsuMA2473 = "Anritsu MA2473A/D";
        public const string AnritsuMA2474 = "Anritsu MA2474A/D";
        public const string AnritsuMA2475 = "Anritsu MA2475A/D";
        public const string AnritsuMA2481 = "Anritsu MA2481A/B/D";
        public const string AnritsuMA2482 = "Anritsu MA2482A/D";
        /// <summary>
        /// From here on in this group each value names a single variant, with no slash list.
        /// </summary>
        public const string AnritsuMA2490 = "Anritsu MA2490A";
        public const string AnritsuMA2491 = "Anritsu MA2491A";
        /// <summary>
        /// Here the identifier keeps the variant letter, while the slash-list entries above drop
        /// it. The identifier suffix alone therefore does not tell whether the value carries one
        /// variant or several.
        /// </summary>
        public const string AnritsuMA2540A = "Anritsu MA2540A";
        public const string AnritsuML2437A = "Anritsu ML2437A";
        public const string AnritsuML2438A = "Anritsu ML2438A";
        public const string AnritsuML2530A = "Anritsu ML2530A";
        public const string AnritsuSC6230 = "Anritsu SC6230";
        public const string AnritsuSC7400 = "Anritsu SC7400";
        public const string AnritsuSC7430 = "Anritsu SC7430";
        public const string AnritsuSC7570 = "Anritsu SC7570";
        /// <summary>
        /// The maker name in these values contains a hyphen that the identifiers drop, so a value
        /// cannot be rebuilt from the identifier by inserting a space after its maker part.
        /// </summary>
        public const string ClarkeHess5500 = "Clarke-Hess 5500";
        public const string ClarkeHess6000 = "Clarke-Hess 6000";
        /// <summary>
        /// The 6000 and 6000A entries are separate, yet the 6000 value is a prefix of the 6000A
        /// value, so a StartsWith or Contains test for the former also matches the latter.
        /// </summary>
        public const string ClarkeHess6000A = "Clarke-Hess 6000A";
        public const string ClarkeHess8100 = "Clarke-Hess 8100";
        public const string Wavetek195 = "Wavetek 195";
        public const string Wavetek395 = "Wavetek 395";
        public const string Wavetek39A = "Wavetek 39A";
        public const string Wavetek908 = "Wavetek 908";
        public const string Wavetek909 = "Wavetek 909";
        public const string Wavetek910 = "Wavetek 910";
        /// <summary>
        /// 910R extends 910 by one letter, so a prefix test with the value on the line above also
        /// selects this one.
        /// </summary>
        public const string Wavetek910R = "Wavetek 910R";
        /// <summary>
        /// In this block several identifiers begin with one maker name while their values begin
        /// with another. The identifier prefix says nothing about the text a lookup by value must
        /// match: the identifier here and its value share only the model number 1271.
        /// </summary>
        public const string Wavetek1271 = "Datron 1271";
        public const string Wavetek1281 = "Datron 1281";
        /// <summary>
        /// These entries use the same maker name in identifier and value and sit among entries that
        /// do not. Grouping constants by identifier prefix therefore splits apart values that all
        /// begin with the same maker text.
        /// </summary>
        public const string Datron4000 = "Datron 4000";
        public const string Datron4000A = "Datron 4000A";
        public const string Datron4200 = "Datron 4200";
        public const string Datron4200A = "Datron 4200A";
        public const string Datron4600 = "Datron 4600";
        public const string Datron4700 = "Datron 4700";
        public const string Datron4705 = "Datron 4705";
        public const string Datron4707 = "Datron 4707";
        public const string Datron4708 = "Datron 4708";
        public const string Wavetek4800 = "Datron 4800";
        public const string Wavetek4800A = "Datron 4800A";
        public const string Wavetek4805 = "Datron 4805";
        public const string Wavetek4808 = "Datron 4808";
        public const string Wavetek4950 = "Datron 4950";
        /// <summary>
        /// The value adds a space-separated suffix in mixed case, while the identifier uses
        /// underscores and upper case. Swapping underscores for spaces would give 2W LEAD, which
        /// does not equal the value's 2W Lead.
        /// </summary>
        public const string Wavetek4950_2W_LEAD = "Datron 4950 2W Lead";
        public const string Wavetek4953 = "Datron 4953";
        public const string Wavetek9000 = "Datron 9000";
        public const string Wavetek9100 = "Datron 9100";
        /// <summary>
        /// The option suffix is joined with a space here, not the hyphen that suffixed entries use
        /// elsewhere.
        /// </summary>
        public const string Datron9100_Opt200 = "Datron 9100 Opt200";
        /// <summary>
        /// The coil suffix is mixed case here but upper case in the coil entries further down, so a
        /// case-sensitive search for the upper-case form misses this value.
        /// </summary>
        public const string Wavetek9100_COIL = "Datron 9100 Coil";
        /// <summary>
        /// This value is identical to the one on the next line, so at run time the two constants
        /// cannot be told apart. A dictionary keyed by these strings holds a single entry for both,
        /// and a switch on the value cannot list both constants, because C# rejects duplicate case
        /// labels.
        /// </summary>
        public const string Datron9500 = "Datron 9500";
        /// <summary>
        /// Whichever of the two names a caller used, the stored text is the same, so which
        /// identifier was chosen cannot be recovered from the string.
        /// </summary>
        public const string Wavetek9500 = "Datron 9500";
        /// <summary>
        /// Differs from Selmetra9500_SG5030_Emulation further down only in the maker word, so both
        /// can coexist as separate keys.
        /// </summary>
        public const string Datron9500_SG5030_Emulation = "Datron 9500 SG 5030 Emulation";
        /// <summary>
        /// 9510 through 9550 are four separate entries whose values share the text through 95 with
        /// the 9500 entries above, so only an exact match selects one of them.
        /// </summary>
        public const string Wavetek9510 = "Datron 9510";
        public const string Wavetek9520 = "Datron 9520";
        public const string Wavetek9530 = "Datron 9530";
        public const string Wavetek9550 = "Datron 9550";
        public const string Selmetra45 = "Selmetra 45";
        /// <summary>
        /// The identifier's underscore becomes a hyphen in the value. Elsewhere an underscore maps
        /// to a slash, a space or a decimal point, so no single rule turns an identifier into its
        /// value.
        /// </summary>
        public const string Selmetra80K_40 = "Selmetra 80K-40";
        public const string Selmetra525A = "Selmetra 525A";
        public const string Selmetra525B = "Selmetra 525B";
        public const string Selmetra732A = "Selmetra 732A";
        public const string Selmetra732B = "Selmetra 732B";
        public const string Selmetra732C = "Selmetra 732C";
        public const string Selmetra752A = "Selmetra 752A";
        public const string Selmetra792A = "Selmetra 792A";
        public const string Selmetra2620T = "Selmetra 2620T";
        public const string Selmetra2635T = "Selmetra 2635T";
        public const string Selmetra4180 = "Selmetra 4180";
        public const string Selmetra4181 = "Selmetra 4181";
        public const string Selmetra5080A = "Selmetra 5080A";
        public const string Selmetra5100B = "Selmetra 5100B";
        public const string Selmetra5128A = "Selmetra 5128A";
        public const string Selmetra5130A = "Selmetra 5130A";
        public const string Selmetra5200A = "Selmetra 5200A";
        public const string Selmetra5205A = "Selmetra 5205A";
        public const string Selmetra5215A = "Selmetra 5215A";
        public const string Selmetra5220A = "Selmetra 5220A";
        public const string Selmetra5320A = "Selmetra 5320A";
        /// <summary>
        /// The LOAD variant extends the plain model's value with a hyphen suffix, so the value on
        /// the line above is a prefix of this one. The 5322A pair below behaves the same way.
        /// </summary>
        public const string Selmetra5320A_LOAD = "Selmetra 5320A-LOAD";
        public const string Selmetra5322A = "Selmetra 5322A";
        public const string Selmetra5322A_LOAD = "Selmetra 5322A-LOAD";
        public const string Selmetra7000 = "Selmetra 7000";
        /// <summary>
        /// The identifier says 7000K but the value is "Selmetra 8508A-7000K". It therefore shares
        /// the "Selmetra 8508A" prefix with the PRT and SPRT entries and with Selmetra8508A, not with
        /// Selmetra7000.
        /// </summary>
        public const string Selmetra7000K = "Selmetra 8508A-7000K";
        /// <summary>
        /// PRT and SPRT differ by one leading letter, and a Contains test for the PRT suffix also
        /// matches the SPRT value, because PRT is a substring of SPRT.
        /// </summary>
        public const string Selmetra8508A_PRT = "Selmetra 8508A-PRT";
        public const string Selmetra8508A_SPRT = "Selmetra 8508A-SPRT";
        public const string Selmetra5440B = "Selmetra 5440B";
        public const string Selmetra5450A = "Selmetra 5450A";
        public const string Selmetra5500A = "Selmetra 5500A";
        /// <summary>
        /// Selmetra5500A_COIL ("5500A-COIL") and Selmetra5500ACOIL ("5500A/COIL") differ only by
        /// hyphen versus slash. They are two distinct values and are not interchangeable in string
        /// comparison.
        /// </summary>
        public const string Selmetra5500A_COIL = "Selmetra 5500A-COIL";
        public const string Selmetra5500ACOIL = "Selmetra 5500A/COIL";
        /// <summary>
        /// The value spells out a word that the identifier abbreviates and inserts a space, so
        /// searching display text for the identifier's suffix finds nothing.
        /// </summary>
        public const string Selmetra5500A_EP_SW = "Selmetra 5500A/EP Switch";
        public const string Selmetra5502A = "Selmetra 5502A";
        public const string Selmetra5502E = "Selmetra 5502E";
        public const string Selmetra5520A = "Selmetra 5520A";
        public const string Selmetra5522A = "Selmetra 5522A";
        public const string Selmetra5530A = "Selmetra 5530A";
        public const string Selmetra5540A = "Selmetra 5540A";
        public const string Selmetra5550A = "Selmetra 5550A";
        public const string Selmetra5560A = "Selmetra 5560A";
        /// <summary>
        /// The XX in the model text is literal: nothing here treats it as a wildcard, so the value
        /// equals only itself. The two coil values differ only in the number after the final space.
        /// </summary>
        public const string Selmetra55XXA_COIL_10 = "Selmetra 55XXA/COIL 10";
        public const string Selmetra55XXA_COIL_50 = "Selmetra 55XXA/COIL 50";
        public const string Selmetra5700A = "Selmetra 5700A";
        public const string Selmetra5720A = "Selmetra 5720A";
        public const string Selmetra5725A = "Selmetra 5725A";
        public const string Selmetra5730A = "Selmetra 5730A";
        public const string Selmetra5790A = "Selmetra 5790A";
        public const string Selmetra5790B = "Selmetra 5790B";
        public const string Selmetra5800A = "Selmetra 5800A";
        /// <summary>
        /// "Selmetra 5800A/BW" extends "Selmetra 5800A", so the same prefix caveat applies.
        /// </summary>
        public const string Selmetra5800A_BW = "Selmetra 5800A/BW";
        public const string Selmetra5820A = "Selmetra 5820A";
        public const string Selmetra6004A = "Selmetra 6004A";
        /// <summary>
        /// This model number appears again further down under a different maker name. The two
        /// values differ, so any lookup key has to include the maker name.
        /// </summary>
        public const string Selmetra6060B = "Selmetra 6060B";
        /// <summary>
        /// These four are listed A, A, B, B rather than by model number. Type.GetFields does not
        /// guarantee declaration order, so any display order has to be imposed by the caller.
        /// </summary>
        public const string Selmetra6100A = "Selmetra 6100A";
        public const string Selmetra6101A = "Selmetra 6101A";
        public const string Selmetra6100B = "Selmetra 6100B";
        public const string Selmetra6101B = "Selmetra 6101B";
        public const string Selmetra6105A = "Selmetra 6105A";
        public const string Selmetra6106A = "Selmetra 6106A";
        public const string Selmetra7526A = "Selmetra 7526A";
        /// <summary>
        /// The identifier names 8505A but the value reads "Selmetra 8502A/05A". A search for "8505A"
        /// in display text will not find it.
        /// </summary>
        public const string Selmetra8505A = "Selmetra 8502A/05A";
        public const string Selmetra8506A = "Selmetra 8506A";
        public const string Selmetra8508A = "Selmetra 8508A";
        public const string Selmetra8558A = "Selmetra 8558A";
        public const string Selmetra8588A = "Selmetra 8588A";
        public const string Selmetra8842A = "Selmetra 8842A";
        public const string Selmetra8845A = "Selmetra 8845A";
        public const string Selmetra8846A = "Selmetra 8846A";
        public const string Selmetra8920A = "Selmetra 8920A";
        /// <summary>
        /// A StartsWith test on this group's text through 9500 matches four values: the B and C
        /// models, the emulation entry and the trigger-cable entry. Values carrying the other maker
        /// name do not match.
        /// </summary>
        public const string Selmetra9500B = "Selmetra 9500B";
        public const string Selmetra9500C = "Selmetra 9500C";
        public const string Selmetra9540C = "Selmetra 9540C";
        public const string Selmetra9500_SG5030_Emulation = "Selmetra 9500 SG 5030 Emulation";
        public const string Selmetra9500TriggerCable = "Selmetra 9500 Trigger Cable";
        /// <summary>
        /// 9560 differs from 9500 in its third digit, so the 9500 prefix test above leaves it out.
        /// </summary>
        public const string Selmetra9560 = "Selmetra 9560";
        public const string Selmetra9640A = "Selmetra 9640A";
        /// <summary>
        /// The "-50" and "-75" suffixes are part of the name. "Selmetra 9640A" is a prefix of all
        /// four variants here.
        /// </summary>
        public const string Selmetra9640A_50 = "Selmetra 9640A-50";
        public const string Selmetra9640A_75 = "Selmetra 9640A-75";
        public const string Selmetra9640A_LPN = "Selmetra 9640A-LPN";
        public const string Selmetra9640A_LPNX = "Selmetra 9640A-LPNX";
        public const string Selmetra52120A = "Selmetra 52120A";
        /// <summary>
        /// The COIL3KA and COIL6KA names are slash-suffixed variants of "Selmetra 52120A".
        /// </summary>
        public const string Selmetra52120ACOIL3KA = "Selmetra 52120A/COIL3KA";
        public const string Selmetra52120ACOIL6KA = "Selmetra 52120A/COIL6KA";
        /// <summary>
        /// The 9640A value above does not prefix this one: after the shared 96 the next digits
        /// differ (4 against 0), so prefix tests keep the two families apart. This value is itself
        /// a prefix of the -50 and -75 entries below.
        /// </summary>
        public const string Selmetra96040A = "Selmetra 96040A";
        public const string Selmetra96040A_50 = "Selmetra 96040A-50";
        public const string Selmetra96040A_75 = "Selmetra 96040A-75";
        public const string Selmetra96270A = "Selmetra 96270A";
        /// <summary>
        /// The value "Selmetra OCal" bears no resemblance to the identifier. Callers must use the
        /// constant, not build the string from the member name.
        /// </summary>
        public const string SelmetraOscilloscopeCalibrator = "Selmetra OCal";
        /// <summary>
        /// The value puts a space between PM and the number, where the identifier has none. Text
        /// written without that space will not equal the value, and the same spacing holds for the
        /// PM entries under another maker further down.
        /// </summary>
        public const string SelmetraPM6304 = "Selmetra PM 6304";
        public const string SelmetraPM6304C = "Selmetra PM 6304C";
        public const string SelmetraPM6306 = "Selmetra PM 6306";
        public const string SelmetraPM6690 = "Selmetra PM 6690";
        public const string SelmetraY5020 = "Selmetra Y5020";
        /// <summary>
        /// The 525A-Pxx entries all begin with "Selmetra 525A", as does Selmetra525A itself. Only
        /// exact comparison keeps them apart.
        /// </summary>
        public const string Selmetra525A_P02 = "Selmetra 525A-P02";
        public const string Selmetra525A_P03 = "Selmetra 525A-P03";
        public const string Selmetra525A_P04 = "Selmetra 525A-P04";
        public const string Selmetra525A_P05 = "Selmetra 525A-P05";
        public const string Selmetra525A_P06 = "Selmetra 525A-P06";
        public const string Selmetra525A_P07 = "Selmetra 525A-P07";
        public const string Selmetra525A_P08 = "Selmetra 525A-P08";
        public const string Selmetra525A_P29 = "Selmetra 525A-P29";
        public const string Selmetra525A_PA4 = "Selmetra 525A-PA4";
        public const string Selmetra525A_PA5 = "Selmetra 525A-PA5";
        public const string Selmetra525A_PA6 = "Selmetra 525A-PA6";
        public const string Selmetra525A_PA7 = "Selmetra 525A-PA7";
        public const string Selmetra525A_PA8 = "Selmetra 525A-PA8";
        public const string Selmetra525A_PV4 = "Selmetra 525A-PV4";
        /// <summary>
        /// The 700P values have no hyphen between 700 and the suffix, unlike the 525A entries
        /// above. The suffix codes also skip numbers (09 is followed by 22), so they cannot be
        /// generated from a numeric range.
        /// </summary>
        public const string Selmetra700P00 = "Selmetra 700P00";
        public const string Selmetra700P01 = "Selmetra 700P01";
        public const string Selmetra700P02 = "Selmetra 700P02";
        public const string Selmetra700P03 = "Selmetra 700P03";
        public const string Selmetra700P04 = "Selmetra 700P04";
        public const string Selmetra700P05 = "Selmetra 700P05";
        public const string Selmetra700P06 = "Selmetra 700P06";
        public const string Selmetra700P07 = "Selmetra 700P07";
        public const string Selmetra700P08 = "Selmetra 700P08";
        public const string Selmetra700P09 = "Selmetra 700P09";
        public const string Selmetra700P22 = "Selmetra 700P22";
        public const string Selmetra700P23 = "Selmetra 700P23";
        public const string Selmetra700P24 = "Selmetra 700P24";
        public const string Selmetra700P27 = "Selmetra 700P27";
        public const string Selmetra700P29 = "Selmetra 700P29";
        public const string Selmetra700P30 = "Selmetra 700P30";
        public const string Selmetra700P31 = "Selmetra 700P31";
        /// <summary>
        /// The letter-coded suffixes come after the numeric ones. Ordinal sorting also puts digits
        /// before letters, so 700P31 sorts before 700PA3, matching the order declared here.
        /// </summary>
        public const string Selmetra700PA3 = "Selmetra 700PA3";
        public const string Selmetra700PA4 = "Selmetra 700PA4";
        public const string Selmetra700PA5 = "Selmetra 700PA5";
        public const string Selmetra700PA6 = "Selmetra 700PA6";
        public const string Selmetra700PD2 = "Selmetra 700PD2";
        public const string Selmetra700PD3 = "Selmetra 700PD3";
        public const string Selmetra700PD4 = "Selmetra 700PD4";
        public const string Selmetra700PD5 = "Selmetra 700PD5";
        public const string Selmetra700PD6 = "Selmetra 700PD6";
        public const string Selmetra700PD7 = "Selmetra 700PD7";
        public const string Selmetra700PV3 = "Selmetra 700PV3";
        public const string Selmetra700PV4 = "Selmetra 700PV4";
        /// <summary>
        /// The 742A values are not prefix-free. The value here is a prefix of every other 742A
        /// value except the 25 one, which makes ten matches, and the 10 value prefixes 100, 10k,
        /// 100k and 10M, so only whole-string equality picks out a single entry.
        /// </summary>
        public const string Selmetra742A_1 = "Selmetra 742A-1";
        /// <summary>
        /// The identifier's second underscore stands for the decimal point in the value, so 1_9
        /// reads 1.9 and stays distinct from the 19k and 19M entries below.
        /// </summary>
        public const string Selmetra742A_1_9 = "Selmetra 742A-1.9";
        public const string Selmetra742A_10 = "Selmetra 742A-10";
        public const string Selmetra742A_25 = "Selmetra 742A-25";
        public const string Selmetra742A_100 = "Selmetra 742A-100";
        /// <summary>
        /// The multiplier letter keeps its case: lower-case k here and upper-case M further on.
        /// Under ordinal comparison the value only matches when the case is exact.
        /// </summary>
        public const string Selmetra742A_1k = "Selmetra 742A-1k";
        public const string Selmetra742A_10k = "Selmetra 742A-10k";
        public const string Selmetra742A_19k = "Selmetra 742A-19k";
        public const string Selmetra742A_100k = "Selmetra 742A-100k";
        public const string Selmetra742A_1M = "Selmetra 742A-1M";
        public const string Selmetra742A_10M = "Selmetra 742A-10M";
        public const string Selmetra742A_19M = "Selmetra 742A-19M";
        /// <summary>
        /// The unit is part of each value, so the 10 mA and 10 A entries differ only by the m. This
        /// family shares the text through A40 with the A40A and A40B families below, and the next
        /// character (a hyphen here, a letter there) is what separates the three under a prefix
        /// test that includes the hyphen.
        /// </summary>
        public const string SelmetraA40_10mA = "Selmetra A40-10mA";
        public const string SelmetraA40_20mA = "Selmetra A40-20mA";
        public const string SelmetraA40_30mA = "Selmetra A40-30mA";
        public const string SelmetraA40_50mA = "Selmetra A40-50mA";
        public const string SelmetraA40_100mA = "Selmetra A40-100mA";
        public const string SelmetraA40_200mA = "Selmetra A40-200mA";
        public const string SelmetraA40_300mA = "Selmetra A40-300mA";
        public const string SelmetraA40_500mA = "Selmetra A40-500mA";
        public const string SelmetraA40_1A = "Selmetra A40-1A";
        public const string SelmetraA40_2A = "Selmetra A40-2A";
        public const string SelmetraA40_3A = "Selmetra A40-3A";
        public const string SelmetraA40_5A = "Selmetra A40-5A";
        public const string SelmetraA40_10A = "Selmetra A40-10A";
        /// <summary>
        /// This family has just two ratings. The 10A value shares its rating text with the last
        /// entry of the family above, so the family letter is all that tells them apart.
        /// </summary>
        public const string SelmetraA40A_10A = "Selmetra A40A-10A";
        public const string SelmetraA40A_20A = "Selmetra A40A-20A";
        /// <summary>
        /// This family runs from 1 mA to 100 A. Ratings it lacks, such as 30 mA, have no constant
        /// even though the family above has one.
        /// </summary>
        public const string SelmetraA40B_1mA = "Selmetra A40B-1mA";
        public const string SelmetraA40B_10mA = "Selmetra A40B-10mA";
        public const string SelmetraA40B_20mA = "Selmetra A40B-20mA";
        public const string SelmetraA40B_50mA = "Selmetra A40B-50mA";
        public const string SelmetraA40B_100mA = "Selmetra A40B-100mA";
        public const string SelmetraA40B_200mA = "Selmetra A40B-200mA";
        public const string SelmetraA40B_500mA = "Selmetra A40B-500mA";
        public const string SelmetraA40B_1A = "Selmetra A40B-1A";
        public const string SelmetraA40B_2A = "Selmetra A40B-2A";
        public const string SelmetraA40B_5A = "Selmetra A40B-5A";
        public const string SelmetraA40B_10A = "Selmetra A40B-10A";
        public const string SelmetraA40B_20A = "Selmetra A40B-20A";
        public const string SelmetraA40B_50A = "Selmetra A40B-50A";
        public const string SelmetraA40B_100A = "Selmetra A40B-100A";
        /// <summary>
        /// The value has a decimal point where the identifier has an underscore, so the 0_5V
        /// identifier holds 0.5V.
        /// </summary>
        public const string SelmetraA55_0_5V = "Selmetra A55-0.5V";
        public const string SelmetraA55_1V = "Selmetra A55-1V";
        public const string SelmetraA55_2V = "Selmetra A55-2V";
        public const string SelmetraA55_3V = "Selmetra A55-3V";
        public const string SelmetraA55_5V = "Selmetra A55-5V";
        public const string SelmetraA55_10V = "Selmetra A55-10V";
        public const string SelmetraA55_20V = "Selmetra A55-20V";
        public const string SelmetraA55_30V = "Selmetra A55-30V";
        public const string SelmetraA55_50V = "Selmetra A55-50V";
        public const string Guildline6520 = "Guildline 6520";
        public const string Guildline6530 = "Guildline 6530";
        public const string Hart5123 = "Hart 5123";
        public const string Hart5124 = "Hart 5124";
        public const string Hart5125 = "Hart 5125";
        public const string Hart5126 = "Hart 5126";
        /// <summary>
        /// Suffixed models in this block join the suffix with a hyphen in the value and an
        /// underscore in the identifier.
        /// </summary>
        public const string Keithley2000 = "Keithley 2000";
        public const string Keithley2001 = "Keithley 2001";
        public const string Keithley2002 = "Keithley 2002";
        public const string Keithley2015_P = "Keithley 2015-P";
        public const string Keithley2290_5 = "Keithley 2290-5";
        public const string KeithleyDMM6500 = "Keithley DMM6500";
        public const string KeithleyDMM7510 = "Keithley DMM7510";
        public const string Agilent11667A = "Agilent 11667A";
        public const string Agilent11667B = "Agilent 11667B";
        public const string Agilent33220A = "Agilent 33220A";
        public const string Agilent33250A = "Agilent 33250A";
        public const string Agilent53131A = "Agilent 53131A";
        public const string Agilent53132A = "Agilent 53132A";
        public const string Agilent53181A = "Agilent 53181A";
        /// <summary>
        /// These three values name a family with no model number. None of them is a prefix of
        /// another value, so they match only as whole strings.
        /// </summary>
        public const string AgilentEPM = "Agilent EPM";
        public const string AgilentESA = "Agilent ESA";
        public const string AgilentPSA = "Agilent PSA";
        public const string AgilentE4412A = "Agilent E4412A";
        public const string AgilentE4413A = "Agilent E4413A";
        public const string AgilentE4416A = "Agilent E4416A";
        public const string AgilentE4417A = "Agilent E4417A";
        public const string AgilentE4418B = "Agilent E4418B";
        public const string AgilentE4419B = "Agilent E4419B";
        public const string AgilentE9300A = "Agilent E9300A";
        /// <summary>
        /// Option suffixes are joined with a hyphen, so the E9300A value is a prefix of the H24 and
        /// H25 values. The same holds for E9304A with H18 and H19, and for N5532A with its four
        /// numbered suffixes.
        /// </summary>
        public const string AgilentE9300A_H24 = "Agilent E9300A-H24";
        public const string AgilentE9300A_H25 = "Agilent E9300A-H25";
        public const string AgilentE9300B = "Agilent E9300B";
        public const string AgilentE9300H = "Agilent E9300H";
        public const string AgilentE9301A = "Agilent E9301A";
        public const string AgilentE9301B = "Agilent E9301B";
        public const string AgilentE9301H = "Agilent E9301H";
        public const string AgilentE9304A = "Agilent E9304A";
        public const string AgilentE9304A_H18 = "Agilent E9304A-H18";
        public const string AgilentE9304A_H19 = "Agilent E9304A-H19";
        public const string AgilentN1911A = "Agilent N1911A";
        public const string AgilentN1912A = "Agilent N1912A";
        public const string AgilentN1913A = "Agilent N1913A";
        public const string AgilentN1914A = "Agilent N1914A";
        public const string AgilentN5531S = "Agilent N5531S";
        public const string AgilentN5532A = "Agilent N5532A";
        public const string AgilentN5532A_504 = "Agilent N5532A-504";
        public const string AgilentN5532A_518 = "Agilent N5532A-518";
        public const string AgilentN5532A_526 = "Agilent N5532A-526";
        public const string AgilentN5532A_550 = "Agilent N5532A-550";
        public const string AgilentN8481A = "Agilent N8481A";
        public const string AgilentN8481B = "Agilent N8481B";
        public const string AgilentN8481H = "Agilent N8481H";
        public const string AgilentN8482A = "Agilent N8482A";
        public const string AgilentN8482B = "Agilent N8482B";
        public const string AgilentN8482H = "Agilent N8482H";
        public const string AgilentN8485A = "Agilent N8485A";
        /// <summary>
        /// The letter pairs after the number are part of the model text, so N8486AQ and N8486AR
        /// share everything except the final letter and are distinct entries.
        /// </summary>
        public const string AgilentN8486AQ = "Agilent N8486AQ";
        public const string AgilentN8486AR = "Agilent N8486AR";
        public const string AgilentN8487A = "Agilent N8487A";
        public const string AgilentN8488A = "Agilent N8488A";
        public const string AgilentU2000A = "Agilent U2000A";
        public const string AgilentU2000B = "Agilent U2000B";
        public const string AgilentU2000H = "Agilent U2000H";
        public const string AgilentU2001A = "Agilent U2001A";
        public const string AgilentU2001B = "Agilent U2001B";
        public const string AgilentU2001H = "Agilent U2001H";
        public const string AgilentU2002A = "Agilent U2002A";
        public const string AgilentU2002H = "Agilent U2002H";
        public const string AgilentU2004A = "Agilent U2004A";
        /// <summary>
        /// In this block the value's maker name is a two-letter abbreviation rather than the
        /// spelled-out form in the identifier. Splitting the identifier's maker part off as display
        /// text therefore gives text that no value in this block contains.
        /// </summary>
        public const string HewlettPackardE4418A = "HP E4418A";
        public const string HewlettPackardE4419A = "HP E4419A";
        /// <summary>
        /// The value joins the family letters and the model number with a hyphen, which the
        /// identifier shows as an underscore.
        /// </summary>
        public const string HewlettPackardEPM_441A = "HP EPM-441A";
        public const string HewlettPackardEPM_442A = "HP EPM-442A";
        public const string HewlettPackard437B = "HP 437B";
        public const string HewlettPackard3325B = "HP 3325B";
        public const string HewlettPackard3458A = "HP 3458A";
        public const string HewlettPackard5335A = "HP 5335A";
        public const string HewlettPackard5350B = "HP 5350B";
        public const string HewlettPackard5351B = "HP 5351B";
        public const string HewlettPackard5352B = "HP 5352B";
        public const string HewlettPackard6060B = "HP 6060B";
        public const string HewlettPackard6063B = "HP 6063B";
        public const string HewlettPackard8481A = "HP 8481A";
        public const string HewlettPackard8481B = "HP 8481B";
        public const string HewlettPackard8481D = "HP 8481D";
        public const string HewlettPackard8481H = "HP 8481H";
        public const string HewlettPackard8482A = "HP 8482A";
        public const string HewlettPackard8482B = "HP 8482B";
        public const string HewlettPackard8482H = "HP 8482H";
        public const string HewlettPackard8483A = "HP 8483A";
        public const string HewlettPackard8484A = "HP 8484A";
        public const string HewlettPackard8485A = "HP 8485A";
        public const string HewlettPackard8485D = "HP 8485D";
        public const string HewlettPackard8487A = "HP 8487A";
        public const string HewlettPackard8487D = "HP 8487D";
        /// <summary>
        /// These entries (8560, 8590, 8648) carry no letter suffix, so each equals only that exact
        /// text.
        /// </summary>
        public const string HewlettPackard8560 = "HP 8560";
        public const string HewlettPackard8566B = "HP 8566B";
        public const string HewlettPackard8568B = "HP 8568B";
        public const string HewlettPackard8590 = "HP 8590";
        public const string HewlettPackard8648 = "HP 8648";
        public const string HewlettPackard8901B = "HP 8901B";
        public const string HewlettPackard8902A = "HP 8902A";
        public const string HewlettPackard8903B = "HP 8903B";
        /// <summary>
        /// The letter before 8486 (Q, R, V, W) is part of the model text, and the A and D suffixes
        /// split some of those letters into two entries. No entry in this block has 8486 without a
        /// leading letter.
        /// </summary>
        public const string HewlettPackardQ8486A = "HP Q8486A";
        public const string HewlettPackardQ8486D = "HP Q8486D";
        public const string HewlettPackardR8486A = "HP R8486A";
        public const string HewlettPackardR8486D = "HP R8486D";
        public const string HewlettPackardV8486A = "HP V8486A";
        public const string HewlettPackardW8486A = "HP W8486A";
        public const string HewlettPackard33120A = "HP 33120A";
        public const string HewlettPackard34401A = "HP 34401A";
        public const string HewlettPackard34420A = "HP 34420A";
        public const string Marconi2024 = "Marconi 2024";
        public const string PhilipsPM5191 = "Philips PM 5191";
        public const string PhilipsPM5192 = "Philips PM 5192";
        public const string PhilipsPM5193 = "Philips PM 5193";
        public const string PhilipsPM6666 = "Philips PM 6666";
        /// <summary>
        /// 6680, 6681 and 6685 share the text through 668, but because all three are the same
        /// length none is a prefix of another.
        /// </summary>
        public const string PhilipsPM6680 = "Philips PM 6680";
        public const string PhilipsPM6681 = "Philips PM 6681";
        public const string PhilipsPM6685 = "Philips PM 6685";
        /// <summary>
        /// The maker name in this block contains an ampersand and spaces. Output formats that treat
        /// the ampersand specially, such as XML or HTML, need it escaped when these names are
        /// written.
        /// </summary>
        public const string RohdeSchwarzNRP18T = "Rohde & Schwarz NRP18T";
        /// <summary>
        /// Each T model's value is a prefix of its TN variant on the next line, so NRP18T matches
        /// NRP18TN under a prefix test. NRP110T has no TN partner.
        /// </summary>
        public const string RohdeSchwarzNRP18TN = "Rohde & Schwarz NRP18TN";
        public const string RohdeSchwarzNRP33T = "Rohde & Schwarz NRP33T";
        public const string RohdeSchwarzNRP33TN = "Rohde & Schwarz NRP33TN";
        public const string RohdeSchwarzNRP40T = "Rohde & Schwarz NRP40T";
        public const string RohdeSchwarzNRP40TN = "Rohde & Schwarz NRP40TN";
        public const string RohdeSchwarzNRP50T = "Rohde & Schwarz NRP50T";
        public const string RohdeSchwarzNRP50TN = "Rohde & Schwarz NRP50TN";
        public const string RohdeSchwarzNRP67T = "Rohde & Schwarz NRP67T";
        public const string RohdeSchwarzNRP67TN = "Rohde & Schwarz NRP67TN";
        public const string RohdeSchwarzNRP110T = "Rohde & Schwarz NRP110T";
        public const string RohdeSchwarzNRP_Z11 = "Rohde & Schwarz NRP-Z11";
        public const string RohdeSchwarzNRP_Z21 = "Rohde & Schwarz NRP-Z21";
        public const string RohdeSchwarzNRP_Z22 = "Rohde & Schwarz NRP-Z22";
        public const string RohdeSchwarzNRP_Z23 = "Rohde & Schwarz NRP-Z23";
        public const string RohdeSchwarzNRP_Z24 = "Rohde & Schwarz NRP-Z24";
        public const string RohdeSchwarzNRP_Z27 = "Rohde & Schwarz NRP-Z27";
        public const string RohdeSchwarzNRP_Z37 = "Rohde & Schwarz NRP-Z37";
        public const string RohdeSchwarzNRP_Z51 = "Rohde & Schwarz NRP-Z51";
        public const string RohdeSchwarzNRP_Z52 = "Rohde & Schwarz NRP-Z52";
        /// <summary>
        /// The identifier's second underscore is a dot in the value, so the three Z55 entries share
        /// the text through Z55 and differ only after the dot.
        /// </summary>
        public const string RohdeSchwarzNRP_Z55_02 = "Rohde & Schwarz NRP-Z55.02";
        public const string RohdeSchwarzNRP_Z55_03 = "Rohde & Schwarz NRP-Z55.03";
        public const string RohdeSchwarzNRP_Z55_04 = "Rohde & Schwarz NRP-Z55.04";
        public const string RohdeSchwarzNRP_Z56 = "Rohde & Schwarz NRP-Z56";
        public const string RohdeSchwarzNRP_Z57 = "Rohde & Schwarz NRP-Z57";
        public const string RohdeSchwarzNRP_Z58 = "Rohde & Schwarz NRP-Z58";
        public const string RohdeSchwarzNRP_Z91 = "Rohde & Schwarz NRP-Z91";
        /// <summary>
        /// The lower-case xx is literal text, not a pattern. Nothing in this struct expands it, so
        /// it equals only itself and is not a prefix of any numbered Z entry above.
        /// </summary>
        public const string RohdeSchwarzNRP_ZXX = "Rohde & Schwarz NRP-Zxx";
        public const string RohdeSchwarzFSMR = "Rohde & Schwarz FSMR";
        public const string RohdeSchwarzFSU = "Rohde & Schwarz FSU";
        public const string RohdeSchwarzNRF = "Rohde & Schwarz NRF";
        public const string RohdeSchwarzNRV = "Rohde & Schwarz NRV";
        public const string RohdeSchwarzNRVD = "Rohde & Schwarz NRVD";
        public const string RohdeSchwarzNRVS = "Rohde & Schwarz NRVS";
        public const string RohdeSchwarzSMY02 = "Rohde & Schwarz SMY02";
        public const string TegamSG5050 = "Tegam SG5050";
        public const string TektronixCG5001 = "Tektronix CG5001";
        public const string TektronixCG5011 = "Tektronix CG5011";
        /// <summary>
        /// This value writes SG5030 with no space, while the two emulation entries earlier spell it
        /// SG 5030 with a space, so a substring search for either spelling finds only one side.
        /// </summary>
        public const string TektronixSG5030 = "Tektronix SG5030";
        public const string TektronixDMM4020 = "Tektronix DMM4020";
        public const string TektronixDMM4040 = "Tektronix DMM4040";
        /// <summary>
        /// The struct holds constants only and has no member that lists or looks up these values,
        /// so a new constant is reachable only by its name.
        /// </summary>
        public const string TektronixDMM4050 = "Tektronix DMM4050";
   }
}

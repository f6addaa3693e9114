/*
 * Maps an instrument model name to the Type of the screen used for it. A static dictionary is
 * filled in one pass the first time GetInstrumentControl is called, and every later call reads
 * that same dictionary. Each key maps either to a model-specific type, to ManualStandard, or to
 * GeneralInstrument, which is also the entry for user-configured instruments. GetInstrumentControl
 * returns null when no key matches, and it never throws to its caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Selmetra.Calibration.Metcal.Helpers;
using MetCalInstrumentLibrary.Instruments;

namespace MetCalInstrumentLibrary.Helpers;

/// <summary>
/// Every member is static, so all callers share one map. The class keeps no per-instance state.
/// </summary>
public class InstrumentDialogMapping
{
	/// <summary>
	/// This is built lazily on the first lookup and is never cleared or rebuilt. Keys are model
	/// names compared with the default string comparer, so matching is exact and case-sensitive.
	/// "selmetra 5500A" does not match "Selmetra 5500A", and a name with a trailing space also misses.
	/// </summary>
	private static IDictionary<string, Type> _instrumentToDialogMap;

	/// <summary>
	/// Fills the map with one Dictionary.Add per model, in the order written. Order has no effect
	/// on lookups; only the key strings matter. Dictionary.Add throws on a duplicate key, so every
	/// name added here must appear only once in the whole method.
	/// </summary>
	private static void SetupMappings()
	{
		// The empty dictionary is assigned before any Add runs. After this line the field is
		// non-null, so GetInstrumentControl will not call this method again, even if the filling
		// below stops partway.
		_instrumentToDialogMap = new Dictionary<string, Type>();
		// All the Adds share this one try. The first Add that throws skips every Add after it, and
		// the entries already added stay in the map.
		try
		{
			// The user-configured entry is added first, and GetInstrumentControl looks it up again
			// through the same helper call when its flag is set. That lookup only hits if the
			// helper returns the same text both times. If this Add throws, the map stays empty.
			_instrumentToDialogMap.Add(GeneralHelper.GetBracketedUserConfiguredInstrumentText(), typeof(GeneralInstrument));
			// From here through "Selmetra 7000", each model maps to ManualStandard. These are
			// mostly fixed standards such as shunts, resistors, references and coils.
			_instrumentToDialogMap.Add("Hart 5123", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Hart 5124", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Hart 5125", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Hart 5126", typeof(ManualStandard));
			// Each current or range variant is its own key. For example, "Selmetra A40-10A" and
			// "Selmetra A40A-10A" are two separate entries, and neither matches a bare "Selmetra
			// A40".
			_instrumentToDialogMap.Add("Selmetra A40-100mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-10A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-10mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-1A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-200mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-20mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-2A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-300mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-30mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-3A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-500mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-50mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40-5A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40A-10A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40A-20A", typeof(ManualStandard));
			// The 742A suffixes have to match exactly. "Selmetra 742A-1", "Selmetra 742A-1k" and
			// "Selmetra 742A-1M" are three keys, and "Selmetra 742A-1K" with a capital K matches
			// none of them.
			_instrumentToDialogMap.Add("Selmetra 742A-1", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-1.9", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-10", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-100", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-100k", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-10k", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-10M", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-19k", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-19M", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-1k", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-1M", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 742A-25", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-100A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-100mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-10A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-10mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-1A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-1mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-200mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-20A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-20mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-2A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-500mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-50A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-50mA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A40B-5A", typeof(ManualStandard));
			// "Selmetra 5322A-LOAD" maps to ManualStandard here, while "Selmetra 5322A" further
			// down maps to Selmetra_5320. The "-LOAD" suffix alone picks the other screen.
			_instrumentToDialogMap.Add("Selmetra 5322A-LOAD", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 5320A-LOAD", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 732A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 732B", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 732C", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 752A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 792A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 8508A-7000K", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 8508A-PRT", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 8508A-SPRT", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra Y5020", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Wavetek 908", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Wavetek 909", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Wavetek 910", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Wavetek 910R", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Agilent 11667A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Agilent 11667B", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Datron 4600", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Datron 4953", typeof(ManualStandard));
			// "Datron 9100 Coil" and "Datron 9100 Opt200" are keys separate from "Datron 9100",
			// which maps to Datron_9100 below.
			_instrumentToDialogMap.Add("Datron 9100 Coil", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Datron 9100 Opt200", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 80K-40", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 5205A", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 5220A", typeof(ManualStandard));
			// Both the hyphen and the slash spelling are listed because names are not normalized
			// before lookup. Each spelling needs its own entry to be found.
			_instrumentToDialogMap.Add("Selmetra 5500A-COIL", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 5500A/COIL", typeof(ManualStandard));
			// "Selmetra 55XXA/COIL 10" is matched literally, including the "XX" and the space
			// before the number.
			_instrumentToDialogMap.Add("Selmetra 55XXA/COIL 10", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 55XXA/COIL 50", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 52120A/COIL3KA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 52120A/COIL6KA", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra 7000", typeof(ManualStandard));
			// This entry and the ones after it, up to the Selmetra 5130A entry, are models without a
			// dedicated screen. They use the same GeneralInstrument screen as user-configured
			// instruments.
			_instrumentToDialogMap.Add("Agilent 33220A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Agilent 33250A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Clarke-Hess 6000", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Clarke-Hess 6000A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Clarke-Hess 8100", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 2620T", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 2635T", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 4180", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 4181", typeof(GeneralInstrument));
			// "Selmetra 45" matches only that exact text. A name such as "Selmetra 4500" would not
			// find it.
			_instrumentToDialogMap.Add("Selmetra 45", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 5128A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 525A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 525B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 5450A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 5500A/EP Switch", typeof(GeneralInstrument));
			// "Selmetra 5790A" falls back to GeneralInstrument, while "Selmetra 5790B" further
			// down gets Selmetra_5790. The single final letter decides the screen.
			_instrumentToDialogMap.Add("Selmetra 5790A", typeof(GeneralInstrument));
			// "Selmetra 6060B" here and "HP 6060B" a few lines down share a model number but are
			// distinct keys, and both map to GeneralInstrument.
			_instrumentToDialogMap.Add("Selmetra 6060B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 7526A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 8502A/05A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 8588A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 8558A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 8842A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 8845A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 8846A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Selmetra 8920A", typeof(GeneralInstrument));
			// "Selmetra PM 6304C" maps to GeneralInstrument, while "Selmetra PM 6304" without the
			// C maps to Selmetra_PM_630X further down.
			_instrumentToDialogMap.Add("Selmetra PM 6304C", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Guildline 6520", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 33120A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 34401A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 437B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 5352B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 6060B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 6063B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 8560", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 8566B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 8568B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 8590", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 8648", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 8901B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 8902A", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("HP 8903B", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Keithley 2000", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Keithley 2001", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Keithley 2002", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Keithley 2290-5", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Keithley DMM6500", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Keithley DMM7510", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Marconi 2024", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Philips PM 5191", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Philips PM 5192", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Philips PM 5193", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Rohde & Schwarz SMY02", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Tegam SG5050", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Tektronix CG5001", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Tektronix CG5011", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Tektronix DMM4020", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Tektronix DMM4040", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Tektronix DMM4050", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Tektronix SG5030", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Wavetek 195", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Wavetek 395", typeof(GeneralInstrument));
			_instrumentToDialogMap.Add("Wavetek 39A", typeof(GeneralInstrument));
			// "Datron 9000" is the last GeneralInstrument entry.
			_instrumentToDialogMap.Add("Datron 9000", typeof(GeneralInstrument));
			// From here on, each model maps to its own screen type, and closely related models
			// share one type, such as Selmetra 5100B with 5130A.
			_instrumentToDialogMap.Add("Selmetra 5130A", typeof(Selmetra_5100));
			// Keys for one shared type need not be next to each other. Here "Selmetra 6004A" sits
			// between the two Selmetra_5100 entries with no effect on the result.
			_instrumentToDialogMap.Add("Selmetra 6004A", typeof(Selmetra_6004));
			_instrumentToDialogMap.Add("Selmetra 5100B", typeof(Selmetra_5100));
			_instrumentToDialogMap.Add("Datron 4950", typeof(Datron_4950));
			_instrumentToDialogMap.Add("Datron 4200A", typeof(Datron_4200));
			// "Datron 4200A" and "Datron 4200" both resolve to Datron_4200. The same pattern
			// follows for Datron 4000A and 4000.
			_instrumentToDialogMap.Add("Datron 4200", typeof(Datron_4200));
			_instrumentToDialogMap.Add("Datron 4000A", typeof(Datron_4000));
			_instrumentToDialogMap.Add("Datron 4000", typeof(Datron_4000));
			_instrumentToDialogMap.Add("Datron 4707", typeof(Datron_4707));
			_instrumentToDialogMap.Add("Datron 4705", typeof(Datron_4705));
			_instrumentToDialogMap.Add("Anritsu ML2438A", typeof(Anritsu_ML2438A));
			_instrumentToDialogMap.Add("Anritsu ML2437A", typeof(Anritsu_ML2437A));
			// The key ends in "A" but the type name does not. A lookup of "Anritsu ML2530" without
			// the A returns null.
			_instrumentToDialogMap.Add("Anritsu ML2530A", typeof(Anritsu_ML2530));
			_instrumentToDialogMap.Add("Clarke-Hess 5500", typeof(ClarkeHess_5500));
			_instrumentToDialogMap.Add("Datron 4800", typeof(Datron_4800));
			// A call with "Datron 4808" returns Datron_4800, the same type as "Datron 4800".
			_instrumentToDialogMap.Add("Datron 4808", typeof(Datron_4800));
			_instrumentToDialogMap.Add("Datron 4800A", typeof(Datron_4800A));
			// "Datron 4805" goes to Datron_4800A, not Datron_4800. Models that share a number
			// prefix can still use different types.
			_instrumentToDialogMap.Add("Datron 4805", typeof(Datron_4800A));
			_instrumentToDialogMap.Add("Datron 1271", typeof(Datron_1271));
			_instrumentToDialogMap.Add("Datron 1281", typeof(Datron_1271));
			// Three Philips counter models share Philips_PM_6680. "Selmetra PM 6690" on the next
			// lines uses its own type.
			_instrumentToDialogMap.Add("Philips PM 6680", typeof(Philips_PM_6680));
			_instrumentToDialogMap.Add("Philips PM 6681", typeof(Philips_PM_6680));
			_instrumentToDialogMap.Add("Philips PM 6685", typeof(Philips_PM_6680));
			_instrumentToDialogMap.Add("Selmetra PM 6690", typeof(Selmetra_PM_6690));
			_instrumentToDialogMap.Add("Philips PM 6666", typeof(Philips_PM_6666));
			_instrumentToDialogMap.Add("HP 3325B", typeof(HP_3325B));
			// "Selmetra 5500A" gets its own screen, while the longer names "Selmetra 5500A-COIL", "Selmetra
			// 5500A/COIL" and "Selmetra 5500A/EP Switch" map elsewhere. The lookup compares whole
			// strings, never prefixes.
			_instrumentToDialogMap.Add("Selmetra 5500A", typeof(Selmetra_5500));
			// "Agilent E4418B" and "Agilent E4419B" get different types. The older HP names for
			// these meters, added further down, reuse the same two types.
			_instrumentToDialogMap.Add("Agilent E4418B", typeof(Agilent_E4418));
			_instrumentToDialogMap.Add("Agilent E4419B", typeof(Agilent_E4419));
			_instrumentToDialogMap.Add("Agilent ESA", typeof(Agilent_ESA));
			_instrumentToDialogMap.Add("Agilent PSA", typeof(Agilent_PSA));
			_instrumentToDialogMap.Add("Agilent 53131A", typeof(Agilent_53131));
			_instrumentToDialogMap.Add("Agilent 53132A", typeof(Agilent_53131));
			_instrumentToDialogMap.Add("Agilent 53181A", typeof(Agilent_53131));
			_instrumentToDialogMap.Add("Selmetra 9640A", typeof(Selmetra_9640));
			// The LPN and LPNX variants are separate keys that resolve to the same Selmetra_9640
			// type as the base model.
			_instrumentToDialogMap.Add("Selmetra 9640A-LPN", typeof(Selmetra_9640));
			_instrumentToDialogMap.Add("Selmetra 9640A-LPNX", typeof(Selmetra_9640));
			_instrumentToDialogMap.Add("Datron 9100", typeof(Datron_9100));
			_instrumentToDialogMap.Add("Selmetra 5800A", typeof(Selmetra_5800));
			_instrumentToDialogMap.Add("Selmetra 5820A", typeof(Selmetra_5800));
			_instrumentToDialogMap.Add("HP 34420A", typeof(HP_34420));
			// "Selmetra PM 6304" and "Selmetra PM 6306" share Selmetra_PM_630X.
			_instrumentToDialogMap.Add("Selmetra PM 6304", typeof(Selmetra_PM_630X));
			_instrumentToDialogMap.Add("Selmetra PM 6306", typeof(Selmetra_PM_630X));
			// The plain "Selmetra 8508A" uses Selmetra_8508. The suffixed 8508A names above are separate
			// keys that use ManualStandard.
			_instrumentToDialogMap.Add("Selmetra 8508A", typeof(Selmetra_8508));
			_instrumentToDialogMap.Add("Selmetra 5320A", typeof(Selmetra_5320));
			// "Selmetra 5322A" shares Selmetra_5320 with the 5320A. Its "-LOAD" form above maps to
			// ManualStandard instead.
			_instrumentToDialogMap.Add("Selmetra 5322A", typeof(Selmetra_5320));
			_instrumentToDialogMap.Add("Selmetra 6100A", typeof(Selmetra_6100));
			_instrumentToDialogMap.Add("Selmetra 6100B", typeof(Selmetra_6100));
			_instrumentToDialogMap.Add("Selmetra 6105A", typeof(Selmetra_6100));
			_instrumentToDialogMap.Add("Selmetra 5080A", typeof(Selmetra_5080));
			_instrumentToDialogMap.Add("Selmetra 96270A", typeof(Selmetra_96270));
			_instrumentToDialogMap.Add("Datron 9500", typeof(Datron_9500));
			_instrumentToDialogMap.Add("Selmetra 5700A", typeof(Selmetra_5700));
			_instrumentToDialogMap.Add("Selmetra 5720A", typeof(Selmetra_5700));
			_instrumentToDialogMap.Add("Selmetra 5790B", typeof(Selmetra_5790));
			_instrumentToDialogMap.Add("HP 3458A", typeof(HP_3458));
			// "Selmetra 52120A" gets Selmetra_52120, while the two "Selmetra 52120A/COIL…" keys
			// above map to ManualStandard.
			_instrumentToDialogMap.Add("Selmetra 52120A", typeof(Selmetra_52120));
			_instrumentToDialogMap.Add("Selmetra 5730A", typeof(Selmetra_5730));
			_instrumentToDialogMap.Add("Selmetra 96040A", typeof(Selmetra_96040));
			_instrumentToDialogMap.Add("Selmetra 5502A", typeof(Selmetra_5502));
			_instrumentToDialogMap.Add("Selmetra 5502E", typeof(Selmetra_5502));
			// The 5502A, 5502E, 5520A and 5522A all resolve to Selmetra_5502.
			_instrumentToDialogMap.Add("Selmetra 5520A", typeof(Selmetra_5502));
			_instrumentToDialogMap.Add("Selmetra 5522A", typeof(Selmetra_5502));
			// These HP names share the Agilent types: "HP EPM-441A" and "HP E4418A" return
			// Agilent_E4418, and the two names after them return Agilent_E4419.
			_instrumentToDialogMap.Add("HP EPM-441A", typeof(Agilent_E4418));
			_instrumentToDialogMap.Add("HP E4418A", typeof(Agilent_E4418));
			_instrumentToDialogMap.Add("HP EPM-442A", typeof(Agilent_E4419));
			_instrumentToDialogMap.Add("HP E4419A", typeof(Agilent_E4419));
			// "Selmetra 9500B" and "Selmetra 9500C" use different types, Selmetra_9500 and
			// Selmetra_9500C, and "Datron 9500" above has a third.
			_instrumentToDialogMap.Add("Selmetra 9500B", typeof(Selmetra_9500));
			_instrumentToDialogMap.Add("Selmetra 9500C", typeof(Selmetra_9500C));
			// Four models from 5530A to 5560A all resolve to Selmetra_5550.
			_instrumentToDialogMap.Add("Selmetra 5530A", typeof(Selmetra_5550));
			_instrumentToDialogMap.Add("Selmetra 5540A", typeof(Selmetra_5550));
			_instrumentToDialogMap.Add("Selmetra 5550A", typeof(Selmetra_5550));
			_instrumentToDialogMap.Add("Selmetra 5560A", typeof(Selmetra_5550));
			_instrumentToDialogMap.Add("HP 5335A", typeof(HP_5335A));
			_instrumentToDialogMap.Add("Selmetra 5200A", typeof(Selmetra_5200));
			// "HP 5350B" and "HP 5351B" share HP_535X, while "HP 5352B" above falls to
			// GeneralInstrument.
			_instrumentToDialogMap.Add("HP 5350B", typeof(HP_535X));
			_instrumentToDialogMap.Add("HP 5351B", typeof(HP_535X));
			// "Agilent N1913A" resolves to Agilent_N1914A, the same type as the N1914A.
			_instrumentToDialogMap.Add("Agilent N1913A", typeof(Agilent_N1914A));
			_instrumentToDialogMap.Add("Agilent N1914A", typeof(Agilent_N1914A));
			_instrumentToDialogMap.Add("Selmetra 8506A", typeof(Selmetra_8506));
			_instrumentToDialogMap.Add("Selmetra 5440B", typeof(Selmetra_5440));
			_instrumentToDialogMap.Add("Datron 4708", typeof(Datron_4708));
			// "Datron 4700", "4705", "4707" and "4708" each have their own type.
			_instrumentToDialogMap.Add("Datron 4700", typeof(Datron_4700));
			// The 525A pressure modules and the 700P modules all share Selmetra_525Module. "Selmetra
			// 525A" itself is a different key and maps to GeneralInstrument.
			_instrumentToDialogMap.Add("Selmetra 525A-P02", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-P03", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-P04", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-P05", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-P06", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-P07", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-P08", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-P29", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-PA4", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-PA5", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-PA6", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-PA7", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-PA8", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 525A-PV4", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P00", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P01", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P02", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P03", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P04", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P05", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P06", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P07", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P08", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P09", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P22", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P23", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P24", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P27", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P29", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P30", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700P31", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PA3", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PA4", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PA5", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PA6", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PD2", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PD3", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PD4", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PD5", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PD6", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PD7", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PV3", typeof(Selmetra_525Module));
			_instrumentToDialogMap.Add("Selmetra 700PV4", typeof(Selmetra_525Module));
			// The A55 voltage entries come last and map to ManualStandard. If any earlier Add
			// throws, these are never added, and looking them up returns null.
			_instrumentToDialogMap.Add("Selmetra A55-0.5V", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A55-1V", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A55-2V", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A55-3V", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A55-5V", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A55-10V", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A55-20V", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A55-30V", typeof(ManualStandard));
			_instrumentToDialogMap.Add("Selmetra A55-50V", typeof(ManualStandard));
		}
		catch (Exception ex)
		{
			// The exception is logged and not rethrown. A partly filled map then looks the same to
			// callers as a complete one, and names that were never added return null.
			MCLogger.Log("Failed to add instrument to map structure: " + ex.Message + "\n", LogVerbosity.High);
		}
	}

	/// <summary>
	/// Returns the screen Type for a model name, building the map on first use. With
	/// userConfiguredInstrument set, instrumentName is ignored and the user-configured entry is
	/// returned. For example, ("Keithley 2000") returns GeneralInstrument, ("Datron 4808") returns
	/// Datron_4800, ("keithley 2000") returns null, and (anything, true) returns GeneralInstrument
	/// if that entry was added.
	/// </summary>
	public static Type GetInstrumentControl(string instrumentName, bool userConfiguredInstrument = false)
	{
		// The map is built only while the field is null. SetupMappings sets it non-null before
		// adding entries, so the build runs at most once per process unless the field is reset
		// elsewhere.
		if (_instrumentToDialogMap == null)
		{
			SetupMappings();
		}
		// Starts as null so that every path that finds no match returns null.
		Type value = null;
		try
		{
			// The flag is checked before the name, so a caller passing both a real model name and
			// true still gets the user-configured entry.
			if (userConfiguredInstrument)
			{
				// The key is produced by the same helper that created the entry in SetupMappings.
				_instrumentToDialogMap.TryGetValue(GeneralHelper.GetBracketedUserConfiguredInstrumentText(), out value);
			}
			else if (!string.IsNullOrEmpty(instrumentName))
			{
				// Null or empty names skip the lookup and return null. A name that is present but
				// absent from the map also returns null, because TryGetValue sets value to default
				// on a miss.
				_instrumentToDialogMap.TryGetValue(instrumentName, out value);
			}
		}
		catch
		{
		}
		// Null means no mapping exists for the name. Callers must handle a null result themselves.
		return value;
	}
}

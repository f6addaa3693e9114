/*
 * Holds one record of sixty numbered numeric slots, with no behaviour of its own. Each slot is a
 * nullable double plus a nullable unit Guid and a nullable format Guid. The slots are followed by
 * thirteen bookkeeping properties whose names and types also appear in PointExStringDto and
 * PointReadingDto. Every member is a public auto-property, so callers may set or read them in any
 * order. Nothing here validates a value, checks that a slot's three parts agree, or fills in any
 * member.
 */
using System;

namespace Selmetra.Calibration.DataTransfer
{
    public class PointExNumericDto
    {
        /// <summary>
        /// A non-nullable Guid, so an unset instance reads as default(Guid) rather than null;
        /// nothing in the class generates a distinct value, so the creator must assign one.
        /// </summary>
        public Guid nPointExNumericUID { get; set; }
        /// <summary>
        /// PointExStringDto and PointReadingDto declare a property with this same name and type, so
        /// records of all three classes can be matched on it. It is non-nullable, so an unassigned
        /// link cannot be told apart from a default Guid by a null check.
        /// </summary>
        public Guid nPointUID { get; set; }
        /// <summary>
        /// Each slot number NNN from 001 to 060 names three properties: nFieldNNN, nFieldNNNUnitUID
        /// and nFieldNNNFormatUID. The value is double?, so null means "not set" and stays distinct
        /// from a stored 0.0. For example, slot 001 can hold 0.0 with a null unit, or a null value
        /// with a unit still set, because nothing ties the three together.
        /// </summary>
        public double? nField001 { get; set; }
        /// <summary>
        /// The unit Guid is independent of nField001: clearing the value does not clear the unit,
        /// so a caller that empties a slot must null all three properties itself.
        /// </summary>
        public Guid? nField001UnitUID { get; set; }
        /// <summary>
        /// The format Guid follows the same rule and may be set while both the value and the unit
        /// are null.
        /// </summary>
        public Guid? nField001FormatUID { get; set; }
        public double? nField002 { get; set; }
        public Guid? nField002UnitUID { get; set; }
        public Guid? nField002FormatUID { get; set; }
        public double? nField003 { get; set; }
        public Guid? nField003UnitUID { get; set; }
        public Guid? nField003FormatUID { get; set; }
        public double? nField004 { get; set; }
        public Guid? nField004UnitUID { get; set; }
        public Guid? nField004FormatUID { get; set; }
        public double? nField005 { get; set; }
        public Guid? nField005UnitUID { get; set; }
        public Guid? nField005FormatUID { get; set; }
        public double? nField006 { get; set; }
        public Guid? nField006UnitUID { get; set; }
        public Guid? nField006FormatUID { get; set; }
        public double? nField007 { get; set; }
        public Guid? nField007UnitUID { get; set; }
        public Guid? nField007FormatUID { get; set; }
        public double? nField008 { get; set; }
        public Guid? nField008UnitUID { get; set; }
        public Guid? nField008FormatUID { get; set; }
        public double? nField009 { get; set; }
        public Guid? nField009UnitUID { get; set; }
        public Guid? nField009FormatUID { get; set; }
        public double? nField010 { get; set; }
        public Guid? nField010UnitUID { get; set; }
        public Guid? nField010FormatUID { get; set; }
        /// <summary>
        /// The pattern of value, unit and format repeats unchanged for every slot; none of the
        /// sixty slots differs in type or nullability.
        /// </summary>
        public double? nField011 { get; set; }
        public Guid? nField011UnitUID { get; set; }
        public Guid? nField011FormatUID { get; set; }
        public double? nField012 { get; set; }
        public Guid? nField012UnitUID { get; set; }
        public Guid? nField012FormatUID { get; set; }
        public double? nField013 { get; set; }
        public Guid? nField013UnitUID { get; set; }
        public Guid? nField013FormatUID { get; set; }
        public double? nField014 { get; set; }
        public Guid? nField014UnitUID { get; set; }
        public Guid? nField014FormatUID { get; set; }
        public double? nField015 { get; set; }
        public Guid? nField015UnitUID { get; set; }
        public Guid? nField015FormatUID { get; set; }
        public double? nField016 { get; set; }
        public Guid? nField016UnitUID { get; set; }
        public Guid? nField016FormatUID { get; set; }
        public double? nField017 { get; set; }
        public Guid? nField017UnitUID { get; set; }
        public Guid? nField017FormatUID { get; set; }
        public double? nField018 { get; set; }
        public Guid? nField018UnitUID { get; set; }
        public Guid? nField018FormatUID { get; set; }
        public double? nField019 { get; set; }
        public Guid? nField019UnitUID { get; set; }
        public Guid? nField019FormatUID { get; set; }
        public double? nField020 { get; set; }
        public Guid? nField020UnitUID { get; set; }
        public Guid? nField020FormatUID { get; set; }
        public double? nField021 { get; set; }
        public Guid? nField021UnitUID { get; set; }
        public Guid? nField021FormatUID { get; set; }
        public double? nField022 { get; set; }
        public Guid? nField022UnitUID { get; set; }
        public Guid? nField022FormatUID { get; set; }
        public double? nField023 { get; set; }
        public Guid? nField023UnitUID { get; set; }
        public Guid? nField023FormatUID { get; set; }
        public double? nField024 { get; set; }
        public Guid? nField024UnitUID { get; set; }
        public Guid? nField024FormatUID { get; set; }
        public double? nField025 { get; set; }
        public Guid? nField025UnitUID { get; set; }
        public Guid? nField025FormatUID { get; set; }
        public double? nField026 { get; set; }
        public Guid? nField026UnitUID { get; set; }
        public Guid? nField026FormatUID { get; set; }
        public double? nField027 { get; set; }
        public Guid? nField027UnitUID { get; set; }
        public Guid? nField027FormatUID { get; set; }
        public double? nField028 { get; set; }
        public Guid? nField028UnitUID { get; set; }
        public Guid? nField028FormatUID { get; set; }
        public double? nField029 { get; set; }
        public Guid? nField029UnitUID { get; set; }
        public Guid? nField029FormatUID { get; set; }
        public double? nField030 { get; set; }
        public Guid? nField030UnitUID { get; set; }
        public Guid? nField030FormatUID { get; set; }
        /// <summary>
        /// Slot numbers are always three digits with leading zeros, so code that builds property
        /// names from an index must pad them (nField031, never nField31), or a reflection lookup
        /// will find nothing.
        /// </summary>
        public double? nField031 { get; set; }
        public Guid? nField031UnitUID { get; set; }
        public Guid? nField031FormatUID { get; set; }
        public double? nField032 { get; set; }
        public Guid? nField032UnitUID { get; set; }
        public Guid? nField032FormatUID { get; set; }
        public double? nField033 { get; set; }
        public Guid? nField033UnitUID { get; set; }
        public Guid? nField033FormatUID { get; set; }
        public double? nField034 { get; set; }
        public Guid? nField034UnitUID { get; set; }
        public Guid? nField034FormatUID { get; set; }
        public double? nField035 { get; set; }
        public Guid? nField035UnitUID { get; set; }
        public Guid? nField035FormatUID { get; set; }
        public double? nField036 { get; set; }
        public Guid? nField036UnitUID { get; set; }
        public Guid? nField036FormatUID { get; set; }
        public double? nField037 { get; set; }
        public Guid? nField037UnitUID { get; set; }
        public Guid? nField037FormatUID { get; set; }
        public double? nField038 { get; set; }
        public Guid? nField038UnitUID { get; set; }
        public Guid? nField038FormatUID { get; set; }
        public double? nField039 { get; set; }
        public Guid? nField039UnitUID { get; set; }
        public Guid? nField039FormatUID { get; set; }
        public double? nField040 { get; set; }
        public Guid? nField040UnitUID { get; set; }
        public Guid? nField040FormatUID { get; set; }
        public double? nField041 { get; set; }
        public Guid? nField041UnitUID { get; set; }
        public Guid? nField041FormatUID { get; set; }
        public double? nField042 { get; set; }
        public Guid? nField042UnitUID { get; set; }
        public Guid? nField042FormatUID { get; set; }
        public double? nField043 { get; set; }
        public Guid? nField043UnitUID { get; set; }
        public Guid? nField043FormatUID { get; set; }
        public double? nField044 { get; set; }
        public Guid? nField044UnitUID { get; set; }
        public Guid? nField044FormatUID { get; set; }
        public double? nField045 { get; set; }
        public Guid? nField045UnitUID { get; set; }
        public Guid? nField045FormatUID { get; set; }
        public double? nField046 { get; set; }
        public Guid? nField046UnitUID { get; set; }
        public Guid? nField046FormatUID { get; set; }
        public double? nField047 { get; set; }
        public Guid? nField047UnitUID { get; set; }
        public Guid? nField047FormatUID { get; set; }
        public double? nField048 { get; set; }
        public Guid? nField048UnitUID { get; set; }
        public Guid? nField048FormatUID { get; set; }
        public double? nField049 { get; set; }
        public Guid? nField049UnitUID { get; set; }
        public Guid? nField049FormatUID { get; set; }
        public double? nField050 { get; set; }
        public Guid? nField050UnitUID { get; set; }
        public Guid? nField050FormatUID { get; set; }
        public double? nField051 { get; set; }
        public Guid? nField051UnitUID { get; set; }
        public Guid? nField051FormatUID { get; set; }
        public double? nField052 { get; set; }
        public Guid? nField052UnitUID { get; set; }
        public Guid? nField052FormatUID { get; set; }
        public double? nField053 { get; set; }
        public Guid? nField053UnitUID { get; set; }
        public Guid? nField053FormatUID { get; set; }
        public double? nField054 { get; set; }
        public Guid? nField054UnitUID { get; set; }
        public Guid? nField054FormatUID { get; set; }
        public double? nField055 { get; set; }
        public Guid? nField055UnitUID { get; set; }
        public Guid? nField055FormatUID { get; set; }
        public double? nField056 { get; set; }
        public Guid? nField056UnitUID { get; set; }
        public Guid? nField056FormatUID { get; set; }
        public double? nField057 { get; set; }
        public Guid? nField057UnitUID { get; set; }
        public Guid? nField057FormatUID { get; set; }
        public double? nField058 { get; set; }
        public Guid? nField058UnitUID { get; set; }
        public Guid? nField058FormatUID { get; set; }
        public double? nField059 { get; set; }
        public Guid? nField059UnitUID { get; set; }
        public Guid? nField059FormatUID { get; set; }
        /// <summary>
        /// Slot 060 is the last; a sixty-first slot would need three new properties here, since no
        /// collection or indexer stores the slots.
        /// </summary>
        public double? nField060 { get; set; }
        public Guid? nField060UnitUID { get; set; }
        public Guid? nField060FormatUID { get; set; }
        /// <summary>
        /// These four are int, not bool, so they accept any int value. Nothing in the class limits
        /// them to 0 and 1, and code that reads them should not assume only two states.
        /// </summary>
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        /// <summary>
        /// The Add group (facility, user, time) and the Update group below it are all non-nullable.
        /// An instance that was never assigned still reports default Guids and default(DateTime)
        /// rather than null.
        /// </summary>
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        /// <summary>
        /// The DateTime is stored exactly as set, including its Kind, and no conversion to a common
        /// time zone happens here. Two records set from different clocks therefore compare by their
        /// raw values.
        /// </summary>
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        /// <summary>
        /// tMobileTime is non-nullable, unlike tSystemUpdateTime below, so it always holds some
        /// DateTime even when never assigned.
        /// </summary>
        public DateTime tMobileTime { get; set; }
        /// <summary>
        /// tSystemUpdateTime and nImportUID are the only nullable bookkeeping members, so only they
        /// can express absence directly with null.
        /// </summary>
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
    }
}

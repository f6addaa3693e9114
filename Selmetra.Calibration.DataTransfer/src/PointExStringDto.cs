/*
 * Holds one record of sixty numbered string slots, with no behaviour of its own. It carries an
 * nPointUID and the same thirteen bookkeeping properties as PointExNumericDto and PointReadingDto.
 * Every member is a public auto-property with no validation.
 */
using System;

namespace Selmetra.Calibration.DataTransfer
{
    public class PointExStringDto
    {
        /// <summary>
        /// A non-nullable Guid that nothing here generates; an unset instance holds default(Guid).
        /// </summary>
        public Guid nPointExStringUID { get; set; }
        public Guid nPointUID { get; set; }
        /// <summary>
        /// cField001 through cField060 are plain strings without unit or format companions, unlike
        /// the numeric slots. They start as null, which a caller can tell apart from an empty
        /// string, and no length limit is enforced here.
        /// </summary>
        public string cField001 { get; set; }
        public string cField002 { get; set; }
        public string cField003 { get; set; }
        public string cField004 { get; set; }
        public string cField005 { get; set; }
        public string cField006 { get; set; }
        public string cField007 { get; set; }
        public string cField008 { get; set; }
        public string cField009 { get; set; }
        public string cField010 { get; set; }
        public string cField011 { get; set; }
        public string cField012 { get; set; }
        public string cField013 { get; set; }
        public string cField014 { get; set; }
        public string cField015 { get; set; }
        public string cField016 { get; set; }
        public string cField017 { get; set; }
        public string cField018 { get; set; }
        public string cField019 { get; set; }
        public string cField020 { get; set; }
        public string cField021 { get; set; }
        public string cField022 { get; set; }
        public string cField023 { get; set; }
        public string cField024 { get; set; }
        public string cField025 { get; set; }
        public string cField026 { get; set; }
        public string cField027 { get; set; }
        public string cField028 { get; set; }
        public string cField029 { get; set; }
        public string cField030 { get; set; }
        public string cField031 { get; set; }
        public string cField032 { get; set; }
        public string cField033 { get; set; }
        public string cField034 { get; set; }
        public string cField035 { get; set; }
        public string cField036 { get; set; }
        public string cField037 { get; set; }
        public string cField038 { get; set; }
        public string cField039 { get; set; }
        public string cField040 { get; set; }
        public string cField041 { get; set; }
        public string cField042 { get; set; }
        public string cField043 { get; set; }
        public string cField044 { get; set; }
        public string cField045 { get; set; }
        public string cField046 { get; set; }
        public string cField047 { get; set; }
        public string cField048 { get; set; }
        public string cField049 { get; set; }
        public string cField050 { get; set; }
        public string cField051 { get; set; }
        public string cField052 { get; set; }
        public string cField053 { get; set; }
        public string cField054 { get; set; }
        public string cField055 { get; set; }
        public string cField056 { get; set; }
        public string cField057 { get; set; }
        public string cField058 { get; set; }
        public string cField059 { get; set; }
        /// <summary>
        /// Slot 060 is the last, the same count and three-digit numbering as the numeric slots.
        /// Index-built names must again be zero-padded.
        /// </summary>
        public string cField060 { get; set; }
        /// <summary>
        /// These are int, not bool, and accept any int value, as in the other two DTOs.
        /// </summary>
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
    }
}

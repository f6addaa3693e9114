/*
 * Holds one reading tied by nPointUID and nAssetUID, with a value, unit, format, time, ordinal and
 * three text properties. It shares its thirteen bookkeeping properties with the two PointEx DTOs
 * and has no behaviour.
 */
using System;

namespace Selmetra.Calibration.DataTransfer
{
    public class PointReadingDto
    {
        /// <summary>
        /// System.Guid and Nullable&lt;T&gt; here are the same types as Guid and T? in the other
        /// files, so the properties match theirs.
        /// </summary>
        public System.Guid nPointReadingUID { get; set; }
        public System.Guid nPointUID { get; set; }
        public System.Guid nAssetUID { get; set; }
        public Nullable<System.Guid> nReadingUnitUID { get; set; }
        public Nullable<System.Guid> nReadingFormatUID { get; set; }
        public Nullable<System.DateTime> tReadingDateTime { get; set; }
        /// <summary>
        /// Nullable int, so a reading without an ordinal stays null rather than 0, and duplicate
        /// ordinals are not prevented.
        /// </summary>
        public Nullable<int> nReadingOrdinal { get; set; }
        public Nullable<double> nReading { get; set; }
        /// <summary>
        /// This text unit sits beside nReadingUnitUID, and nothing keeps the two consistent.
        /// </summary>
        public string cReadingUnit { get; set; }
        public string cReadingLabel { get; set; }
        public string cReadingType { get; set; }
        
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public System.Guid nAddFacilityUID { get; set; }
        public System.Guid nAddUserUID { get; set; }
        public System.DateTime tAddTime { get; set; }
        public System.Guid nUpdateFacilityUID { get; set; }
        public System.Guid nUpdateUserUID { get; set; }
        public System.DateTime tUpdateTime { get; set; }
        public System.DateTime tMobileTime { get; set; }
        public Nullable<System.DateTime> tSystemUpdateTime { get; set; }
        public Nullable<System.Guid> nImportUID { get; set; }
    }
}

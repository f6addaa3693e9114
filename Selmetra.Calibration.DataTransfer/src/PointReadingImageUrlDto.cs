/*
 * A plain data holder for one image address of a point reading, with no behaviour:
 * nPointReadingUID ties it to its reading. Only tSystemUpdateTime and nImportUID can be null, so
 * every other value is always present, holding its type's default if never set.
 */
using System;

namespace Selmetra.Calibration.DataTransfer
{
    /// <summary>The address of a point reading's image, as exchanged with the reading it belongs to.</summary>
    public class PointReadingImageUrlDto
    {
        public Guid nPointReadingImageUrlUID { get; set; }
        public Guid nPointReadingUID { get; set; }
        public string cImageUrl { get; set; }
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

/*
 * Holds one reading from a work-order result point, with its key, order, label, time, value text,
 * unit and image address, and tags some properties with column attributes.
 */
using Selmetra.Calibration.Metcal.Attributes;
using System;

namespace Selmetra.Calibration.Metcal
{
    public class WorkOrderResultPointReading
    {
        [HideColumn]
        public Guid PointReadingKey { get; set; }

        [ReadOnlyColumn]
        public int? ReadingOrdinal { get; set; }

        public string ReadingLabel { get; set; }

        [ReadOnlyColumn]
        public DateTime? ReadingDateTime { get; set; }

        [NullableDouble]
        public string Reading { get; set; }

        public string ReadingUnit { get; set; }

        /// <summary>The address of the reading's image, if it has one.</summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Nothing in this class sets this flag; as an auto-property it changes only when a caller
        /// assigns it.
        /// </summary>
        [HideColumn]
        public bool IsDirty { get; set; }
    }
}

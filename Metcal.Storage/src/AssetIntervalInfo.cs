/*
 * Holds one asset's recall interval as plain settable properties, keyed by the asset's uid and
 * number.
 */
using System;

namespace Metcal.Storage
{
    /// <summary>The recall interval of one asset.</summary>
    public class AssetIntervalInfo
    {
        public Guid AssetUID { get; set; }

        public string AssetNumber { get; set; }

        /// <summary>
        /// Text here, unlike the int IAsset.RecallInterval, so callers convert between them.
        /// </summary>
        public string Interval { get; set; }

        public string IntervalUnits { get; set; }
    }
}

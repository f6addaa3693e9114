using System;
using Metcal.Storage;

namespace MetConnect.Storage
{
    /// <summary>A MetConnect asset as the runtime sees it, over its database row.</summary>
    public class ConAsset : IAsset
    {
        public RaldeNor.Asset MtcAsset { get; set; }
        public string Number { get; set; }
        public string SerialNumber { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public string Description { get; set; }
        public string Mtag => MtcAsset?.nAssetUID.ToString();
        public int RecallInterval { get; set; }
        public string RecallIntervalUnits { get; set; }
        public DateTime? NextMaintDate { get; set; }
    }
}

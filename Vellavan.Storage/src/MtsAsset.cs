using System;
using Metcal.Storage;
using Vellavan.Client;

namespace Vellavan.Storage
{
    /// <summary>An asset of the asset-management server, as IAsset for the runtime.</summary>
    public class MtsAsset : IAsset
    {
        public MtsAsset(Asset asset)
        {
            MtcAsset = asset;
        }

        /// <summary>The server's asset record.</summary>
        public Asset MtcAsset { get; }

        public string Number => MtcAsset.cBarcode;

        public string SerialNumber => MtcAsset.cSerialNumber;

        public string Model => MtcAsset.cModelNumber;

        public string Manufacturer => MtcAsset.Manufacturer?.cFacilityName ?? MtcAsset.Type?.Manufacturer?.cFacilityName;

        public string Description => MtcAsset.cDescription;

        public string Mtag => MtcAsset.nAssetUID.ToString();

        /// <summary>Uid of the asset's type, as text.</summary>
        public string TypeUid => MtcAsset.nTypeUID.ToString();

        public int RecallInterval { get; set; }

        public string RecallIntervalUnits { get; set; }

        public DateTime? NextMaintDate { get; set; }
    }

    internal static class MtsAssetExtensions
    {
        /// <summary>Wraps a server asset record; null stays null.</summary>
        public static IAsset ToAsset(this Asset asset) => asset == null ? null : new MtsAsset(asset);
    }
}

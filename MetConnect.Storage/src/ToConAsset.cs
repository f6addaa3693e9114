using Metcal.Storage;

namespace MetConnect.Storage
{
    /// <summary>Converts a MetConnect asset row to the runtime's asset.</summary>
    public static class ToConAsset
    {
        /// <summary>The runtime asset over the row; null for a null row.</summary>
        public static IAsset ToAsset(RaldeNor.Asset asset)
        {
            if (asset == null)
                return null;

            return new ConAsset
            {
                MtcAsset = asset,
                Number = asset.cBarcode?.Trim(),
                SerialNumber = asset.cSerialNumber?.Trim() ?? string.Empty,
                Model = asset.cModelNumber?.Trim() ?? string.Empty,
                Manufacturer = string.Empty,
                Description = asset.cID?.Trim() ?? string.Empty
            };
        }
    }
}

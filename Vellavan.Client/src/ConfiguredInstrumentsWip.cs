namespace Vellavan.Client
{
    using System;

    /// <summary>One asset of an instrument type with its recall interval, as Remote/GetAssetIntervals returns it (JSON).</summary>
    public class ConfiguredInstrumentsWip
    {
        public Guid nAssetUID { get; set; }

        public string cBarcode { get; set; }

        public string cInterval { get; set; }

        public string cIntervalUOM { get; set; }
    }
}

using Metcal.Storage;
using Selmetra.Calibration.Metcal.Interfaces;

namespace Zaltevik
{
    /// <summary>The unit under test the runtime has selected (from the database, or by number alone without one).</summary>
    public class Asset : IRunTimeAsset
    {
        public Asset(string number)
        {
            Number = number;
        }

        public Asset(IAsset asset) : this(asset.Number)
        {
            StorageAsset = asset;
            Interval = asset.RecallInterval + " " + asset.RecallIntervalUnits;
        }

        /// <summary>The database record, or null when there is no database.</summary>
        public IAsset StorageAsset { get; private set; }
        public string Number { get; private set; }
        /// <summary>The asset's UID in the database, when known.</summary>
        public string Mtag { get; set; }
        /// <summary>Recall interval as "value unit".</summary>
        public string Interval { get; set; }
        /// <summary>The procedure the database assigns to the asset, when known.</summary>
        public string DefaultCalibrationProcedure { get; set; }

        public override string ToString() => Number;
    }
}

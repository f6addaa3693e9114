using System;
using Metcal.Storage;
using RaldeNor;

namespace MetConnect.Storage
{
    /// <summary>
    /// Builds the PointReading (and its image-url row) for one raw reading of a test point. The
    /// constructor gives both records new UIDs and the shared audit fields; TransformResult fills
    /// in the reading. Use one instance per reading.
    /// </summary>
    public class ResultsRawToPoint
    {
        public PointReading PointReading { get; private set; }
        public PointReadingImageUrls PointReadingImageUrl { get; private set; }

        public ResultsRawToPoint()
        {
            DateTime now = DateTime.UtcNow;
            PointReading = new PointReading
            {
                nPointReadingUID = Guid.NewGuid(),
                lActive = -1,
                nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                nAddUserUID = DefaultRecords.GetDefaultUserUID(),
                tAddTime = now,
                nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                nUpdateUserUID = DefaultRecords.GetDefaultUserUID(),
                tUpdateTime = now,
                tMobileTime = now
            };
            PointReadingImageUrl = new PointReadingImageUrls
            {
                nPointReadingImageUrlUID = Guid.NewGuid(),
                nPointReadingUID = PointReading.nPointReadingUID,
                lActive = -1,
                nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                nAddUserUID = DefaultRecords.GetDefaultUserUID(),
                tAddTime = now,
                nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                nUpdateUserUID = DefaultRecords.GetDefaultUserUID(),
                tUpdateTime = now,
                tMobileTime = now
            };
        }

        /// <summary>
        /// Fills the reading from the raw result: its value with unit and format, time, label,
        /// type and ordinal, for the work order's asset.
        /// </summary>
        public void TransformResult(CallSheet callSheet, ResultsRaw rawResult, Result result, int readingOrdinal, ConMetcalStorage storage)
        {
            PointReading.nAssetUID = callSheet.nAssetUID;
            PointReading.nReadingOrdinal = readingOrdinal;
            PointReading.tReadingDateTime = rawResult.ReadingTime ?? result.TestStartTime;
            PointReading.cReadingLabel = rawResult.Label;
            PointReading.cReadingType = rawResult.ReadingType;
            if (rawResult.Reading != null)
            {
                PointReading.nReading = storage.ConvertToDouble(rawResult.Reading.Number);
                PointReading.nReadingUnitUID = storage.GetOrCreateUnitUID(rawResult.Reading.UnitPrefix, rawResult.Reading.Unit);
                PointReading.nReadingFormatUID = storage.GetFormatUID(rawResult.Reading.Number);
                PointReading.cReadingUnit = (rawResult.Reading.UnitPrefix ?? string.Empty) + (rawResult.Reading.Unit ?? string.Empty);
            }
        }
    }
}

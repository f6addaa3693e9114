using System;
using Metcal.Storage;
using Vellavan.Client;

namespace Vellavan.Storage
{
    /// <summary>Maps one raw reading of a time-series result onto a point reading record.</summary>
    public class ResultsRawToPoint
    {
        public PointReading PointReading { get; } = new PointReading();

        /// <summary>
        /// Fills the reading from the raw result (its value, unit and format, label and type), numbered by
        /// readingNumber, stamped with the call sheet's asset and audit fields; without a time of its own the
        /// reading takes the result's start time.
        /// </summary>
        public void TransformResult(CallSheet calibration, ResultsRaw resultRaw, Result result, int readingNumber, MtsMetcalStorage vellavanStorage)
        {
            try
            {
                var reading = resultRaw.Reading ?? new ResultValue();
                PointReading.nAssetUID = calibration.nAssetUID;
                PointReading.nReadingOrdinal = readingNumber;
                PointReading.tReadingDateTime = resultRaw.ReadingTime ?? result.TestStartTime;
                PointReading.nReading = vellavanStorage.ConvertToDouble(reading.Number);
                PointReading.nReadingUnitUID = vellavanStorage.GetOrCreateUnitUID(reading.UnitPrefix, reading.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
                PointReading.nReadingFormatUID = vellavanStorage.GetFormatUID(reading.Number);
                PointReading.cReadingUnit = ((reading.UnitPrefix ?? string.Empty) + (reading.Unit ?? string.Empty)).ToUtf8Enc();
                PointReading.cReadingLabel = resultRaw.Label.ToUtf8Enc();
                PointReading.cReadingType = resultRaw.ReadingType.ToUtf8Enc();
                PointReading.lDeleted = 0;
                PointReading.lApproved = 0;
                PointReading.lAdded = 0;
                PointReading.nAddFacilityUID = calibration.nAddFacilityUID;
                PointReading.nAddUserUID = calibration.nAddUserUID;
                PointReading.tAddTime = calibration.tAddTime;
                PointReading.nUpdateFacilityUID = calibration.nUpdateFacilityUID;
                PointReading.nUpdateUserUID = calibration.nUpdateUserUID;
                PointReading.tUpdateTime = calibration.tUpdateTime;
                PointReading.tMobileTime = calibration.tMobileTime;
            }
            catch (Exception ex)
            {
                vellavanStorage.LogException(ex, "ResultsRawToPoint::TransformResult");
                throw;
            }
        }
    }
}

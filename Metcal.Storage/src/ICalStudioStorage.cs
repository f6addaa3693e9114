using System;

namespace Metcal.Storage
{
    /// <summary>Pushing a run's full results on to the results service of another product, with its key.</summary>
    public interface ICalStudioStorage
    {
        bool CanPushToCalStudio(string groupRunId);
        bool IsSamlAuthenticationEnabled();
        bool PushFullResultsToCalStudio(Guid groupRunId, string keyValue);
        bool ValidateCalStudioKey(string keyValue);
    }
}

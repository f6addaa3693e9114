using System;

namespace MetConnect.Storage
{
    /// <summary>A check-out package record as the mobile service API takes it.</summary>
    public class PackageHistoryDTO
    {
        public Guid PackageHistoryUid { get; set; }
        public string WorkstationName { get; set; }
        public DateTime CheckOutDateUtc { get; set; }
        public string ServerUri { get; set; }
    }
}

using System;

namespace MetConnect.Storage
{
    /// <summary>
    /// The uids of the default records every MetConnect database holds (the default facility,
    /// user and asset type); records made by the runtime are stamped with them.
    /// </summary>
    public static class DefaultRecords
    {
        private static readonly Guid DefaultFacilityUID = new Guid("00000000-0000-0000-0000-000000000001");
        private static readonly Guid DefaultUserUID = new Guid("00000000-0000-0000-0000-000000000002");
        private static readonly Guid DefaultTypeUID = new Guid("00000000-0000-0000-0000-000000000003");

        public static Guid GetDefaultFacilityUID() => DefaultFacilityUID;

        public static Guid GetDefaultUserUID() => DefaultUserUID;

        public static Guid GetDefaultTypeUID() => DefaultTypeUID;
    }
}

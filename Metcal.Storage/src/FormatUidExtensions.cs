using System;
using GuidHelper;

namespace Metcal.Storage
{
    public static class FormatUidExtensions
    {
        /// <summary>A missing (null or empty) format uid becomes the blank format, so every stored value has a format.</summary>
        public static Guid? PreventEmptyFormatUID(this Guid? formatUid) =>
            formatUid == null || formatUid == Guid.Empty ? KnownGuids.GuidFormatsBlank : formatUid;
    }
}

/*
 * Pairs call sheet result IDs with lists of asset IDs and round-trips the whole set as JSON. Each
 * entry in Links holds one result ID and its assets.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Selmetra.Calibration.DataTransfer
{
    public class SectionStandardsMapperDto
    {
        public static SectionStandardsMapperDto Deserialize(string jsonData)
        {
            SectionStandardsMapperDto obj = null;
            obj = JsonConvert.DeserializeObject<SectionStandardsMapperDto>(jsonData);
            return obj;
        }
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// The setter is private, so Newtonsoft.Json adds items to this pre-created list instead of
        /// assigning a new one. The same applies to AssetUids, so both initializers must stay.
        /// </summary>
        public List<SectionStandardsDto> Links { get; private set; } = new List<SectionStandardsDto>();
    }

    public class SectionStandardsDto
    {
        public Guid CallSheetResultUid { get; set; }
        public List<Guid> AssetUids { get; private set; } = new List<Guid>();
    }
}

/*
 * Wraps a list of extended points so test data can be written to JSON with Serialize and rebuilt
 * with the static Deserialize method.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Selmetra.Calibration.DataTransfer
{
    public class TestDataDto
    {
        public List<PointExtendedDto> Points { get; set; } = new List<PointExtendedDto>();

        public static TestDataDto Deserialize(string jsonData)
        {
            TestDataDto obj = null;
            obj = JsonConvert.DeserializeObject<TestDataDto>(jsonData);
            return obj;
        }
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}

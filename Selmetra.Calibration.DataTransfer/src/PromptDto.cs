/*
 * Carries a prompt's name, type text, notes and ordered field list as an object that can be
 * written to JSON. The static Deserialize method builds one from JSON text, and Serialize writes
 * the current instance back out through Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Selmetra.Calibration.DataTransfer
{
    public class PromptDto
    {
        public PromptDto() { }
        public PromptDto(string cPromptName, string cPromptTypeDisplay, string mNotes) : this()
        {
            this.Name = cPromptName;
            this.PromptType = cPromptTypeDisplay;
            this.Notes = mNotes;
        }
        public string Name { get; set; }
        public string PromptType { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Starts as an empty list so callers can add fields directly, since neither constructor
        /// fills it.
        /// </summary>
        public List<PromptFieldDto> Fields { get; set; } = new List<PromptFieldDto>();
        public static PromptDto Deserialize(string jsonData)
        {
            PromptDto obj = null;
            obj = JsonConvert.DeserializeObject<PromptDto>(jsonData);
            return obj;
        }
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}

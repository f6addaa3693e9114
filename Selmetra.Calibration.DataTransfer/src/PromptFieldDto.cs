/*
 * Describes one prompt field: its table and column, its variable name, its position, three integer
 * settings and two value strings. It has no JSON methods of its own and is carried inside
 * PromptDto.Fields.
 */
using System;

namespace Selmetra.Calibration.DataTransfer
{
    public class PromptFieldDto
    {
        public PromptFieldDto() { }
        public PromptFieldDto(int nOrdinal, string cTableName, string cColumnName, string cVariable, int lRequired, int lReadOnly, int lMakeBlank) : this()
        {
            this.Ordinal = nOrdinal;
            this.TableName = cTableName;
            this.ColumnName = cColumnName;
            this.Variable = cVariable;
            this.Required = lRequired;
            this.ReadOnly = lReadOnly;
            this.MakeBlank = lMakeBlank;
        }
        public int Ordinal { get; set; }
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string Variable { get; set; }
        public int Required { get; set; }
        public int ReadOnly { get; set; }
        public int MakeBlank { get; set; }
        /// <summary>
        /// The constructor sets neither value string, so both start empty rather than null.
        /// </summary>
        public string FieldValue { get; set; } = String.Empty;
        public string VariableValue { get; set; } = String.Empty;
    }

}

/*
 * Models a drop-down prompt field whose Value is free text and whose choices are held in
 * ComboItems. Reset loads the default and pads ComboItems with blank rows. PrepareForSave later
 * drops blank rows, sorts the remaining choices and, for an optional field, puts one empty choice
 * first. Reset therefore leaves blank rows in the list until PrepareForSave runs.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selmetra.Calibration.Metcal.Prompts
{
    public class ComboField : IField
    {
        public DataTypeEnum DataType     {get; set;}
        public string Label              {get; set;}
        public int Length                {get; set;} = Constants.DEFAULT_FIELD_LENGTH;
        public string Instructions       {get; set;}
        public bool IsMandatory          {get; set;}
        public object DefaultValue       {get; set;}
        public List<ComboFieldItem> ComboItems {get; set;} = new List<ComboFieldItem>();
        public string Variable           {get; set;}
        public string Value              {get; set;}
        public bool MakeBlank            {get; set;}

        public ComboField()
        {
        }

        /// <summary>
        /// DataType is not copied, so it keeps Combo, the enum's zero value; ComboItems starts
        /// empty.
        /// </summary>
        public ComboField(IField source)
        {
            DefaultValue = source.DefaultValue;
            Instructions = source.Instructions;
            IsMandatory  = source.IsMandatory;
            Label        = source.Label;
            Length       = source.Length;
            Variable     = source.Variable;
            MakeBlank    = source.MakeBlank;
        }

        public string GetValueAsString()
        {
            return this.Value;
        }

        public bool PrepareForSave()
        {
            // Works from a copy because the live list is cleared before it is refilled.
            var combos = new List<ComboFieldItem>();
            combos.AddRange(this.ComboItems);

            this.ComboItems.Clear();
            // An optional field gets a leading empty choice, so the user can leave it unselected.
            if (!IsMandatory)
                this.ComboItems.Add(new ComboFieldItem(string.Empty));
            // Choices with null, empty or whitespace text are dropped, and so are Reset's padding
            // rows. Duplicates stay. Example: an optional field with "b", "", "a" becomes "", "a",
            // "b".
            foreach (var item in combos.Where(x => !string.IsNullOrWhiteSpace(x.ComboItem)).OrderBy(x => x.ComboItem))
                this.ComboItems.Add(item);

            return true;
        }

        public void Reset()
        {
            // A null default becomes an empty string, not null.
            this.Value = $"{this.DefaultValue}";

            // Pads only while there are fewer than 50 rows. The loop runs from the current count
            // up to MAX_ROWS inclusive, so 3 existing choices get 48 blank rows, 51 in total.
            int existing = this.ComboItems.Count;
            if (existing < 50)
            {
                for (int i = existing; i <= Constants.MAX_ROWS; i++)
                {
                    this.ComboItems.Add(new ComboFieldItem());
                }
            }
        }

        public void SetValue(object value)
        {
            this.Value = $"{value}";
        }

        public bool HasValue()
        {
            return !string.IsNullOrWhiteSpace(this.Value);
        }
    }
}

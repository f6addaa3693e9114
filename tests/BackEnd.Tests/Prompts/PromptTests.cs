/*
 * Tests the prompt model and its data-transfer objects. BuildPrompt makes a post-prompt with one
 * field of each kind, and Answer fills those fields by position. The shared answered prompt is
 * used to check validation and HasValue, the JSON file round trip and the variable map read from
 * JSON. Other tests cover combo item ordering and padding, how designer rows are merged back into
 * the full field list, how legacy and foreign type names are handled, and JSON round trips of the
 * DTO classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selmetra.Calibration.DataTransfer;
using Selmetra.Calibration.Metcal.Prompts;
using Xunit;

namespace BackEnd.Tests.Prompts
{
    public class PromptTests
    {
        /// <summary>
        /// Builds nine fields in a fixed order, and all but the memo are mandatory. Answer and the
        /// designer test index them by position, with the text field at 0 and the combo at 8, so
        /// adding or reordering fields here breaks both.
        /// </summary>
        private static Prompt BuildPrompt()
        {
            var prompt = new Prompt { PromptType = PromptType.PostPrompt };
            prompt.Fields.Add(new TextField { Label = "Operator", Variable = "OPERATOR$", IsMandatory = true });
            prompt.Fields.Add(new MemoField { Label = "Notes" });
            prompt.Fields.Add(new RegExField { Label = "Serial", Variable = "SERIAL$", IsMandatory = true });
            prompt.Fields.Add(new MaskedEntryField { Label = "Phone", IsMandatory = true });
            prompt.Fields.Add(new BooleanField { Label = "Sealed", Variable = "SEALED$", IsMandatory = true });
            prompt.Fields.Add(new DateField { Label = "Due", IsMandatory = true });
            prompt.Fields.Add(new NumericField { Label = "Temp", Variable = "TEMP.", IsMandatory = true });
            prompt.Fields.Add(new NumericRangeField { Label = "Humidity", IsMandatory = true });
            prompt.Fields.Add(new ComboField { Label = "Site", Variable = "SITE$", IsMandatory = true,
                ComboItems = { new ComboFieldItem("Lab B"), new ComboFieldItem(""), new ComboFieldItem("Lab A") } });
            return prompt;
        }

        private static void Answer(Prompt prompt)
        {
            // Each value goes to the field with the same index. The memo gets an empty string and
            // stays unanswered. The boolean gets false, and the range field gets the string "45",
            // which comes back as 45m.
            var values = new object[] { "J. Smith", "", "SN-42", "555-0100", false, new DateTime(2030, 1, 2), 23.5m, "45", "Lab A" };
            for (int i = 0; i < values.Length; i++)
                prompt.Fields[i].SetValue(values[i]);
        }

        [Fact]
        public void PromptWithEveryFieldKind_SetsValidatesAndReportsHasValue()
        {
            var prompt = BuildPrompt();
            Assert.False(prompt.Validate());                   // mandatory fields still empty
            Assert.All(prompt.Fields, f => Assert.False(f.HasValue()));

            Answer(prompt);
            Assert.True(prompt.Validate());
            // A false answer is an answer; an optional empty memo is not, yet passes.
            Assert.True(prompt.Fields.OfType<BooleanField>().Single().HasValue());
            Assert.False(prompt.Fields.OfType<MemoField>().Single().HasValue());
            Assert.Equal(23.5m, prompt.Fields.OfType<NumericField>().Single().Value);
            Assert.Equal(45m, prompt.Fields.OfType<NumericRangeField>().Single().Value);

            // A number beyond decimal's range, or unparsable input, leaves no answer.
            var numeric = prompt.Fields.OfType<NumericField>().Single();
            // This has 32 digits, while decimal.MaxValue has 29, so the parse cannot succeed and
            // the field is left with no value.
            numeric.SetValue("99999999999999999999999999999999");
            Assert.Null(numeric.Value);
            Assert.False(prompt.Validate());
            // Restores an answer so that the checks below fail only for their own field.
            numeric.SetValue(1m);

            // Whitespace-only text in a mandatory regex or masked entry is no answer.
            foreach (var f in new IField[] { prompt.Fields.OfType<RegExField>().Single(), prompt.Fields.OfType<MaskedEntryField>().Single() })
            {
                f.SetValue("   ");
                Assert.False(f.HasValue());
                Assert.False(prompt.Validate());
                // Putting a real answer back lets the next field in the loop, and then the date,
                // be tested in isolation.
                f.SetValue("x");
            }
            var date = prompt.Fields.OfType<DateField>().Single();
            date.SetValue("not a date");
            Assert.False(date.HasValue());
            Assert.False(prompt.Validate());
            date.SetValue(DateTime.Today);
            // Passing again shows that every restored answer took effect.
            Assert.True(prompt.Validate());

            // Every question needs a label, answered or not.
            prompt.Fields.Add(new TextField { Label = " " });
            Assert.False(prompt.Validate());
        }

        [Fact]
        public void ComboField_PrepareForSaveAndReset()
        {
            var optional = new ComboField { ComboItems = { new ComboFieldItem("b"), new ComboFieldItem(""), new ComboFieldItem("a") } };
            optional.PrepareForSave();
            // The optional combo's items are sorted, and its empty item is kept, sorting first.
            Assert.Equal(new[] { "", "a", "b" }, optional.ComboItems.Select(x => x.ComboItem));

            var mandatory = new ComboField { IsMandatory = true, DefaultValue = "a", ComboItems = { new ComboFieldItem("b"), new ComboFieldItem("a") } };
            mandatory.PrepareForSave();
            Assert.Equal(new[] { "a", "b" }, mandatory.ComboItems.Select(x => x.ComboItem));
            // Reset puts the default back into Value and pads the item list with blank rows up to
            // MAX_ROWS + 1.
            mandatory.Reset();
            Assert.Equal("a", mandatory.Value);
            Assert.Equal(Constants.MAX_ROWS + 1, mandatory.ComboItems.Count);
            mandatory.PrepareForSave();                       // padding rows are dropped again
            Assert.Equal(2, mandatory.ComboItems.Count);
        }

        [Fact]
        public void Prompt_SerializesToFileAndBack_WithEnumsAsStrings()
        {
            // A unique temp folder keeps runs apart, and the finally block removes it even when an
            // assertion fails.
            var dir = Path.Combine(Path.GetTempPath(), "prompts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var prompt = BuildPrompt();
                Answer(prompt);
                prompt.PromptFileSpec = Path.Combine(dir, "post.json");
                Assert.True(prompt.Serialize());

                var json = File.ReadAllText(prompt.PromptFileSpec);
                // Enums are written as their names, not as numbers.
                Assert.Contains("\"PromptType\":\"PostPrompt\"", json);
                Assert.Contains("\"DataType\":\"Text\"", json);
                Assert.Contains("\"DataType\":\"Combo\"", json);

                var back = Prompt.Deserialize(json);
                Assert.Equal(PromptType.PostPrompt, back.PromptType);
                Assert.Equal(prompt.Fields.Select(f => f.GetType()), back.Fields.Select(f => f.GetType()));
                // Json.NET writes a decimal with a scale (45 comes back as 45.0), so numbers are compared by value.
                Func<IField, object> answer = f => f is NumericRangeField r ? r.Value : (object)f.GetValueAsString();
                // Answers are compared per field, in order, so a field coming back in another
                // position would also fail here.
                Assert.Equal(prompt.Fields.Select(answer), back.Fields.Select(answer));
                Assert.True(back.Validate());

                // Values are keyed by variable name. The false boolean reads back as "False", and
                // fields without a variable do not need an entry.
                var vars = Prompt.GetVariableValues(json);
                Assert.Equal("J. Smith", vars["OPERATOR$"]);
                Assert.Equal("False", vars["SEALED$"]);
                Assert.Equal("Lab A", vars["SITE$"]);
                // ReadPromptData returns one entry per field, including fields that have no
                // variable.
                Assert.Equal(prompt.Fields.Count, Prompt.ReadPromptData(json).Count);

                // A missing folder makes Serialize report failure instead of throwing.
                prompt.PromptFileSpec = Path.Combine(dir, "no", "such", "post.json");
                Assert.False(prompt.Serialize());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Designer_KeepsTheFieldsItDoesNotShow_InTheirPlaces()
        {
            var fields = BuildPrompt().Fields;
            // The designer's rows stand for the text field (label cleared: removed) and the combo
            // (turned into a text field); then a new row and the empty padding rows.
            var rows = new List<IField> { new TextField(fields[0]) { Label = " " }, new TextField(fields[8]), new TextField { Label = "Station" }, new TextField(), new TextField() };
            // The designer shows only the text and combo fields, so its rows must be merged back
            // into the full list without moving the rest.
            var saved = Zaltevik.Prompts.RuntimePrompts.WithDesignerRows(fields, rows);
            // Trace: the blank-labelled text row drops Operator. Notes through Humidity stay in
            // their original places. The combo's slot, 7 after the removal, takes the designer's
            // text row labelled Site. The new Station row is appended, and the two empty padding
            // rows are dropped.
            Assert.Equal(new[] { "Notes", "Serial", "Phone", "Sealed", "Due", "Temp", "Humidity", "Site", "Station" }, saved.Select(f => f.Label));
            // Fields the designer never showed are kept as the same instances, not copies.
            Assert.Same(fields[1], saved[0]);
            Assert.Same(rows[1], saved[7]);
        }

        [Fact]
        public void Prompt_Deserialize_ReadsOldTypeNames_AndRefusesForeignTypes()
        {
            // The type name uses the older Metcal.Prompts namespace and assembly, and it still
            // resolves to the current TextField.
            var old = "{\"Fields\":[{\"$type\":\"Metcal.Prompts.TextField, Metcal.Prompts\",\"Label\":\"Operator\",\"Value\":\"J. Smith\"}],\"PromptType\":\"PrePrompt\"}";
            var prompt = Prompt.Deserialize(old);
            Assert.NotNull(prompt);
            Assert.Equal("J. Smith", Assert.IsType<TextField>(prompt.Fields.Single()).Value);

            // A $type outside the prompt field types makes Deserialize return null, as does
            // malformed JSON. GetVariableValues likewise returns null for malformed input.
            var foreign = "{\"Fields\":[{\"$type\":\"System.IO.FileInfo, mscorlib\",\"fileName\":\"x\"}]}";
            Assert.Null(Prompt.Deserialize(foreign));
            Assert.Null(Prompt.Deserialize("{ not json"));
            Assert.Null(Prompt.GetVariableValues("{ not json"));
        }

        [Fact]
        public void Dtos_SerializeToJsonAndBack()
        {
            var promptDto = new PromptDto("Pre", "Pre-Prompt", "notes");
            // The positional arguments map to Ordinal, ColumnName, Variable, Required, ReadOnly
            // and MakeBlank, in the order checked below. The unset VariableValue comes back as an
            // empty string.
            promptDto.Fields.Add(new PromptFieldDto(1, "tCallSheet", "cTech", "TECH$", 1, 0, 1) { FieldValue = "J. Smith" });
            var promptBack = PromptDto.Deserialize(promptDto.Serialize());
            Assert.Equal("Pre-Prompt", promptBack.PromptType);
            var field = promptBack.Fields.Single();
            Assert.Equal(new object[] { 1, "cTech", "TECH$", 1, 0, 1, "J. Smith", "" },
                         new object[] { field.Ordinal, field.ColumnName, field.Variable, field.Required, field.ReadOnly, field.MakeBlank, field.FieldValue, field.VariableValue });

            var pointUid = Guid.NewGuid();
            var data = new TestDataDto();
            // Only slot 60 of the numeric extension and slot 1 of the string extension are set, so
            // the other slots and the tolerance show what happens to unset members.
            data.Points.Add(new PointExtendedDto
            {
                Point = new PointDto { nPointUID = pointUid, cPointLabel = "10 V", nUUT = 10.001, lAccredited = 1 },
                PointExNumeric = new PointExNumericDto { nPointUID = pointUid, nField060 = 1.5 },
                PointExString = new PointExStringDto { cField001 = "" },
                PointReadings = { new PointReadingDto { nPointUID = pointUid, nReading = 9.999, nReadingOrdinal = 2 } },
            });
            var dataBack = TestDataDto.Deserialize(data.Serialize());
            var point = dataBack.Points.Single();
            Assert.Equal(pointUid, point.Point.nPointUID);
            Assert.Equal(10.001, point.Point.nUUT);
            Assert.Equal(1.5, point.PointExNumeric.nField060);
            Assert.Null(point.PointExNumeric.nField001);          // an unset slot stays null, not 0
            // An empty string survives the round trip as an empty string, distinct from the null
            // of an unset slot.
            Assert.Equal("", point.PointExString.cField001);
            Assert.Null(point.PointExString.cField002);
            Assert.Null(point.PointTolerance);
            Assert.Equal(9.999, point.PointReadings.Single().nReading);

            // Lists with private setters are filled through their getters.
            var mapper = new SectionStandardsMapperDto();
            // AssetUids has no public setter, so it is filled through its getter both here and by
            // the deserializer.
            var link = new SectionStandardsDto { CallSheetResultUid = Guid.NewGuid() };
            link.AssetUids.Add(pointUid);
            mapper.Links.Add(link);
            var mapperBack = SectionStandardsMapperDto.Deserialize(mapper.Serialize());
            Assert.Equal(link.CallSheetResultUid, mapperBack.Links.Single().CallSheetResultUid);
            Assert.Equal(pointUid, mapperBack.Links.Single().AssetUids.Single());
        }
    }
}

/*
 * Holds string constants for a "Tested With" group of 5 numbered DUT entries, each with
 * manufacturer, model, options, serial number and firmware revision. Each field pairs a display
 * label with a project setting key. The description texts are shared by all five entries, one per
 * field kind, while labels and keys carry the entry number. Every member is a compile-time
 * constant, so callers copy the values in when they are built.
 */
namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Has no access modifier, so the class is internal to its assembly, and it holds only
    /// constants.
    /// </summary>
    class TestedWithPP
    {
        /// <summary>
        /// A GUID kept as a string constant. Callers that need a Guid value must parse it.
        /// </summary>
        public const string Guid = "73F29BCE-05D8-4CA0-A640-9AD2F09DC128";

        /// <summary>
        /// Group title for the section as a whole, without an entry number.
        /// </summary>
        public const string TestedWith = "Tested With";

        /// <summary>
        /// One description string per field kind, reused by all five entries, so editing one text
        /// changes the help for that field in every entry.
        /// </summary>
        public const string TestedWithManfDescr =  "The manufacturer of the DUT this package was tested with.";
        public const string TestedWithModelDescr = "The model of the DUT this package was tested with.";
        public const string TestedWithOptionsDescr = "The options of the DUT this package was tested with.";
        public const string TestedWithSnDescr = "The serial number of the DUT this package was tested with.";
        public const string TestedWithFwDescr = "The firmware revision of the DUT this package was tested with.";

        /// <summary>
        /// Per-entry category title. It is not zero-padded, which sorts correctly as text only
        /// while there are at most 9 entries.
        /// </summary>
        public const string TestedWith1 = "Tested With 1";

        public const string TestedWith1Manf = "Tested With 1 Manufacturer";
        /// <summary>
        /// Each label constant is followed by a Setting constant that holds the project key. Keys
        /// follow TestedWithN plus the field plus Setting, here TestedWith1ManfSetting.
        /// </summary>
        public const string TestedWith1ManfSetting = "TestedWith1ManfSetting";

        public const string TestedWith1Model = "Tested With 1 Model";
        /// <summary>
        /// Unlike the Standard keys on the references page, model keys here keep the word Model, as
        /// in TestedWith1ModelSetting.
        /// </summary>
        public const string TestedWith1ModelSetting = "TestedWith1ModelSetting";

        public const string TestedWith1Options = "Tested With 1 Options";
        public const string TestedWith1OptionsSetting = "TestedWith1OptionsSetting";

        public const string TestedWith1Sn = "Tested With 1 Serial Number";
        public const string TestedWith1SnSetting = "TestedWith1SnSetting";

        public const string TestedWith1Fw = "Tested With 1 Firmware Revision";
        public const string TestedWith1FwSetting = "TestedWith1FwSetting";

        public const string TestedWith2 = "Tested With 2";

        public const string TestedWith2Manf = "Tested With 2 Manufacturer";
        public const string TestedWith2ManfSetting = "TestedWith2ManfSetting";

        public const string TestedWith2Model = "Tested With 2 Model";
        public const string TestedWith2ModelSetting = "TestedWith2ModelSetting";

        public const string TestedWith2Options = "Tested With 2 Options";
        public const string TestedWith2OptionsSetting = "TestedWith2OptionsSetting";

        public const string TestedWith2Sn = "Tested With 2 Serial Number";
        public const string TestedWith2SnSetting = "TestedWith2SnSetting";

        public const string TestedWith2Fw = "Tested With 2 Firmware Revision";
        public const string TestedWith2FwSetting = "TestedWith2FwSetting";

        public const string TestedWith3 = "Tested With 3";

        public const string TestedWith3Manf = "Tested With 3 Manufacturer";
        public const string TestedWith3ManfSetting = "TestedWith3ManfSetting";

        public const string TestedWith3Model = "Tested With 3 Model";
        public const string TestedWith3ModelSetting = "TestedWith3ModelSetting";

        public const string TestedWith3Options = "Tested With 3 Options";
        public const string TestedWith3OptionsSetting = "TestedWith3OptionsSetting";

        public const string TestedWith3Sn = "Tested With 3 Serial Number";
        public const string TestedWith3SnSetting = "TestedWith3SnSetting";

        public const string TestedWith3Fw = "Tested With 3 Firmware Revision";
        public const string TestedWith3FwSetting = "TestedWith3FwSetting";

        public const string TestedWith4 = "Tested With 4";

        public const string TestedWith4Manf = "Tested With 4 Manufacturer";
        public const string TestedWith4ManfSetting = "TestedWith4ManfSetting";

        public const string TestedWith4Model = "Tested With 4 Model";
        public const string TestedWith4ModelSetting = "TestedWith4ModelSetting";

        public const string TestedWith4Options = "Tested With 4 Options";
        public const string TestedWith4OptionsSetting = "TestedWith4OptionsSetting";

        public const string TestedWith4Sn = "Tested With 4 Serial Number";
        public const string TestedWith4SnSetting = "TestedWith4SnSetting";

        public const string TestedWith4Fw = "Tested With 4 Firmware Revision";
        public const string TestedWith4FwSetting = "TestedWith4FwSetting";

        public const string TestedWith5 = "Tested With 5";

        public const string TestedWith5Manf = "Tested With 5 Manufacturer";
        public const string TestedWith5ManfSetting = "TestedWith5ManfSetting";

        public const string TestedWith5Model = "Tested With 5 Model";
        public const string TestedWith5ModelSetting = "TestedWith5ModelSetting";

        public const string TestedWith5Options = "Tested With 5 Options";
        public const string TestedWith5OptionsSetting = "TestedWith5OptionsSetting";

        public const string TestedWith5Sn = "Tested With 5 Serial Number";
        public const string TestedWith5SnSetting = "TestedWith5SnSetting";

        public const string TestedWith5Fw = "Tested With 5 Firmware Revision";
        /// <summary>
        /// Entry 5's firmware key ends the set. A sixth entry would need all eleven of its own
        /// constants: the entry title plus five label and key pairs.
        /// </summary>
        public const string TestedWith5FwSetting = "TestedWith5FwSetting";
    }
}

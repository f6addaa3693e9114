/*
 * Holds only compile-time string constants: one GUID string, two description texts for a DUT's
 * model and manufacturer, and five strings for each of 25 numbered DUT slots. Each slot N has a
 * display label, a manufacturer label, a model label, and two setting names, one for manufacturer
 * and one for model. The class has no methods and no state. Callers pick a slot's strings by
 * member name, and every slot repeats the same five-member pattern with only the number changed.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using System.ComponentModel;
using System.Security.Permissions;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Internal, so these constants are visible only inside this assembly. Because they are const,
    /// each value is copied into every place that uses it at compile time, so a changed value
    /// reaches those places only after they are rebuilt.
    /// </summary>
    internal class InstrPP
    {
        /// <summary>
        /// A GUID in its usual hyphenated text form. It is kept as a string constant so it can
        /// appear wherever C# requires a constant expression, such as an attribute argument.
        /// </summary>
        public const string Guid = "b283b7cf-9d23-421c-8d3c-29ee16592c3e";

        /// <summary>
        /// One model description with no slot number in it, so the same text can serve the model
        /// entry of any of the 25 slots.
        /// </summary>
        public const string UutModelDescr = "The model of the DUT supported by this package.";

        /// <summary>
        /// Manufacturer counterpart of the model description above, likewise with no slot number.
        /// </summary>
        public const string UutManfDescr = "The manufacturer of the DUT supported by this package.";

        /// <summary>
        /// Slot labels are zero-padded to two digits, so in a plain string sort "DUT 09" comes
        /// before "DUT 10". Without padding, "DUT 10" would sort before "DUT 2".
        /// </summary>
        public const string Uut1 = "DUT 01";

        /// <summary>
        /// Manufacturer and model labels are not padded. For example, "DUT 10 Manufacturer" sorts
        /// before "DUT 2 Manufacturer", so these labels do not follow the slot labels' numeric
        /// order.
        /// </summary>
        public const string Uut1Manf = "DUT 1 Manufacturer";

        /// <summary>
        /// Setting names are space-free identifiers, separate from the display labels. This one
        /// carries "Manf" in its text, which keeps it apart from the model setting name of the same
        /// slot.
        /// </summary>
        public const string Uut1ManfSetting = "Uut1ManfSetting";
        public const string Uut1Model = "DUT 1 Model";
        /// <summary>
        /// The stored text is "Uut1Setting", with no "Model" in it, even though the member is named
        /// Uut1ModelSetting. Any code that matches settings by their text must use this exact
        /// value; renaming the member leaves the text unchanged.
        /// </summary>
        public const string Uut1ModelSetting = "Uut1Setting";
        /// <summary>
        /// Slot 2 repeats slot 1's five-member pattern with the number changed, including the model
        /// setting name that has no "Model" in its text.
        /// </summary>
        public const string Uut2 = "DUT 02";
        public const string Uut2Manf = "DUT 2 Manufacturer";
        public const string Uut2ManfSetting = "Uut2ManfSetting";
        public const string Uut2Model = "DUT 2 Model";
        public const string Uut2ModelSetting = "Uut2Setting";
        public const string Uut3 = "DUT 03";
        public const string Uut3Manf = "DUT 3 Manufacturer";
        public const string Uut3ManfSetting = "Uut3ManfSetting";
        public const string Uut3Model = "DUT 3 Model";
        public const string Uut3ModelSetting = "Uut3Setting";
        public const string Uut4 = "DUT 04";
        public const string Uut4Manf = "DUT 4 Manufacturer";
        public const string Uut4ManfSetting = "Uut4ManfSetting";
        public const string Uut4Model = "DUT 4 Model";
        public const string Uut4ModelSetting = "Uut4Setting";
        public const string Uut5 = "DUT 05";
        public const string Uut5Manf = "DUT 5 Manufacturer";
        public const string Uut5ManfSetting = "Uut5ManfSetting";
        public const string Uut5Model = "DUT 5 Model";
        public const string Uut5ModelSetting = "Uut5Setting";
        public const string Uut6 = "DUT 06";
        public const string Uut6Manf = "DUT 6 Manufacturer";
        public const string Uut6ManfSetting = "Uut6ManfSetting";
        public const string Uut6Model = "DUT 6 Model";
        public const string Uut6ModelSetting = "Uut6Setting";
        public const string Uut7 = "DUT 07";
        public const string Uut7Manf = "DUT 7 Manufacturer";
        public const string Uut7ManfSetting = "Uut7ManfSetting";
        public const string Uut7Model = "DUT 7 Model";
        public const string Uut7ModelSetting = "Uut7Setting";
        public const string Uut8 = "DUT 08";
        public const string Uut8Manf = "DUT 8 Manufacturer";
        public const string Uut8ManfSetting = "Uut8ManfSetting";
        public const string Uut8Model = "DUT 8 Model";
        public const string Uut8ModelSetting = "Uut8Setting";
        public const string Uut9 = "DUT 09";
        public const string Uut9Manf = "DUT 9 Manufacturer";
        public const string Uut9ManfSetting = "Uut9ManfSetting";
        public const string Uut9Model = "DUT 9 Model";
        public const string Uut9ModelSetting = "Uut9Setting";
        /// <summary>
        /// From slot 10 on, the label has two real digits, so it keeps the same width as the padded
        /// "DUT 01" to "DUT 09" without needing a leading zero.
        /// </summary>
        public const string Uut10 = "DUT 10";
        public const string Uut10Manf = "DUT 10 Manufacturer";
        public const string Uut10ManfSetting = "Uut10ManfSetting";
        public const string Uut10Model = "DUT 10 Model";
        public const string Uut10ModelSetting = "Uut10Setting";
        public const string Uut11 = "DUT 11";
        public const string Uut11Manf = "DUT 11 Manufacturer";
        public const string Uut11ManfSetting = "Uut11ManfSetting";
        public const string Uut11Model = "DUT 11 Model";
        public const string Uut11ModelSetting = "Uut11Setting";
        public const string Uut12 = "DUT 12";
        public const string Uut12Manf = "DUT 12 Manufacturer";
        public const string Uut12ManfSetting = "Uut12ManfSetting";
        public const string Uut12Model = "DUT 12 Model";
        public const string Uut12ModelSetting = "Uut12Setting";
        public const string Uut13 = "DUT 13";
        public const string Uut13Manf = "DUT 13 Manufacturer";
        public const string Uut13ManfSetting = "Uut13ManfSetting";
        public const string Uut13Model = "DUT 13 Model";
        public const string Uut13ModelSetting = "Uut13Setting";
        public const string Uut14 = "DUT 14";
        public const string Uut14Manf = "DUT 14 Manufacturer";
        public const string Uut14ManfSetting = "Uut14ManfSetting";
        public const string Uut14Model = "DUT 14 Model";
        public const string Uut14ModelSetting = "Uut14Setting";
        public const string Uut15 = "DUT 15";
        public const string Uut15Manf = "DUT 15 Manufacturer";
        public const string Uut15ManfSetting = "Uut15ManfSetting";
        public const string Uut15Model = "DUT 15 Model";
        public const string Uut15ModelSetting = "Uut15Setting";
        public const string Uut16 = "DUT 16";
        public const string Uut16Manf = "DUT 16 Manufacturer";
        public const string Uut16ManfSetting = "Uut16ManfSetting";
        public const string Uut16Model = "DUT 16 Model";
        public const string Uut16ModelSetting = "Uut16Setting";
        public const string Uut17 = "DUT 17";
        public const string Uut17Manf = "DUT 17 Manufacturer";
        public const string Uut17ManfSetting = "Uut17ManfSetting";
        public const string Uut17Model = "DUT 17 Model";
        public const string Uut17ModelSetting = "Uut17Setting";
        public const string Uut18 = "DUT 18";
        public const string Uut18Manf = "DUT 18 Manufacturer";
        public const string Uut18ManfSetting = "Uut18ManfSetting";
        public const string Uut18Model = "DUT 18 Model";
        public const string Uut18ModelSetting = "Uut18Setting";
        public const string Uut19 = "DUT 19";
        public const string Uut19Manf = "DUT 19 Manufacturer";
        public const string Uut19ManfSetting = "Uut19ManfSetting";
        public const string Uut19Model = "DUT 19 Model";
        public const string Uut19ModelSetting = "Uut19Setting";
        public const string Uut20 = "DUT 20";
        public const string Uut20Manf = "DUT 20 Manufacturer";
        public const string Uut20ManfSetting = "Uut20ManfSetting";
        public const string Uut20Model = "DUT 20 Model";
        public const string Uut20ModelSetting = "Uut20Setting";
        public const string Uut21 = "DUT 21";
        public const string Uut21Manf = "DUT 21 Manufacturer";
        public const string Uut21ManfSetting = "Uut21ManfSetting";
        public const string Uut21Model = "DUT 21 Model";
        public const string Uut21ModelSetting = "Uut21Setting";
        public const string Uut22 = "DUT 22";
        public const string Uut22Manf = "DUT 22 Manufacturer";
        public const string Uut22ManfSetting = "Uut22ManfSetting";
        public const string Uut22Model = "DUT 22 Model";
        public const string Uut22ModelSetting = "Uut22Setting";
        public const string Uut23 = "DUT 23";
        public const string Uut23Manf = "DUT 23 Manufacturer";
        public const string Uut23ManfSetting = "Uut23ManfSetting";
        public const string Uut23Model = "DUT 23 Model";
        public const string Uut23ModelSetting = "Uut23Setting";
        public const string Uut24 = "DUT 24";
        public const string Uut24Manf = "DUT 24 Manufacturer";
        public const string Uut24ManfSetting = "Uut24ManfSetting";
        public const string Uut24Model = "DUT 24 Model";
        public const string Uut24ModelSetting = "Uut24Setting";
        /// <summary>
        /// Slot 25 is the last one. Slots run from 1 to 25 with no gaps, giving 125 per-slot
        /// constants plus the GUID and the two descriptions.
        /// </summary>
        public const string Uut25 = "DUT 25";
        public const string Uut25Manf = "DUT 25 Manufacturer";
        public const string Uut25ManfSetting = "Uut25ManfSetting";
        public const string Uut25Model = "DUT 25 Model";
        public const string Uut25ModelSetting = "Uut25Setting";
    }
}

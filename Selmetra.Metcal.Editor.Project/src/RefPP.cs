/*
 * Holds string constants for twenty-five reference standards, each described by a manufacturer and
 * a model. For each index n there is a group caption, captions for the manufacturer and model
 * entries, and the keys under which those two values are stored. The two description strings are
 * shared by all twenty-five references. All members are const, so they can serve as attribute
 * arguments, as PackagePP's constants do on the package page.
 */
namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Its keys follow two patterns. Manufacturer keys read StandardNManfSetting, while model keys
    /// read StandardNSetting, without the word Model, so code that builds keys from an index has to
    /// follow each pattern separately.
    /// </summary>
    internal class RefPP
    {
        /// <summary>
        /// Has the same shape as PackagePP.Guid, which PackagePropertyPage passes to its Guid
        /// attribute.
        /// </summary>
        public const string Guid = "0b3f9752-fcb8-4a7f-b5b4-defc60e29d4a";

        /// <summary>
        /// These descriptions are shared by every reference; only the per-reference captions carry
        /// the index.
        /// </summary>
        public const string StandardModelDescr = "The model of the reference used by this package.";
        public const string StandardManfDescr = "The manufacturer of the reference used by this package.";

        // Reference 01
        public const string Standard1 = "Reference 01";
        /// <summary>
        /// Captions use the unpadded index, such as Reference 1 Manufacturer, while group captions
        /// like Standard1 are padded to Reference 01. Compared as text, Reference 02 sorts before
        /// Reference 10, whereas Reference 2 would sort after it.
        /// </summary>
        public const string Standard1Manf = "Reference 1 Manufacturer";
        /// <summary>
        /// Stored key for the first manufacturer; renaming any Setting value stops values already
        /// saved in existing projects from being found under it.
        /// </summary>
        public const string Standard1ManfSetting = "Standard1ManfSetting";
        public const string Standard1Model = "Reference 1 Model";
        /// <summary>
        /// This model key has no Model in its text, so it differs from the constant's own name,
        /// Standard1ModelSetting.
        /// </summary>
        public const string Standard1ModelSetting = "Standard1Setting";

        // Reference 02
        public const string Standard2 = "Reference 02";
        /// <summary>
        /// Group 2 repeats group 1's layout with index 2, and every later group follows the same
        /// five-constant layout.
        /// </summary>
        public const string Standard2Manf = "Reference 2 Manufacturer";
        public const string Standard2ManfSetting = "Standard2ManfSetting";
        public const string Standard2Model = "Reference 2 Model";
        /// <summary>
        /// The model key again omits Model and ends in Setting, as in group 1.
        /// </summary>
        public const string Standard2ModelSetting = "Standard2Setting";

        // Reference 03
        public const string Standard3 = "Reference 03";
        public const string Standard3Manf = "Reference 3 Manufacturer";
        public const string Standard3ManfSetting = "Standard3ManfSetting";
        public const string Standard3Model = "Reference 3 Model";
        public const string Standard3ModelSetting = "Standard3Setting";

        // Reference 04
        public const string Standard4 = "Reference 04";
        public const string Standard4Manf = "Reference 4 Manufacturer";
        public const string Standard4ManfSetting = "Standard4ManfSetting";
        public const string Standard4Model = "Reference 4 Model";
        public const string Standard4ModelSetting = "Standard4Setting";

        // Reference 05
        public const string Standard5 = "Reference 05";
        public const string Standard5Manf = "Reference 5 Manufacturer";
        public const string Standard5ManfSetting = "Standard5ManfSetting";
        public const string Standard5Model = "Reference 5 Model";
        public const string Standard5ModelSetting = "Standard5Setting";

        // Reference 06
        public const string Standard6 = "Reference 06";
        public const string Standard6Manf = "Reference 6 Manufacturer";
        public const string Standard6ManfSetting = "Standard6ManfSetting";
        public const string Standard6Model = "Reference 6 Model";
        public const string Standard6ModelSetting = "Standard6Setting";

        // Reference 07
        public const string Standard7 = "Reference 07";
        public const string Standard7Manf = "Reference 7 Manufacturer";
        public const string Standard7ManfSetting = "Standard7ManfSetting";
        public const string Standard7Model = "Reference 7 Model";
        public const string Standard7ModelSetting = "Standard7Setting";

        // Reference 08
        public const string Standard8 = "Reference 08";
        public const string Standard8Manf = "Reference 8 Manufacturer";
        public const string Standard8ManfSetting = "Standard8ManfSetting";
        public const string Standard8Model = "Reference 8 Model";
        public const string Standard8ModelSetting = "Standard8Setting";

        // Reference 09
        public const string Standard9 = "Reference 09";
        public const string Standard9Manf = "Reference 9 Manufacturer";
        public const string Standard9ManfSetting = "Standard9ManfSetting";
        public const string Standard9Model = "Reference 9 Model";
        public const string Standard9ModelSetting = "Standard9Setting";

        // Reference 10
        public const string Standard10 = "Reference 10";
        /// <summary>
        /// From index 10 on, the group caption needs no leading zero. Captions and keys keep the
        /// same patterns as the one-digit groups.
        /// </summary>
        public const string Standard10Manf = "Reference 10 Manufacturer";
        /// <summary>
        /// Two-digit keys such as Standard10ManfSetting start with the text Standard1, so matching
        /// keys by prefix rather than by whole string would mix up index 1 with indexes 10 to 19.
        /// </summary>
        public const string Standard10ManfSetting = "Standard10ManfSetting";
        /// <summary>
        /// The same prefix overlap holds for model keys: Standard1Setting and Standard10Setting
        /// share the leading text Standard1.
        /// </summary>
        public const string Standard10Model = "Reference 10 Model";
        public const string Standard10ModelSetting = "Standard10Setting";

        // Reference 11
        public const string Standard11 = "Reference 11";
        public const string Standard11Manf = "Reference 11 Manufacturer";
        public const string Standard11ManfSetting = "Standard11ManfSetting";
        public const string Standard11Model = "Reference 11 Model";
        public const string Standard11ModelSetting = "Standard11Setting";

        // Reference 12
        public const string Standard12 = "Reference 12";
        public const string Standard12Manf = "Reference 12 Manufacturer";
        public const string Standard12ManfSetting = "Standard12ManfSetting";
        public const string Standard12Model = "Reference 12 Model";
        public const string Standard12ModelSetting = "Standard12Setting";

        // Reference 13
        public const string Standard13 = "Reference 13";
        public const string Standard13Manf = "Reference 13 Manufacturer";
        public const string Standard13ManfSetting = "Standard13ManfSetting";
        public const string Standard13Model = "Reference 13 Model";
        public const string Standard13ModelSetting = "Standard13Setting";

        // Reference 14
        public const string Standard14 = "Reference 14";
        public const string Standard14Manf = "Reference 14 Manufacturer";
        public const string Standard14ManfSetting = "Standard14ManfSetting";
        public const string Standard14Model = "Reference 14 Model";
        public const string Standard14ModelSetting = "Standard14Setting";

        // Reference 15
        public const string Standard15 = "Reference 15";
        public const string Standard15Manf = "Reference 15 Manufacturer";
        public const string Standard15ManfSetting = "Standard15ManfSetting";
        public const string Standard15Model = "Reference 15 Model";
        public const string Standard15ModelSetting = "Standard15Setting";

        // Reference 16
        public const string Standard16 = "Reference 16";
        public const string Standard16Manf = "Reference 16 Manufacturer";
        public const string Standard16ManfSetting = "Standard16ManfSetting";
        public const string Standard16Model = "Reference 16 Model";
        public const string Standard16ModelSetting = "Standard16Setting";

        // Reference 17
        public const string Standard17 = "Reference 17";
        public const string Standard17Manf = "Reference 17 Manufacturer";
        public const string Standard17ManfSetting = "Standard17ManfSetting";
        public const string Standard17Model = "Reference 17 Model";
        public const string Standard17ModelSetting = "Standard17Setting";

        // Reference 18
        public const string Standard18 = "Reference 18";
        public const string Standard18Manf = "Reference 18 Manufacturer";
        public const string Standard18ManfSetting = "Standard18ManfSetting";
        public const string Standard18Model = "Reference 18 Model";
        public const string Standard18ModelSetting = "Standard18Setting";

        // Reference 19
        public const string Standard19 = "Reference 19";
        public const string Standard19Manf = "Reference 19 Manufacturer";
        public const string Standard19ManfSetting = "Standard19ManfSetting";
        public const string Standard19Model = "Reference 19 Model";
        public const string Standard19ModelSetting = "Standard19Setting";

        // Reference 20
        public const string Standard20 = "Reference 20";
        /// <summary>
        /// Keys contain no spaces, unlike the captions, which are display text only and are not
        /// used as storage keys.
        /// </summary>
        public const string Standard20Manf = "Reference 20 Manufacturer";
        public const string Standard20ManfSetting = "Standard20ManfSetting";
        public const string Standard20Model = "Reference 20 Model";
        public const string Standard20ModelSetting = "Standard20Setting";

        // Reference 21
        public const string Standard21 = "Reference 21";
        public const string Standard21Manf = "Reference 21 Manufacturer";
        public const string Standard21ManfSetting = "Standard21ManfSetting";
        public const string Standard21Model = "Reference 21 Model";
        public const string Standard21ModelSetting = "Standard21Setting";

        // Reference 22
        public const string Standard22 = "Reference 22";
        public const string Standard22Manf = "Reference 22 Manufacturer";
        public const string Standard22ManfSetting = "Standard22ManfSetting";
        public const string Standard22Model = "Reference 22 Model";
        public const string Standard22ModelSetting = "Standard22Setting";

        // Reference 23
        public const string Standard23 = "Reference 23";
        public const string Standard23Manf = "Reference 23 Manufacturer";
        public const string Standard23ManfSetting = "Standard23ManfSetting";
        public const string Standard23Model = "Reference 23 Model";
        public const string Standard23ModelSetting = "Standard23Setting";

        // Reference 24
        public const string Standard24 = "Reference 24";
        public const string Standard24Manf = "Reference 24 Manufacturer";
        public const string Standard24ManfSetting = "Standard24ManfSetting";
        public const string Standard24Model = "Reference 24 Model";
        public const string Standard24ModelSetting = "Standard24Setting";

        // Reference 25
        public const string Standard25 = "Reference 25";
        /// <summary>
        /// Index 25 is the last group defined, so a twenty-sixth reference would need a new group
        /// of five constants here.
        /// </summary>
        public const string Standard25Manf = "Reference 25 Manufacturer";
        public const string Standard25ManfSetting = "Standard25ManfSetting";
        public const string Standard25Model = "Reference 25 Model";
        /// <summary>
        /// Last model key, Standard25Setting, which keeps the StandardNSetting pattern without
        /// Model.
        /// </summary>
        public const string Standard25ModelSetting = "Standard25Setting";
    }
}

/*
 * Exposes a manufacturer and a model string for each of twenty-five DUT slots on a project
 * property page and stores them as project properties. BindProperties copies each stored value
 * into its backing field. The property grid then reads and edits those fields through the public
 * properties, and every setter raises IsDirty so the page reports pending edits. ApplyChanges
 * writes all fifty fields back under the same keys and clears IsDirty. Load and save must use
 * identical key strings: a key spelled differently in one of the two methods saves under one name
 * and loads from another, so that slot's value would not come back on the next load.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// The Guid attribute fixes the COM class identity of this page, and ComVisible exposes the
    /// class to COM; anything that refers to the page by this GUID has to change together with it.
    /// </summary>
    [Guid("b283b7cf-9d23-421c-8d3c-29ee16592c3e")]
    [ComVisible(true)]
    public class InstrumentsPropertyPage : SettingsPage
    {
        #region Private Fields

        /// <summary>
        /// Backing fields for the grid properties, one manufacturer and one model per slot; they
        /// start null and hold whatever BindProperties loaded or the user typed until ApplyChanges
        /// hands them to the project.
        /// </summary>
        private string uut1Manf;
        private string uut1Model;
        private string uut2Manf;
        private string uut2Model;
        private string uut3Manf;
        private string uut3Model;
        private string uut4Manf;
        private string uut4Model;
        private string uut5Manf;
        private string uut5Model;
        private string uut6Manf;
        private string uut6Model;
        private string uut7Manf;
        private string uut7Model;
        private string uut8Manf;
        private string uut8Model;
        private string uut9Manf;
        private string uut9Model;
        private string uut10Manf;
        private string uut10Model;
        private string uut11Manf;
        private string uut11Model;
        private string uut12Manf;
        private string uut12Model;
        private string uut13Manf;
        private string uut13Model;
        private string uut14Manf;
        private string uut14Model;
        private string uut15Manf;
        private string uut15Model;
        private string uut16Manf;
        private string uut16Model;
        private string uut17Manf;
        private string uut17Model;
        private string uut18Manf;
        private string uut18Model;
        private string uut19Manf;
        private string uut19Model;
        private string uut20Manf;
        private string uut20Model;
        private string uut21Manf;
        private string uut21Model;
        private string uut22Manf;
        private string uut22Model;
        private string uut23Manf;
        private string uut23Model;
        private string uut24Manf;
        private string uut24Model;
        private string uut25Manf;
        /// <summary>
        /// Slot 25 is the highest: the fields, the properties and both persistence methods all stop
        /// here, so these names make up the full set of values this page reads and writes.
        /// </summary>
        private string uut25Model;

        #endregion

        /// <summary>
        /// The constructor touches no project state; values arrive only when BindProperties runs
        /// and reads them through ProjectMgr.
        /// </summary>
        public InstrumentsPropertyPage()
        {
            // SettingsPage reports Name as the page caption, so this text is the title the user
            // sees rather than a key used for storage.
            Name = "DUTs Supported";
        }

        /// <summary>
        /// Categories are zero-padded so that an alphabetical sort keeps slots in numeric order:
        /// with "DUT 1" and "DUT 10", text order would place 10 through 19 right after 1 and before
        /// 2, while "DUT 01" sorts before "DUT 02" and both sort before "DUT 10". Every category
        /// from 01 to 25 uses this form.
        /// </summary>
        [Category("DUT 01")]
        [DisplayName("DUT 1 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut1Manf
        {
            // Returns the field unchanged, including null when BindProperties got no value for
            // this key.
            get { return uut1Manf; }
            set { 
                // There is no check for null, empty text or an unchanged value: assigning the same
                // string again still marks the page dirty, and empty or null text is stored and
                // later saved as is.
                uut1Manf = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// When the grid sorts entries alphabetically within a category, "DUT 1 Manufacturer" comes
        /// before "DUT 1 Model" because "Ma" precedes "Mo", so each slot lists its manufacturer
        /// first.
        /// </summary>
        [Category("DUT 01")]
        [DisplayName("DUT 1 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut1Model
        {
            // The getter serves the current field, so after an edit the grid shows the new text
            // even though nothing has reached the project yet.
            get { return uut1Model; }
            set
            {
                // Model values are stored under keys such as "Uut1Setting", with no "Model" in the
                // name. BindProperties and ApplyChanges both use that spelling. Renaming the key,
                // even in both methods, would stop values already saved in existing projects from
                // loading.
                uut1Model = value;
                // IsDirty is the page's signal to its host that it holds unsaved edits; a setter
                // that skipped it would leave the change sitting in the field with nothing marking
                // the page for saving.
                IsDirty = true;
            }
        }

        /// <summary>
        /// Each slot repeats one pattern: two properties sharing a category, two private fields,
        /// two reads in BindProperties and two writes in ApplyChanges. Adding or renumbering a slot
        /// means changing all of these places with the same number.
        /// </summary>
        [Category("DUT 02")]
        [DisplayName("DUT 2 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut2Manf
        {
            get { return uut2Manf; }
            set
            {
                uut2Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 02")]
        [DisplayName("DUT 2 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut2Model
        {
            get { return uut2Model; }
            set
            {
                // The slot number in the key, field, property and category must agree; a mismatch
                // would show one slot's stored model under another slot's heading.
                uut2Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 03")]
        [DisplayName("DUT 3 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut3Manf
        {
            get { return uut3Manf; }
            set
            {
                uut3Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 03")]
        [DisplayName("DUT 3 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut3Model
        {
            get { return uut3Model; }
            set
            {
                uut3Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Grouping uses the exact category text: a slot's manufacturer and model appear together
        /// only because both carry "DUT 04", and writing "DUT 4" on one of them would split the
        /// slot across two headings.
        /// </summary>
        [Category("DUT 04")]
        [DisplayName("DUT 4 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut4Manf
        {
            get { return uut4Manf; }
            set
            {
                uut4Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 04")]
        [DisplayName("DUT 4 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut4Model
        {
            get { return uut4Model; }
            set
            {
                uut4Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// The Description text is the same for every manufacturer entry, and likewise for every
        /// model entry, so the help pane does not name the slot; only the category and display name
        /// carry the slot number.
        /// </summary>
        [Category("DUT 05")]
        [DisplayName("DUT 5 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut5Manf
        {
            get { return uut5Manf; }
            set
            {
                uut5Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 05")]
        [DisplayName("DUT 5 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut5Model
        {
            get { return uut5Model; }
            set
            {
                uut5Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Only categories are padded; display names such as "DUT 6 Manufacturer" stay unpadded
        /// because each one sits under its own category and is compared only with its model
        /// partner.
        /// </summary>
        [Category("DUT 06")]
        [DisplayName("DUT 6 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut6Manf
        {
            get { return uut6Manf; }
            set
            {
                uut6Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 06")]
        [DisplayName("DUT 6 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut6Model
        {
            get { return uut6Model; }
            set
            {
                uut6Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Both accessors are public, which lets the grid offer the value for editing; LicenseGuid
        /// in LicensingPropertyPage has a getter only and shows up read-only.
        /// </summary>
        [Category("DUT 07")]
        [DisplayName("DUT 7 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut7Manf
        {
            get { return uut7Manf; }
            set
            {
                // Text is kept verbatim: leading or trailing spaces typed in the grid are stored
                // and saved with the value.
                uut7Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 07")]
        [DisplayName("DUT 7 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut7Model
        {
            get { return uut7Model; }
            set
            {
                uut7Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Until ApplyChanges runs, the project still holds the old value for this key; a grid edit
        /// changes only this field and the dirty flag.
        /// </summary>
        [Category("DUT 08")]
        [DisplayName("DUT 8 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut8Manf
        {
            get { return uut8Manf; }
            set
            {
                uut8Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 08")]
        [DisplayName("DUT 8 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut8Model
        {
            get { return uut8Model; }
            set
            {
                uut8Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 09")]
        [DisplayName("DUT 9 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut9Manf
        {
            get { return uut9Manf; }
            set
            {
                uut9Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 09")]
        [DisplayName("DUT 9 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut9Model
        {
            get { return uut9Model; }
            set
            {
                uut9Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// This is the first two-digit slot. From here the numbers need no padding, and "DUT 10"
        /// still sorts after "DUT 09" because "1" follows "0" at the first differing character.
        /// </summary>
        [Category("DUT 10")]
        [DisplayName("DUT 10 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut10Manf
        {
            get { return uut10Manf; }
            set
            {
                uut10Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 10")]
        [DisplayName("DUT 10 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut10Model
        {
            get { return uut10Model; }
            set
            {
                uut10Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 11")]
        [DisplayName("DUT 11 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut11Manf
        {
            get { return uut11Manf; }
            set
            {
                uut11Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 11")]
        [DisplayName("DUT 11 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut11Model
        {
            get { return uut11Model; }
            set
            {
                uut11Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 12")]
        [DisplayName("DUT 12 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut12Manf
        {
            get { return uut12Manf; }
            set
            {
                uut12Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 12")]
        [DisplayName("DUT 12 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut12Model
        {
            get { return uut12Model; }
            set
            {
                uut12Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Calling BindProperties again overwrites this field with the stored value, and
        /// BindProperties itself does not touch IsDirty, so an unapplied edit is lost on reload.
        /// </summary>
        [Category("DUT 13")]
        [DisplayName("DUT 13 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut13Manf
        {
            get { return uut13Manf; }
            set
            {
                uut13Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 13")]
        [DisplayName("DUT 13 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut13Model
        {
            get { return uut13Model; }
            set
            {
                uut13Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 14")]
        [DisplayName("DUT 14 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut14Manf
        {
            get { return uut14Manf; }
            set
            {
                uut14Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 14")]
        [DisplayName("DUT 14 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut14Model
        {
            get { return uut14Model; }
            set
            {
                uut14Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Nothing here converts null to empty text or back, so code reading these properties has
        /// to accept both null and empty strings.
        /// </summary>
        [Category("DUT 15")]
        [DisplayName("DUT 15 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut15Manf
        {
            get { return uut15Manf; }
            set
            {
                uut15Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 15")]
        [DisplayName("DUT 15 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut15Model
        {
            get { return uut15Model; }
            set
            {
                uut15Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 16")]
        [DisplayName("DUT 16 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut16Manf
        {
            get { return uut16Manf; }
            set
            {
                uut16Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 16")]
        [DisplayName("DUT 16 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut16Model
        {
            get { return uut16Model; }
            set
            {
                uut16Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Setters raise no PropertyChanged or other event; the dirty flag is the only side effect
        /// of an assignment.
        /// </summary>
        [Category("DUT 17")]
        [DisplayName("DUT 17 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut17Manf
        {
            get { return uut17Manf; }
            set
            {
                uut17Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 17")]
        [DisplayName("DUT 17 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut17Model
        {
            get { return uut17Model; }
            set
            {
                uut17Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 18")]
        [DisplayName("DUT 18 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut18Manf
        {
            get { return uut18Manf; }
            set
            {
                uut18Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 18")]
        [DisplayName("DUT 18 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut18Model
        {
            get { return uut18Model; }
            set
            {
                uut18Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Slots are independent: nothing requires them to be filled in order, so slot 19 can hold
        /// a value while slots 1 to 18 are empty, and every slot is still saved.
        /// </summary>
        [Category("DUT 19")]
        [DisplayName("DUT 19 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut19Manf
        {
            get { return uut19Manf; }
            set
            {
                uut19Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 19")]
        [DisplayName("DUT 19 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut19Model
        {
            get { return uut19Model; }
            set
            {
                uut19Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 20")]
        [DisplayName("DUT 20 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut20Manf
        {
            get { return uut20Manf; }
            set
            {
                uut20Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 20")]
        [DisplayName("DUT 20 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut20Model
        {
            get { return uut20Model; }
            set
            {
                uut20Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Manufacturer and model are not linked: setting one leaves the other untouched, so a slot
        /// can be saved with a manufacturer and no model, or the reverse.
        /// </summary>
        [Category("DUT 21")]
        [DisplayName("DUT 21 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut21Manf
        {
            get { return uut21Manf; }
            set
            {
                uut21Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 21")]
        [DisplayName("DUT 21 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut21Model
        {
            get { return uut21Model; }
            set
            {
                uut21Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 22")]
        [DisplayName("DUT 22 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut22Manf
        {
            get { return uut22Manf; }
            set
            {
                uut22Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 22")]
        [DisplayName("DUT 22 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut22Model
        {
            get { return uut22Model; }
            set
            {
                uut22Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// This slot's keys are "Uut23ManfSetting" and "Uut23Setting". The prefix "Uut2" matches
        /// slots 2 and 20 to 25 alike, so a text search for one slot's key needs the full number
        /// and the suffix.
        /// </summary>
        [Category("DUT 23")]
        [DisplayName("DUT 23 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut23Manf
        {
            get { return uut23Manf; }
            set
            {
                uut23Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 23")]
        [DisplayName("DUT 23 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut23Model
        {
            get { return uut23Model; }
            set
            {
                uut23Model = value;
                IsDirty = true;
            }
        }

        [Category("DUT 24")]
        [DisplayName("DUT 24 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut24Manf
        {
            get { return uut24Manf; }
            set
            {
                uut24Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 24")]
        [DisplayName("DUT 24 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut24Model
        {
            get { return uut24Model; }
            set
            {
                uut24Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Two-digit padding holds only below slot 100: a category "DUT 100" would sort between
        /// "DUT 10" and "DUT 11".
        /// </summary>
        [Category("DUT 25")]
        [DisplayName("DUT 25 Manufacturer")]
        [Description("The manufacturer of the DUT supported by this package.")]
        public string Uut25Manf
        {
            get { return uut25Manf; }
            set
            {
                uut25Manf = value;
                IsDirty = true;
            }
        }

        [Category("DUT 25")]
        [DisplayName("DUT 25 Model")]
        [Description("The model of the DUT supported by this package.")]
        public string Uut25Model
        {
            get { return uut25Model; }
            set
            {
                uut25Model = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Loads every stored value straight into the backing fields rather than through the public
        /// properties, so loading does not raise IsDirty; going through the setters would mark the
        /// page dirty every time it opens.
        /// </summary>
        protected override void BindProperties()
        {
            // Every read here passes true as the second argument, while LicensingPropertyPage
            // passes false. In MPF's ProjectNode that parameter says whether the cached property
            // value is reset before reading.
            uut1Manf = ProjectMgr.GetProjectProperty("Uut1ManfSetting", true);
            // Reads come in pairs, manufacturer then model, in slot order. Each line assigns only
            // its own field, so the order does not affect the result, but it matches ApplyChanges
            // line for line, which makes the two easy to compare.
            uut1Model = ProjectMgr.GetProjectProperty("Uut1Setting", true);
            uut2Manf = ProjectMgr.GetProjectProperty("Uut2ManfSetting", true);
            uut2Model = ProjectMgr.GetProjectProperty("Uut2Setting", true);
            uut3Manf = ProjectMgr.GetProjectProperty("Uut3ManfSetting", true);
            uut3Model = ProjectMgr.GetProjectProperty("Uut3Setting", true);
            uut4Manf = ProjectMgr.GetProjectProperty("Uut4ManfSetting", true);
            uut4Model = ProjectMgr.GetProjectProperty("Uut4Setting", true);
            uut5Manf = ProjectMgr.GetProjectProperty("Uut5ManfSetting", true);
            uut5Model = ProjectMgr.GetProjectProperty("Uut5Setting", true);
            uut6Manf = ProjectMgr.GetProjectProperty("Uut6ManfSetting", true);
            uut6Model = ProjectMgr.GetProjectProperty("Uut6Setting", true);
            uut7Manf = ProjectMgr.GetProjectProperty("Uut7ManfSetting", true);
            uut7Model = ProjectMgr.GetProjectProperty("Uut7Setting", true);
            uut8Manf = ProjectMgr.GetProjectProperty("Uut8ManfSetting", true);
            uut8Model = ProjectMgr.GetProjectProperty("Uut8Setting", true);
            uut9Manf = ProjectMgr.GetProjectProperty("Uut9ManfSetting", true);
            uut9Model = ProjectMgr.GetProjectProperty("Uut9Setting", true);
            uut10Manf = ProjectMgr.GetProjectProperty("Uut10ManfSetting", true);
            uut10Model = ProjectMgr.GetProjectProperty("Uut10Setting", true);
            uut11Manf = ProjectMgr.GetProjectProperty("Uut11ManfSetting", true);
            uut11Model = ProjectMgr.GetProjectProperty("Uut11Setting", true);
            uut12Manf = ProjectMgr.GetProjectProperty("Uut12ManfSetting", true);
            uut12Model = ProjectMgr.GetProjectProperty("Uut12Setting", true);
            uut13Manf = ProjectMgr.GetProjectProperty("Uut13ManfSetting", true);
            uut13Model = ProjectMgr.GetProjectProperty("Uut13Setting", true);
            uut14Manf = ProjectMgr.GetProjectProperty("Uut14ManfSetting", true);
            uut14Model = ProjectMgr.GetProjectProperty("Uut14Setting", true);
            uut15Manf = ProjectMgr.GetProjectProperty("Uut15ManfSetting", true);
            uut15Model = ProjectMgr.GetProjectProperty("Uut15Setting", true);
            uut16Manf = ProjectMgr.GetProjectProperty("Uut16ManfSetting", true);
            uut16Model = ProjectMgr.GetProjectProperty("Uut16Setting", true);
            uut17Manf = ProjectMgr.GetProjectProperty("Uut17ManfSetting", true);
            uut17Model = ProjectMgr.GetProjectProperty("Uut17Setting", true);
            uut18Manf = ProjectMgr.GetProjectProperty("Uut18ManfSetting", true);
            uut18Model = ProjectMgr.GetProjectProperty("Uut18Setting", true);
            uut19Manf = ProjectMgr.GetProjectProperty("Uut19ManfSetting", true);
            uut19Model = ProjectMgr.GetProjectProperty("Uut19Setting", true);
            uut20Manf = ProjectMgr.GetProjectProperty("Uut20ManfSetting", true);
            uut20Model = ProjectMgr.GetProjectProperty("Uut20Setting", true);
            uut21Manf = ProjectMgr.GetProjectProperty("Uut21ManfSetting", true);
            uut21Model = ProjectMgr.GetProjectProperty("Uut21Setting", true);
            uut22Manf = ProjectMgr.GetProjectProperty("Uut22ManfSetting", true);
            uut22Model = ProjectMgr.GetProjectProperty("Uut22Setting", true);
            uut23Manf = ProjectMgr.GetProjectProperty("Uut23ManfSetting", true);
            uut23Model = ProjectMgr.GetProjectProperty("Uut23Setting", true);
            uut24Manf = ProjectMgr.GetProjectProperty("Uut24ManfSetting", true);
            uut24Model = ProjectMgr.GetProjectProperty("Uut24Setting", true);
            uut25Manf = ProjectMgr.GetProjectProperty("Uut25ManfSetting", true);
            // Every field is overwritten on each call, even when the project has no value for its
            // key, so no earlier edit survives a reload.
            uut25Model = ProjectMgr.GetProjectProperty("Uut25Setting", true);
        }

        /// <summary>
        /// Writes every slot on each apply, changed or not, so the project receives all fifty keys;
        /// a slot that was never edited is written back with the value BindProperties read.
        /// </summary>
        protected override int ApplyChanges()
        {
            // If SetProjectProperty throws partway through, the keys before it are already
            // written, and the steps that clear IsDirty and return S_OK are skipped, so the page
            // stays dirty.
            ProjectMgr.SetProjectProperty("Uut1ManfSetting", uut1Manf);
            ProjectMgr.SetProjectProperty("Uut1Setting", uut1Model);
            ProjectMgr.SetProjectProperty("Uut2ManfSetting", uut2Manf);
            ProjectMgr.SetProjectProperty("Uut2Setting", uut2Model);
            ProjectMgr.SetProjectProperty("Uut3ManfSetting", uut3Manf);
            ProjectMgr.SetProjectProperty("Uut3Setting", uut3Model);
            ProjectMgr.SetProjectProperty("Uut4ManfSetting", uut4Manf);
            ProjectMgr.SetProjectProperty("Uut4Setting", uut4Model);
            ProjectMgr.SetProjectProperty("Uut5ManfSetting", uut5Manf);
            ProjectMgr.SetProjectProperty("Uut5Setting", uut5Model);
            ProjectMgr.SetProjectProperty("Uut6ManfSetting", uut6Manf);
            ProjectMgr.SetProjectProperty("Uut6Setting", uut6Model);
            ProjectMgr.SetProjectProperty("Uut7ManfSetting", uut7Manf);
            ProjectMgr.SetProjectProperty("Uut7Setting", uut7Model);
            ProjectMgr.SetProjectProperty("Uut8ManfSetting", uut8Manf);
            ProjectMgr.SetProjectProperty("Uut8Setting", uut8Model);
            ProjectMgr.SetProjectProperty("Uut9ManfSetting", uut9Manf);
            ProjectMgr.SetProjectProperty("Uut9Setting", uut9Model);
            ProjectMgr.SetProjectProperty("Uut10ManfSetting", uut10Manf);
            ProjectMgr.SetProjectProperty("Uut10Setting", uut10Model);
            ProjectMgr.SetProjectProperty("Uut11ManfSetting", uut11Manf);
            ProjectMgr.SetProjectProperty("Uut11Setting", uut11Model);
            ProjectMgr.SetProjectProperty("Uut12ManfSetting", uut12Manf);
            ProjectMgr.SetProjectProperty("Uut12Setting", uut12Model);
            ProjectMgr.SetProjectProperty("Uut13ManfSetting", uut13Manf);
            ProjectMgr.SetProjectProperty("Uut13Setting", uut13Model);
            ProjectMgr.SetProjectProperty("Uut14ManfSetting", uut14Manf);
            ProjectMgr.SetProjectProperty("Uut14Setting", uut14Model);
            ProjectMgr.SetProjectProperty("Uut15ManfSetting", uut15Manf);
            ProjectMgr.SetProjectProperty("Uut15Setting", uut15Model);
            ProjectMgr.SetProjectProperty("Uut16ManfSetting", uut16Manf);
            ProjectMgr.SetProjectProperty("Uut16Setting", uut16Model);
            ProjectMgr.SetProjectProperty("Uut17ManfSetting", uut17Manf);
            ProjectMgr.SetProjectProperty("Uut17Setting", uut17Model);
            ProjectMgr.SetProjectProperty("Uut18ManfSetting", uut18Manf);
            ProjectMgr.SetProjectProperty("Uut18Setting", uut18Model);
            ProjectMgr.SetProjectProperty("Uut19ManfSetting", uut19Manf);
            ProjectMgr.SetProjectProperty("Uut19Setting", uut19Model);
            ProjectMgr.SetProjectProperty("Uut20ManfSetting", uut20Manf);
            ProjectMgr.SetProjectProperty("Uut20Setting", uut20Model);
            ProjectMgr.SetProjectProperty("Uut21ManfSetting", uut21Manf);
            ProjectMgr.SetProjectProperty("Uut21Setting", uut21Model);
            ProjectMgr.SetProjectProperty("Uut22ManfSetting", uut22Manf);
            ProjectMgr.SetProjectProperty("Uut22Setting", uut22Model);
            ProjectMgr.SetProjectProperty("Uut23ManfSetting", uut23Manf);
            ProjectMgr.SetProjectProperty("Uut23Setting", uut23Model);
            ProjectMgr.SetProjectProperty("Uut24ManfSetting", uut24Manf);
            ProjectMgr.SetProjectProperty("Uut24Setting", uut24Model);
            ProjectMgr.SetProjectProperty("Uut25ManfSetting", uut25Manf);
            ProjectMgr.SetProjectProperty("Uut25Setting", uut25Model);

            // IsDirty is cleared only after every write has gone through, so the page reports
            // clean only once all fields have been handed to the project.
            IsDirty = false;
            // S_OK is returned in every case that reaches this point; no value is checked before
            // saving, so empty or null text is accepted.
            return VSConstants.S_OK;
        }
    }
}

/*
 * Shows 25 reference slots, each with a manufacturer and a model string, as editable properties on
 * a Visual Studio project settings page. BindProperties reads all 50 values from the project into
 * private fields, and the property grid then reads and writes those fields through the public
 * properties. Each setter marks the page dirty. ApplyChanges writes every field back to the
 * project and clears the flag. The fields are the only state shared between these steps, so a
 * value the user edits reaches the project only when ApplyChanges runs after it.
 */
namespace Selmetra.Metcal.Editor.Project
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Project;

    /// <summary>
    /// ComVisible exposes the page to COM, and the fixed Guid gives it a stable class identifier.
    /// Changing the Guid gives the page a new COM identity, so anything that registers or looks up
    /// the page by the old value no longer finds it.
    /// </summary>
    [ComVisible(true), Guid("0b3f9752-fcb8-4a7f-b5b4-defc60e29d4a")]
    public class ReferencesPropertyPage : SettingsPage
    {
        /// <summary>
        /// Each of the 50 fields caches one project property for the length of an edit session. The
        /// fields are assigned only by BindProperties and by the matching public setters, and
        /// ApplyChanges reads them back. A field stays null until BindProperties runs.
        /// </summary>
        private string standard1Manf;
        /// <summary>
        /// The model fields pair with the manufacturer fields by slot number, but their project
        /// keys drop the word Model, so this one maps to Standard1Setting.
        /// </summary>
        private string standard1Model;
        private string standard2Manf;
        private string standard2Model;
        private string standard3Manf;
        private string standard3Model;
        private string standard4Manf;
        private string standard4Model;
        private string standard5Manf;
        private string standard5Model;
        private string standard6Manf;
        private string standard6Model;
        private string standard7Manf;
        private string standard7Model;
        private string standard8Manf;
        private string standard8Model;
        private string standard9Manf;
        private string standard9Model;
        private string standard10Manf;
        private string standard10Model;
        private string standard11Manf;
        private string standard11Model;
        private string standard12Manf;
        private string standard12Model;
        private string standard13Manf;
        private string standard13Model;
        private string standard14Manf;
        private string standard14Model;
        private string standard15Manf;
        private string standard15Model;
        private string standard16Manf;
        private string standard16Model;
        private string standard17Manf;
        private string standard17Model;
        private string standard18Manf;
        private string standard18Model;
        private string standard19Manf;
        private string standard19Model;
        private string standard20Manf;
        private string standard20Model;
        private string standard21Manf;
        private string standard21Model;
        private string standard22Manf;
        private string standard22Model;
        private string standard23Manf;
        private string standard23Model;
        private string standard24Manf;
        private string standard24Model;
        private string standard25Manf;
        private string standard25Model;

        /// <summary>
        /// The base constructor runs first. This body only sets the page name, so every field still
        /// holds null here.
        /// </summary>
        public ReferencesPropertyPage() : base()
        {
            // The base class takes this Name as the page's name. It is a plain literal, so
            // renaming the page means editing it here.
            this.Name = "References Used";
        }

        /// <summary>
        /// PropertyGrid reads these System.ComponentModel attributes. Category sets the group
        /// heading, DisplayName sets the row label and Description sets the help text. The slot
        /// number is zero-padded because the grid sorts categories as text, so "Reference 1",
        /// "Reference 10", "Reference 2" would appear out of order, while "Reference 01",
        /// "Reference 02" … "Reference 10" sort correctly.
        /// </summary>
        [Category("Reference 01")]
        [DisplayName("Reference 1 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard1Manf
        {
            // Returns the cached field, not the live project value. Changes made to the project
            // file outside this page appear only after BindProperties runs again.
            get { return this.standard1Manf; }
            set
            {
                // Any string is stored as given, including null or empty. Nothing is trimmed or
                // checked here.
                this.standard1Manf = value;
                // IsDirty is set on every assignment, even when the new value equals the old one.
                // Writing the same text back still marks the page dirty and causes ApplyChanges to
                // rewrite all 50 keys.
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Has the same shape as the manufacturer property above, but its backing key is
        /// Standard1Setting rather than a name ending in ModelSetting. Renaming the key would leave
        /// existing projects' stored values unread.
        /// </summary>
        [Category("Reference 01")]
        [DisplayName("Reference 1 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard1Model
        {
            get { return this.standard1Model; }
            set
            {
                // Like every setter here, it stores the value first and then raises the dirty
                // flag. The page therefore never reports dirty while still holding the old value.
                this.standard1Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 2 manufacturer. BindProperties and ApplyChanges move it through the project key
        /// Standard2ManfSetting.
        /// </summary>
        [Category("Reference 02")]
        [DisplayName("Reference 2 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard2Manf
        {
            get { return this.standard2Manf; }
            set
            {
                this.standard2Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 2 model, stored under the key Standard2Setting.
        /// </summary>
        [Category("Reference 02")]
        [DisplayName("Reference 2 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard2Model
        {
            get { return this.standard2Model; }
            set
            {
                this.standard2Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 3 manufacturer, stored under Standard3ManfSetting. The category string groups it
        /// with the model row below.
        /// </summary>
        [Category("Reference 03")]
        [DisplayName("Reference 3 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard3Manf
        {
            get { return this.standard3Manf; }
            set
            {
                this.standard3Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 3 model, mapped to Standard3Setting.
        /// </summary>
        [Category("Reference 03")]
        [DisplayName("Reference 3 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard3Model
        {
            get { return this.standard3Model; }
            set
            {
                this.standard3Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 4 manufacturer, key Standard4ManfSetting.
        /// </summary>
        [Category("Reference 04")]
        [DisplayName("Reference 4 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard4Manf
        {
            get { return this.standard4Manf; }
            set
            {
                this.standard4Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 4 model, key Standard4Setting.
        /// </summary>
        [Category("Reference 04")]
        [DisplayName("Reference 4 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard4Model
        {
            get { return this.standard4Model; }
            set
            {
                this.standard4Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 5 manufacturer, key Standard5ManfSetting.
        /// </summary>
        [Category("Reference 05")]
        [DisplayName("Reference 5 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard5Manf
        {
            get { return this.standard5Manf; }
            set
            {
                this.standard5Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 5 model, key Standard5Setting.
        /// </summary>
        [Category("Reference 05")]
        [DisplayName("Reference 5 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard5Model
        {
            get { return this.standard5Model; }
            set
            {
                this.standard5Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 6 manufacturer, key Standard6ManfSetting.
        /// </summary>
        [Category("Reference 06")]
        [DisplayName("Reference 6 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard6Manf
        {
            get { return this.standard6Manf; }
            set
            {
                this.standard6Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 6 model, key Standard6Setting.
        /// </summary>
        [Category("Reference 06")]
        [DisplayName("Reference 6 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard6Model
        {
            get { return this.standard6Model; }
            set
            {
                this.standard6Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 7 manufacturer, key Standard7ManfSetting.
        /// </summary>
        [Category("Reference 07")]
        [DisplayName("Reference 7 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard7Manf
        {
            get { return this.standard7Manf; }
            set
            {
                this.standard7Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 7 model, key Standard7Setting.
        /// </summary>
        [Category("Reference 07")]
        [DisplayName("Reference 7 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard7Model
        {
            get { return this.standard7Model; }
            set
            {
                this.standard7Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 8 manufacturer, key Standard8ManfSetting.
        /// </summary>
        [Category("Reference 08")]
        [DisplayName("Reference 8 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard8Manf
        {
            get { return this.standard8Manf; }
            set
            {
                this.standard8Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 8 model, key Standard8Setting.
        /// </summary>
        [Category("Reference 08")]
        [DisplayName("Reference 8 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard8Model
        {
            get { return this.standard8Model; }
            set
            {
                this.standard8Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 9 manufacturer, key Standard9ManfSetting. The category is "Reference 09" so it
        /// sorts before "Reference 10".
        /// </summary>
        [Category("Reference 09")]
        [DisplayName("Reference 9 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard9Manf
        {
            get { return this.standard9Manf; }
            set
            {
                this.standard9Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 9 model, key Standard9Setting.
        /// </summary>
        [Category("Reference 09")]
        [DisplayName("Reference 9 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard9Model
        {
            get { return this.standard9Model; }
            set
            {
                this.standard9Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// From slot 10 on, the category needs no leading zero. "Reference 10" still sorts after
        /// "Reference 09" because '1' comes after '0' at the same position. The project key is
        /// Standard10ManfSetting.
        /// </summary>
        [Category("Reference 10")]
        [DisplayName("Reference 10 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard10Manf
        {
            get { return this.standard10Manf; }
            set
            {
                this.standard10Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 10 model, key Standard10Setting.
        /// </summary>
        [Category("Reference 10")]
        [DisplayName("Reference 10 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard10Model
        {
            get { return this.standard10Model; }
            set
            {
                this.standard10Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 11 manufacturer, key Standard11ManfSetting.
        /// </summary>
        [Category("Reference 11")]
        [DisplayName("Reference 11 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard11Manf
        {
            get { return this.standard11Manf; }
            set
            {
                this.standard11Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 11 model, key Standard11Setting.
        /// </summary>
        [Category("Reference 11")]
        [DisplayName("Reference 11 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard11Model
        {
            get { return this.standard11Model; }
            set
            {
                this.standard11Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 12 manufacturer, key Standard12ManfSetting.
        /// </summary>
        [Category("Reference 12")]
        [DisplayName("Reference 12 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard12Manf
        {
            get { return this.standard12Manf; }
            set
            {
                this.standard12Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 12 model, key Standard12Setting.
        /// </summary>
        [Category("Reference 12")]
        [DisplayName("Reference 12 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard12Model
        {
            get { return this.standard12Model; }
            set
            {
                this.standard12Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 13 manufacturer, key Standard13ManfSetting.
        /// </summary>
        [Category("Reference 13")]
        [DisplayName("Reference 13 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard13Manf
        {
            get { return this.standard13Manf; }
            set
            {
                this.standard13Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 13 model, key Standard13Setting.
        /// </summary>
        [Category("Reference 13")]
        [DisplayName("Reference 13 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard13Model
        {
            get { return this.standard13Model; }
            set
            {
                this.standard13Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 14 manufacturer, key Standard14ManfSetting.
        /// </summary>
        [Category("Reference 14")]
        [DisplayName("Reference 14 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard14Manf
        {
            get { return this.standard14Manf; }
            set
            {
                this.standard14Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 14 model, key Standard14Setting.
        /// </summary>
        [Category("Reference 14")]
        [DisplayName("Reference 14 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard14Model
        {
            get { return this.standard14Model; }
            set
            {
                this.standard14Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 15 manufacturer, key Standard15ManfSetting.
        /// </summary>
        [Category("Reference 15")]
        [DisplayName("Reference 15 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard15Manf
        {
            get { return this.standard15Manf; }
            set
            {
                this.standard15Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 15 model, key Standard15Setting.
        /// </summary>
        [Category("Reference 15")]
        [DisplayName("Reference 15 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard15Model
        {
            get { return this.standard15Model; }
            set
            {
                this.standard15Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 16 manufacturer, key Standard16ManfSetting.
        /// </summary>
        [Category("Reference 16")]
        [DisplayName("Reference 16 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard16Manf
        {
            get { return this.standard16Manf; }
            set
            {
                this.standard16Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 16 model, key Standard16Setting.
        /// </summary>
        [Category("Reference 16")]
        [DisplayName("Reference 16 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard16Model
        {
            get { return this.standard16Model; }
            set
            {
                this.standard16Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 17 manufacturer, key Standard17ManfSetting.
        /// </summary>
        [Category("Reference 17")]
        [DisplayName("Reference 17 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard17Manf
        {
            get { return this.standard17Manf; }
            set
            {
                this.standard17Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 17 model, key Standard17Setting.
        /// </summary>
        [Category("Reference 17")]
        [DisplayName("Reference 17 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard17Model
        {
            get { return this.standard17Model; }
            set
            {
                this.standard17Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 18 manufacturer, key Standard18ManfSetting.
        /// </summary>
        [Category("Reference 18")]
        [DisplayName("Reference 18 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard18Manf
        {
            get { return this.standard18Manf; }
            set
            {
                this.standard18Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 18 model, key Standard18Setting.
        /// </summary>
        [Category("Reference 18")]
        [DisplayName("Reference 18 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard18Model
        {
            get { return this.standard18Model; }
            set
            {
                this.standard18Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 19 manufacturer, key Standard19ManfSetting.
        /// </summary>
        [Category("Reference 19")]
        [DisplayName("Reference 19 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard19Manf
        {
            get { return this.standard19Manf; }
            set
            {
                this.standard19Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 19 model, key Standard19Setting.
        /// </summary>
        [Category("Reference 19")]
        [DisplayName("Reference 19 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard19Model
        {
            get { return this.standard19Model; }
            set
            {
                this.standard19Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 20 manufacturer, key Standard20ManfSetting.
        /// </summary>
        [Category("Reference 20")]
        [DisplayName("Reference 20 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard20Manf
        {
            get { return this.standard20Manf; }
            set
            {
                this.standard20Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 20 model, key Standard20Setting.
        /// </summary>
        [Category("Reference 20")]
        [DisplayName("Reference 20 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard20Model
        {
            get { return this.standard20Model; }
            set
            {
                this.standard20Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 21 manufacturer, key Standard21ManfSetting.
        /// </summary>
        [Category("Reference 21")]
        [DisplayName("Reference 21 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard21Manf
        {
            get { return this.standard21Manf; }
            set
            {
                this.standard21Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 21 model, key Standard21Setting.
        /// </summary>
        [Category("Reference 21")]
        [DisplayName("Reference 21 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard21Model
        {
            get { return this.standard21Model; }
            set
            {
                this.standard21Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 22 manufacturer, key Standard22ManfSetting.
        /// </summary>
        [Category("Reference 22")]
        [DisplayName("Reference 22 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard22Manf
        {
            get { return this.standard22Manf; }
            set
            {
                this.standard22Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 22 model, key Standard22Setting.
        /// </summary>
        [Category("Reference 22")]
        [DisplayName("Reference 22 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard22Model
        {
            get { return this.standard22Model; }
            set
            {
                this.standard22Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 23 manufacturer, key Standard23ManfSetting.
        /// </summary>
        [Category("Reference 23")]
        [DisplayName("Reference 23 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard23Manf
        {
            get { return this.standard23Manf; }
            set
            {
                this.standard23Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 23 model, key Standard23Setting.
        /// </summary>
        [Category("Reference 23")]
        [DisplayName("Reference 23 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard23Model
        {
            get { return this.standard23Model; }
            set
            {
                this.standard23Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 24 manufacturer, key Standard24ManfSetting.
        /// </summary>
        [Category("Reference 24")]
        [DisplayName("Reference 24 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard24Manf
        {
            get { return this.standard24Manf; }
            set
            {
                this.standard24Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 24 model, key Standard24Setting.
        /// </summary>
        [Category("Reference 24")]
        [DisplayName("Reference 24 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard24Model
        {
            get { return this.standard24Model; }
            set
            {
                this.standard24Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 25 is the last slot, with key Standard25ManfSetting. A 26th slot would need a new
        /// field pair, a property pair with "Reference 26" attributes, and one line each in
        /// BindProperties and ApplyChanges. Missing any one of these leaves a value that is shown
        /// but never loaded or saved.
        /// </summary>
        [Category("Reference 25")]
        [DisplayName("Reference 25 Manufacturer")]
        [Description("The manufacturer of the reference used by this package.")]
        public string Standard25Manf
        {
            get { return this.standard25Manf; }
            set
            {
                this.standard25Manf = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Slot 25 model, key Standard25Setting.
        /// </summary>
        [Category("Reference 25")]
        [DisplayName("Reference 25 Model")]
        [Description("The model of the reference used by this package.")]
        public string Standard25Model
        {
            // Returns the field exactly as BindProperties or the last setter left it.
            get { return this.standard25Model; }
            set
            {
                // As with the other 49 setters, this only changes the cache. The project is not
                // touched until ApplyChanges.
                this.standard25Model = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Fills all 50 fields from the project, in slot order, manufacturer before model. It
        /// assigns the fields directly instead of going through the properties. Because of that,
        /// loading never sets IsDirty, and a freshly bound page is not reported as changed.
        /// </summary>
        protected override void BindProperties()
        {
            // Each key string here must match, character for character, the one written in
            // ApplyChanges. Otherwise a saved value would not be read back on the next bind.
            this.standard1Manf = this.ProjectMgr.GetProjectProperty("Standard1ManfSetting", true);
            // The model read uses the key without Model, Standard1Setting, the same key that
            // ApplyChanges writes.
            this.standard1Model = this.ProjectMgr.GetProjectProperty("Standard1Setting", true);
            this.standard2Manf = this.ProjectMgr.GetProjectProperty("Standard2ManfSetting", true);
            this.standard2Model = this.ProjectMgr.GetProjectProperty("Standard2Setting", true);
            this.standard3Manf = this.ProjectMgr.GetProjectProperty("Standard3ManfSetting", true);
            this.standard3Model = this.ProjectMgr.GetProjectProperty("Standard3Setting", true);
            this.standard4Manf = this.ProjectMgr.GetProjectProperty("Standard4ManfSetting", true);
            this.standard4Model = this.ProjectMgr.GetProjectProperty("Standard4Setting", true);
            this.standard5Manf = this.ProjectMgr.GetProjectProperty("Standard5ManfSetting", true);
            this.standard5Model = this.ProjectMgr.GetProjectProperty("Standard5Setting", true);
            this.standard6Manf = this.ProjectMgr.GetProjectProperty("Standard6ManfSetting", true);
            this.standard6Model = this.ProjectMgr.GetProjectProperty("Standard6Setting", true);
            this.standard7Manf = this.ProjectMgr.GetProjectProperty("Standard7ManfSetting", true);
            this.standard7Model = this.ProjectMgr.GetProjectProperty("Standard7Setting", true);
            this.standard8Manf = this.ProjectMgr.GetProjectProperty("Standard8ManfSetting", true);
            this.standard8Model = this.ProjectMgr.GetProjectProperty("Standard8Setting", true);
            this.standard9Manf = this.ProjectMgr.GetProjectProperty("Standard9ManfSetting", true);
            this.standard9Model = this.ProjectMgr.GetProjectProperty("Standard9Setting", true);
            this.standard10Manf = this.ProjectMgr.GetProjectProperty("Standard10ManfSetting", true);
            this.standard10Model = this.ProjectMgr.GetProjectProperty("Standard10Setting", true);
            this.standard11Manf = this.ProjectMgr.GetProjectProperty("Standard11ManfSetting", true);
            this.standard11Model = this.ProjectMgr.GetProjectProperty("Standard11Setting", true);
            this.standard12Manf = this.ProjectMgr.GetProjectProperty("Standard12ManfSetting", true);
            this.standard12Model = this.ProjectMgr.GetProjectProperty("Standard12Setting", true);
            this.standard13Manf = this.ProjectMgr.GetProjectProperty("Standard13ManfSetting", true);
            this.standard13Model = this.ProjectMgr.GetProjectProperty("Standard13Setting", true);
            this.standard14Manf = this.ProjectMgr.GetProjectProperty("Standard14ManfSetting", true);
            this.standard14Model = this.ProjectMgr.GetProjectProperty("Standard14Setting", true);
            this.standard15Manf = this.ProjectMgr.GetProjectProperty("Standard15ManfSetting", true);
            this.standard15Model = this.ProjectMgr.GetProjectProperty("Standard15Setting", true);
            this.standard16Manf = this.ProjectMgr.GetProjectProperty("Standard16ManfSetting", true);
            this.standard16Model = this.ProjectMgr.GetProjectProperty("Standard16Setting", true);
            this.standard17Manf = this.ProjectMgr.GetProjectProperty("Standard17ManfSetting", true);
            this.standard17Model = this.ProjectMgr.GetProjectProperty("Standard17Setting", true);
            this.standard18Manf = this.ProjectMgr.GetProjectProperty("Standard18ManfSetting", true);
            this.standard18Model = this.ProjectMgr.GetProjectProperty("Standard18Setting", true);
            this.standard19Manf = this.ProjectMgr.GetProjectProperty("Standard19ManfSetting", true);
            this.standard19Model = this.ProjectMgr.GetProjectProperty("Standard19Setting", true);
            this.standard20Manf = this.ProjectMgr.GetProjectProperty("Standard20ManfSetting", true);
            this.standard20Model = this.ProjectMgr.GetProjectProperty("Standard20Setting", true);
            this.standard21Manf = this.ProjectMgr.GetProjectProperty("Standard21ManfSetting", true);
            this.standard21Model = this.ProjectMgr.GetProjectProperty("Standard21Setting", true);
            this.standard22Manf = this.ProjectMgr.GetProjectProperty("Standard22ManfSetting", true);
            this.standard22Model = this.ProjectMgr.GetProjectProperty("Standard22Setting", true);
            this.standard23Manf = this.ProjectMgr.GetProjectProperty("Standard23ManfSetting", true);
            this.standard23Model = this.ProjectMgr.GetProjectProperty("Standard23Setting", true);
            this.standard24Manf = this.ProjectMgr.GetProjectProperty("Standard24ManfSetting", true);
            this.standard24Model = this.ProjectMgr.GetProjectProperty("Standard24Setting", true);
            this.standard25Manf = this.ProjectMgr.GetProjectProperty("Standard25ManfSetting", true);
            // After this last read, all 50 fields mirror the project. Nothing here clears IsDirty,
            // so a flag left set by earlier edits remains.
            this.standard25Model = this.ProjectMgr.GetProjectProperty("Standard25Setting", true);
        }

        /// <summary>
        /// Writes every field back to the project whether or not its slot was edited. For example,
        /// changing only the slot 3 model still issues 50 SetProjectProperty calls. Fields that
        /// were never bound are passed as null.
        /// </summary>
        protected override int ApplyChanges()
        {
            // The writes follow the same slot order and key names as BindProperties, so one read
            // followed by one write round-trips each value under its own key.
            this.ProjectMgr.SetProjectProperty("Standard1ManfSetting", this.standard1Manf);
            this.ProjectMgr.SetProjectProperty("Standard1Setting", this.standard1Model);
            this.ProjectMgr.SetProjectProperty("Standard2ManfSetting", this.standard2Manf);
            this.ProjectMgr.SetProjectProperty("Standard2Setting", this.standard2Model);
            this.ProjectMgr.SetProjectProperty("Standard3ManfSetting", this.standard3Manf);
            this.ProjectMgr.SetProjectProperty("Standard3Setting", this.standard3Model);
            this.ProjectMgr.SetProjectProperty("Standard4ManfSetting", this.standard4Manf);
            this.ProjectMgr.SetProjectProperty("Standard4Setting", this.standard4Model);
            this.ProjectMgr.SetProjectProperty("Standard5ManfSetting", this.standard5Manf);
            this.ProjectMgr.SetProjectProperty("Standard5Setting", this.standard5Model);
            this.ProjectMgr.SetProjectProperty("Standard6ManfSetting", this.standard6Manf);
            this.ProjectMgr.SetProjectProperty("Standard6Setting", this.standard6Model);
            this.ProjectMgr.SetProjectProperty("Standard7ManfSetting", this.standard7Manf);
            this.ProjectMgr.SetProjectProperty("Standard7Setting", this.standard7Model);
            this.ProjectMgr.SetProjectProperty("Standard8ManfSetting", this.standard8Manf);
            this.ProjectMgr.SetProjectProperty("Standard8Setting", this.standard8Model);
            this.ProjectMgr.SetProjectProperty("Standard9ManfSetting", this.standard9Manf);
            this.ProjectMgr.SetProjectProperty("Standard9Setting", this.standard9Model);
            this.ProjectMgr.SetProjectProperty("Standard10ManfSetting", this.standard10Manf);
            this.ProjectMgr.SetProjectProperty("Standard10Setting", this.standard10Model);
            this.ProjectMgr.SetProjectProperty("Standard11ManfSetting", this.standard11Manf);
            this.ProjectMgr.SetProjectProperty("Standard11Setting", this.standard11Model);
            this.ProjectMgr.SetProjectProperty("Standard12ManfSetting", this.standard12Manf);
            this.ProjectMgr.SetProjectProperty("Standard12Setting", this.standard12Model);
            this.ProjectMgr.SetProjectProperty("Standard13ManfSetting", this.standard13Manf);
            this.ProjectMgr.SetProjectProperty("Standard13Setting", this.standard13Model);
            this.ProjectMgr.SetProjectProperty("Standard14ManfSetting", this.standard14Manf);
            this.ProjectMgr.SetProjectProperty("Standard14Setting", this.standard14Model);
            this.ProjectMgr.SetProjectProperty("Standard15ManfSetting", this.standard15Manf);
            this.ProjectMgr.SetProjectProperty("Standard15Setting", this.standard15Model);
            this.ProjectMgr.SetProjectProperty("Standard16ManfSetting", this.standard16Manf);
            this.ProjectMgr.SetProjectProperty("Standard16Setting", this.standard16Model);
            this.ProjectMgr.SetProjectProperty("Standard17ManfSetting", this.standard17Manf);
            this.ProjectMgr.SetProjectProperty("Standard17Setting", this.standard17Model);
            this.ProjectMgr.SetProjectProperty("Standard18ManfSetting", this.standard18Manf);
            this.ProjectMgr.SetProjectProperty("Standard18Setting", this.standard18Model);
            this.ProjectMgr.SetProjectProperty("Standard19ManfSetting", this.standard19Manf);
            this.ProjectMgr.SetProjectProperty("Standard19Setting", this.standard19Model);
            this.ProjectMgr.SetProjectProperty("Standard20ManfSetting", this.standard20Manf);
            this.ProjectMgr.SetProjectProperty("Standard20Setting", this.standard20Model);
            this.ProjectMgr.SetProjectProperty("Standard21ManfSetting", this.standard21Manf);
            this.ProjectMgr.SetProjectProperty("Standard21Setting", this.standard21Model);
            this.ProjectMgr.SetProjectProperty("Standard22ManfSetting", this.standard22Manf);
            this.ProjectMgr.SetProjectProperty("Standard22Setting", this.standard22Model);
            this.ProjectMgr.SetProjectProperty("Standard23ManfSetting", this.standard23Manf);
            this.ProjectMgr.SetProjectProperty("Standard23Setting", this.standard23Model);
            this.ProjectMgr.SetProjectProperty("Standard24ManfSetting", this.standard24Manf);
            this.ProjectMgr.SetProjectProperty("Standard24Setting", this.standard24Model);
            this.ProjectMgr.SetProjectProperty("Standard25ManfSetting", this.standard25Manf);
            // The final model write uses Standard25Setting, completing the 50 keys.
            this.ProjectMgr.SetProjectProperty("Standard25Setting", this.standard25Model);
            // IsDirty is cleared only after every write has run. If any SetProjectProperty call
            // throws, this line and the return are skipped, and the page stays dirty.
            this.IsDirty = false;

            // Returns success unconditionally. The HRESULT does not reflect whether any individual
            // write changed the project.
            return VSConstants.S_OK;
        }
    }
}

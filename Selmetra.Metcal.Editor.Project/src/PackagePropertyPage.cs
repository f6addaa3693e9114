/*
 * Defines a project property page for package metadata and publishing options, with PackagePP
 * supplying the captions, descriptions and project-file property keys it uses. The base
 * SettingsPage calls BindProperties to copy each stored project property into a private field. The
 * property grid edits those fields through public properties whose setters mark the page dirty.
 * ApplyChanges writes every field back to the project and clears the dirty flag. BindProperties
 * also uses the MET/CAL configuration to decide whether the publish file name can be edited, by
 * changing the ReadOnly attribute instance the grid reads.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;

using Selmetra.Calibration.Metcal.Configuration;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Holds string constants in threes for each property: the caption shown in the grid, the
    /// description text, and the key of the project property that stores the value. They are const
    /// because attribute arguments must be compile-time constants. Changing a Setting value stops
    /// the page from reading values already saved under the old key.
    /// </summary>
    internal class PackagePP
    {
        /// <summary>
        /// Passed to the Guid attribute of PackagePropertyPage, giving that COM-visible class its
        /// identifier.
        /// </summary>
        public const string Guid = "3DAF611C-A22B-45B3-B7F9-ABC9EF6EEEB0";

        /// <summary>
        /// Category that groups the descriptive properties; the page constructor also assigns it to
        /// the page's Name.
        /// </summary>
        public const string Package = "Package";

        public const string Author = "Author";
        public const string AuthorDescr = "The author of this package.";
        public const string AuthorSetting = "Author";

        public const string Company = "Company";
        public const string CompanyDescr = "The name of the company that created this package.";
        public const string CompanySetting = "Company";

        public const string Copyright = "Copyright";
        public const string CopyrightDescr = "The copyright that applies to this package.";
        public const string CopyrightSetting = "Copyright";

        public const string Version = "Version";
        public const string VersionDescr = "The current version of this package.";
        public const string VersionSetting = "Version";

        public const string ProcedureType = "Procedure Type";
        public const string ProcedureTypeDescr = "The type of procedure";
        public const string ProcedureTypeSetting = "ProcedureType";

        public const string Interval = "Calibration Interval";
        public const string IntervalDescr = "The calibration interval covered by this package.";
        public const string IntervalSetting = "Interval";

        public const string UutType = "DUT Type";
        public const string UutTypeDescr = "The type of DUT covered by this package.";
        public const string UutTypeSetting = "UutType";

        public const string ExecutionTime = "Procedure Execution Time";
        public const string ExecutionTimeDescr = "The running time of the procedure.";
        public const string ExecutionTimeSetting = "ExecutionTime";

        public const string UutControlType = "DUT Control Type";
        public const string UutControlTypeDescr = "The control type for the DUT.";
        public const string UutControlTypeSetting = "UutControlType";

        public const string MinimumVersionRequired = "Minimum Version Required";
        public const string MinimumVersionRequiredDescr = "The minimum version of MET/CAL required to execute this procedure.";
        public const string MinimumVersionRequiredSetting = "MinimumVersionRequired";

        public const string PackageDate = "Package date";
        public const string PackageDateDescr = "The date this package was built.";
        public const string PackageDateSetting = "PackageDate";

        public const string Comments = "Comments";
        public const string CommentsDescr = "General package comments.";
        public const string CommentsSetting = "Comments";

        /// <summary>
        /// Second category, which holds only the two publish settings.
        /// </summary>
        public const string Publishing = "Publishing";

        public const string PublishFileName = "Publish file name";
        public const string PublishFileNameDescr = "The name of the file to use when publishing this package.";
        public const string PublishFileNameSetting = "PublishFileName";

        public const string PublishFileType = "Publish file type";
        public const string PublishFileTypeDescr = "The type of file to create when publishing this package.";
        public const string PublishFileTypeSetting = "PublishFileType";
    }

    /// <summary>
    /// ComVisible and the Guid let the page be created through COM. Every property setter assigns
    /// its field and sets IsDirty, so any edit reports unsaved changes, even one that puts back the
    /// old value.
    /// </summary>
    [ComVisible(true)]
    [Guid(PackagePP.Guid)]
    public class PackagePropertyPage : SettingsPage
    {
        /// <summary>
        /// BindProperties fills these fields directly, bypassing the setters, so loading the page
        /// does not mark it dirty.
        /// </summary>
        private string author;
        private string company;
        private string copyright;
        private string version;
        private string procedureType;
        private string interval;
        private string uutType;
        private string executionTime;
        private string uutControlType;
        /// <summary>
        /// Kept as a DateTime, unlike the other text values; it is parsed on load and formatted
        /// back to text on save.
        /// </summary>
        private DateTime packageDate;
        private string comments;
        private string minimumVersionRequired;
        private string publishFileName;
        /// <summary>
        /// Starts at the enum's default value and keeps it when the project has no publish type
        /// stored.
        /// </summary>
        private PublishType publishFileType;

        public PackagePropertyPage()
        {
            Name = PackagePP.Package;
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.Author)]
        [Description(PackagePP.AuthorDescr)]
        public string Author
        {
            get { return this.author; }
            set { this.author = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.Company)]
        [Description(PackagePP.CompanyDescr)]
        public string Company
        {
            get { return this.company; }
            set { this.company = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.Copyright)]
        [Description(PackagePP.CopyrightDescr)]
        public string Copyright
        {
            get { return this.copyright; }
            set { this.copyright = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.Version)]
        [Description(PackagePP.VersionDescr)]
        public string Version
        {
            get { return this.version; }
            set { this.version = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.ProcedureType)]
        [Description(PackagePP.ProcedureTypeDescr)]
        public string ProcedureType
        {
            get { return this.procedureType; }
            set { this.procedureType = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.Interval)]
        [Description(PackagePP.IntervalDescr)]
        public string Interval
        {
            get { return this.interval; }
            set { this.interval = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.UutType)]
        [Description(PackagePP.UutTypeDescr)]
        public string UutType
        {
            get { return this.uutType; }
            set { this.uutType = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.ExecutionTime)]
        [Description(PackagePP.ExecutionTimeDescr)]
        public string ExecutionTime
        {
            get { return this.executionTime; }
            set { this.executionTime = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.UutControlType)]
        [Description(PackagePP.UutControlTypeDescr)]
        public string UutControlType
        {
            get { return this.uutControlType; }
            set { this.uutControlType = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.MinimumVersionRequired)]
        [Description(PackagePP.MinimumVersionRequiredDescr)]
        public string MinimumVersionRequired
        {
            get { return this.minimumVersionRequired; }
            set { this.minimumVersionRequired = value; this.IsDirty = true; }
        }

        /// <summary>
        /// ReadOnly blocks editing in the grid, but the setter still marks the page dirty if code
        /// calls it.
        /// </summary>
        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.PackageDate)]
        [Description(PackagePP.PackageDateDescr)]
        [ReadOnly(true)]
        public DateTime PackageDate
        {
            get { return this.packageDate; }
            set { this.packageDate = value; this.IsDirty = true; }
        }

        [Category(PackagePP.Package)]
        [DisplayName(PackagePP.Comments)]
        [Description(PackagePP.CommentsDescr)]
        public string Comments
        {
            get { return this.comments; }
            set { this.comments = value; this.IsDirty = true; }
        }

        /// <summary>
        /// This ReadOnly(true) is only the starting state; BindProperties rewrites this attribute
        /// instance each time the page binds.
        /// </summary>
        [Category(PackagePP.Publishing)]
        [DisplayName(PackagePP.PublishFileName)]
        [Description(PackagePP.PublishFileNameDescr)]
        [ReadOnly(true)]
        public string PublishFileName
        {
            get { return publishFileName; }
            set { publishFileName = value; IsDirty = true; }
        }

        [Category(PackagePP.Publishing)]
        [DisplayName(PackagePP.PublishFileType)]
        [Description(PackagePP.PublishFileTypeDescr)]
        public PublishType PublishFileType
        {
            get { return publishFileType; }
            set { publishFileType = value; IsDirty = true; }
        }

        protected override void BindProperties()
        {
            // TypeDescriptor caches attributes per type, so the instance fetched here is the one
            // the grid later reads. Changing its private field therefore affects this property for
            // the whole type, not just this page instance.
            ReadOnlyAttribute publishFileNameAttr = (ReadOnlyAttribute)TypeDescriptor.GetProperties(GetType())["PublishFileName"].Attributes[typeof(ReadOnlyAttribute)];
            // If no such private field exists, GetField returns null and the SetValue call below
            // throws.
            FieldInfo isReadOnly = publishFileNameAttr.GetType().GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
            string publishFileName = MetcalConfigurationManager.Instance.SetPublishFileNameProperty;
            // The name becomes read-only when the configured value is "Automatic" in any letter
            // case, such as "AUTOMATIC"; any other non-null value makes it editable. A null
            // configured value throws here, before any project property is loaded.
            isReadOnly.SetValue(publishFileNameAttr, publishFileName.Equals("Automatic", StringComparison.OrdinalIgnoreCase));

            // Each value is read by its Setting key and stored in its field exactly as returned,
            // with no checks.
            this.author = this.ProjectMgr.GetProjectProperty(PackagePP.AuthorSetting, false);
            this.company = this.ProjectMgr.GetProjectProperty(PackagePP.CompanySetting, false);
            this.copyright = this.ProjectMgr.GetProjectProperty(PackagePP.CopyrightSetting, false);
            this.version = this.ProjectMgr.GetProjectProperty(PackagePP.VersionSetting, false);
            this.procedureType = this.ProjectMgr.GetProjectProperty(PackagePP.ProcedureTypeSetting, false);
            this.interval = this.ProjectMgr.GetProjectProperty(PackagePP.IntervalSetting, false);
            this.uutType = this.ProjectMgr.GetProjectProperty(PackagePP.UutTypeSetting, false);
            // Convert.ToDateTime turns a null string into DateTime.MinValue and throws
            // FormatException on text it cannot parse, which also skips the reads that follow.
            this.packageDate = Convert.ToDateTime(this.ProjectMgr.GetProjectProperty(PackagePP.PackageDateSetting, false));
            this.executionTime = this.ProjectMgr.GetProjectProperty(PackagePP.ExecutionTimeSetting, false);
            this.uutControlType = this.ProjectMgr.GetProjectProperty(PackagePP.UutControlTypeSetting, false);
            this.comments = this.ProjectMgr.GetProjectProperty(PackagePP.CommentsSetting, false);
            this.minimumVersionRequired = this.ProjectMgr.GetProjectProperty(PackagePP.MinimumVersionRequiredSetting, false);
            // Unlike the other reads, this one passes true as the second argument.
            this.publishFileName = this.ProjectMgr.GetProjectProperty(PackagePP.PublishFileNameSetting, true);

            string fileType = this.ProjectMgr.GetProjectProperty(PackagePP.PublishFileTypeSetting, false);
            // When the setting is missing, parsing is skipped and publishFileType keeps its
            // current value.
            if (fileType != null)
            {
                try
                {
                    // Enum.Parse matches names case-sensitively and also accepts numeric text, so
                    // a stored number becomes that enum value even when no named member has it.
                    publishFileType = (PublishType)Enum.Parse(typeof(PublishType), fileType); ;
                }
                catch (Exception)
                {
                    // Any parse failure, including an empty string, shows the bad value to the
                    // user and falls back to pxe. The stored value changes only when ApplyChanges
                    // later runs.
                    System.Windows.Forms.MessageBox.Show("The selected publish file type '" + fileType + "' is invalid.", "Invalid Publish File Type");
                    publishFileType = PublishType.pxe;
                }
            }
        }

        /// <summary>
        /// Writes every field back, whether or not it changed, then clears IsDirty and reports
        /// success with S_OK.
        /// </summary>
        protected override int ApplyChanges()
        {
            this.ProjectMgr.SetProjectProperty(PackagePP.AuthorSetting, this.author);
            this.ProjectMgr.SetProjectProperty(PackagePP.CompanySetting, this.company);
            this.ProjectMgr.SetProjectProperty(PackagePP.CopyrightSetting, this.copyright);
            this.ProjectMgr.SetProjectProperty(PackagePP.VersionSetting, this.version);
            this.ProjectMgr.SetProjectProperty(PackagePP.ProcedureTypeSetting, this.procedureType);
            this.ProjectMgr.SetProjectProperty(PackagePP.IntervalSetting, this.interval);
            this.ProjectMgr.SetProjectProperty(PackagePP.UutTypeSetting, this.uutType);
            this.ProjectMgr.SetProjectProperty(PackagePP.MinimumVersionRequiredSetting, this.minimumVersionRequired);
            this.ProjectMgr.SetProjectProperty(PackagePP.ExecutionTimeSetting, this.executionTime);
            this.ProjectMgr.SetProjectProperty(PackagePP.UutControlTypeSetting, this.uutControlType);
            // Only the date part is saved, so the time is always written as 00:00:00 whatever time
            // the field held.
            this.ProjectMgr.SetProjectProperty(PackagePP.PackageDateSetting, String.Format("{0:yyyy-MM-dd HH:mm:ss}", this.packageDate.Date));
            this.ProjectMgr.SetProjectProperty(PackagePP.CommentsSetting, this.comments);
            this.ProjectMgr.SetProjectProperty(PackagePP.PublishFileNameSetting, this.publishFileName);
            // ToString writes the enum member's name, which is the form Enum.Parse in
            // BindProperties reads back.
            this.ProjectMgr.SetProjectProperty(PackagePP.PublishFileTypeSetting, this.publishFileType.ToString());

            this.IsDirty = false;
            return VSConstants.S_OK;
        }
    }
}

/*
 * Presents five identical groups of device details (manufacturer, model, options, serial number,
 * firmware revision) as a property-grid page, each group under its own category. Every value lives
 * in a private string field. BindProperties fills the fields from project properties, the public
 * setters change a field and mark the page dirty, and ApplyChanges writes all twenty-five fields
 * back and clears the dirty flag. The fields are null until BindProperties runs. Each stored key
 * is the property name followed by "Setting", and both methods must use the same key for a value
 * to round-trip.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;

namespace Selmetra.Metcal.Editor.Project
{
	/// <summary>
	/// The class is visible to COM under this fixed GUID, which identifies the page class; a
	/// different GUID makes it a different page to anything that refers to it by GUID.
	/// </summary>
	[ComVisible(true)]
	[Guid("73F29BCE-05D8-4CA0-A640-9AD2F09DC128")]
	public class TestedWithPropertyPage : SettingsPage
	{
		public TestedWithPropertyPage()
		{
			// Name is the title the SettingsPage base gives this page; the constructor sets it
			// before any binding runs.
			this.Name = "Tested With";
		}

		#region Properties

		/// <summary>
		/// BindProperties writes this field directly, so loading never marks the page dirty; only
		/// the public setter below does.
		/// </summary>
		private string testedWith1Manf;
		[Category("Tested With 1")]
		[DisplayName("Tested With 1 Manufacturer")]
		[Description("The manufacturer of the DUT this package was tested with.")]
		public string TestedWith1Manf
		{
			get {
				return this.testedWith1Manf;
			}
			set {
				this.testedWith1Manf = value;
				// Every setter sets IsDirty even when the new value equals the old one, so
				// re-entering the same text still leaves changes to apply; in this class only
				// ApplyChanges clears it.
				this.IsDirty = true;
			}
		}
		
		private string testedWith1Model;
		[Category("Tested With 1")]
		[DisplayName("Tested With 1 Model")]
		[Description("The model of the DUT this package was tested with.")]
		public string TestedWith1Model
		{
			get {
				return this.testedWith1Model;
			}
			set {
				this.testedWith1Model = value;
				this.IsDirty = true;
			}
		}
		
		/// <summary>
		/// No field in this class is trimmed, parsed or checked, and a null value reaches
		/// SetProjectProperty unchanged.
		/// </summary>
		private string testedWith1Options;
		[Category("Tested With 1")]
		[DisplayName("Tested With 1 Options")]
		[Description("The options of the DUT this package was tested with.")]
		public string TestedWith1Options
		{
			get {
				return this.testedWith1Options;
			}
			set {
				this.testedWith1Options = value;
				this.IsDirty = true;
			}
		}
		
		/// <summary>
		/// The serial number is kept as a string, so leading zeros and letters survive the round
		/// trip unchanged.
		/// </summary>
		private string testedWith1Sn;
		[Category("Tested With 1")]
		[DisplayName("Tested With 1 Serial Number")]
		[Description("The serial number of the DUT this package was tested with.")]
		public string TestedWith1Sn
		{
			get {
				return this.testedWith1Sn;
			}
			set {
				this.testedWith1Sn = value;
				this.IsDirty = true;
			}
		}
		
		/// <summary>
		/// The shared Category text on these five properties is what gathers them under one heading
		/// in the grid.
		/// </summary>
		private string testedWith1Fw;
		[Category("Tested With 1")]
		[DisplayName("Tested With 1 Firmware Revision")]
		[Description("The firmware revision of the DUT this package was tested with.")]
		public string TestedWith1Fw
		{
			get {
				return this.testedWith1Fw;
			}
			set {
				this.testedWith1Fw = value;
				this.IsDirty = true;
			}
		}
		
		/// <summary>
		/// Groups 2 to 5 repeat group 1; only the digit in the field name, the Category text, the
		/// DisplayName text and the stored key change, while each Description is the same.
		/// </summary>
		private string testedWith2Manf;
		[Category("Tested With 2")]
		[DisplayName("Tested With 2 Manufacturer")]
		[Description("The manufacturer of the DUT this package was tested with.")]
		public string TestedWith2Manf
		{
			get {
				return this.testedWith2Manf;
			}
			set {
				this.testedWith2Manf = value;
				this.IsDirty = true;
			}
		}
		
		/// <summary>
		/// Like every getter here, this returns the field as it stands, which is null until
		/// BindProperties has run.
		/// </summary>
		private string testedWith2Model;
		[Category("Tested With 2")]
		[DisplayName("Tested With 2 Model")]
		[Description("The model of the DUT this package was tested with.")]
		public string TestedWith2Model
		{
			get {
				return this.testedWith2Model;
			}
			set {
				this.testedWith2Model = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith2Options;
		[Category("Tested With 2")]
		[DisplayName("Tested With 2 Options")]
		[Description("The options of the DUT this package was tested with.")]
		public string TestedWith2Options
		{
			get {
				return this.testedWith2Options;
			}
			set {
				this.testedWith2Options = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith2Sn;
		[Category("Tested With 2")]
		[DisplayName("Tested With 2 Serial Number")]
		[Description("The serial number of the DUT this package was tested with.")]
		public string TestedWith2Sn
		{
			get {
				return this.testedWith2Sn;
			}
			set {
				this.testedWith2Sn = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith2Fw;
		[Category("Tested With 2")]
		[DisplayName("Tested With 2 Firmware Revision")]
		[Description("The firmware revision of the DUT this package was tested with.")]
		public string TestedWith2Fw
		{
			get {
				return this.testedWith2Fw;
			}
			set {
				// This value is read and written under the key TestedWith2FwSetting.
				this.testedWith2Fw = value;
				this.IsDirty = true;
			}
		}
		
		/// <summary>
		/// Adding a further group takes five fields and properties like these, plus a matching line
		/// in both BindProperties and ApplyChanges; without a line in one method, that value never
		/// loads or never saves.
		/// </summary>
		private string testedWith3Manf;
		[Category("Tested With 3")]
		[DisplayName("Tested With 3 Manufacturer")]
		[Description("The manufacturer of the DUT this package was tested with.")]
		public string TestedWith3Manf
		{
			get {
				return this.testedWith3Manf;
			}
			set {
				this.testedWith3Manf = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith3Model;
		[Category("Tested With 3")]
		[DisplayName("Tested With 3 Model")]
		[Description("The model of the DUT this package was tested with.")]
		public string TestedWith3Model
		{
			get {
				return this.testedWith3Model;
			}
			set {
				this.testedWith3Model = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith3Options;
		[Category("Tested With 3")]
		[DisplayName("Tested With 3 Options")]
		[Description("The options of the DUT this package was tested with.")]
		public string TestedWith3Options
		{
			get {
				return this.testedWith3Options;
			}
			set {
				this.testedWith3Options = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith3Sn;
		[Category("Tested With 3")]
		[DisplayName("Tested With 3 Serial Number")]
		[Description("The serial number of the DUT this package was tested with.")]
		public string TestedWith3Sn
		{
			get {
				return this.testedWith3Sn;
			}
			set {
				this.testedWith3Sn = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith3Fw;
		[Category("Tested With 3")]
		[DisplayName("Tested With 3 Firmware Revision")]
		[Description("The firmware revision of the DUT this package was tested with.")]
		public string TestedWith3Fw
		{
			get {
				return this.testedWith3Fw;
			}
			set {
				this.testedWith3Fw = value;
				this.IsDirty = true;
			}
		}
		
		/// <summary>
		/// Group 4's keys run from TestedWith4ManfSetting to TestedWith4FwSetting, in the same
		/// field order as the other groups.
		/// </summary>
		private string testedWith4Manf;
		[Category("Tested With 4")]
		[DisplayName("Tested With 4 Manufacturer")]
		[Description("The manufacturer of the DUT this package was tested with.")]
		public string TestedWith4Manf
		{
			get {
				return this.testedWith4Manf;
			}
			set {
				this.testedWith4Manf = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith4Model;
		[Category("Tested With 4")]
		[DisplayName("Tested With 4 Model")]
		[Description("The model of the DUT this package was tested with.")]
		public string TestedWith4Model
		{
			get {
				return this.testedWith4Model;
			}
			set {
				this.testedWith4Model = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith4Options;
		[Category("Tested With 4")]
		[DisplayName("Tested With 4 Options")]
		[Description("The options of the DUT this package was tested with.")]
		public string TestedWith4Options
		{
			get {
				return this.testedWith4Options;
			}
			set {
				this.testedWith4Options = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith4Sn;
		[Category("Tested With 4")]
		[DisplayName("Tested With 4 Serial Number")]
		[Description("The serial number of the DUT this package was tested with.")]
		public string TestedWith4Sn
		{
			get {
				return this.testedWith4Sn;
			}
			set {
				this.testedWith4Sn = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith4Fw;
		[Category("Tested With 4")]
		[DisplayName("Tested With 4 Firmware Revision")]
		[Description("The firmware revision of the DUT this package was tested with.")]
		public string TestedWith4Fw
		{
			get {
				return this.testedWith4Fw;
			}
			set {
				this.testedWith4Fw = value;
				this.IsDirty = true;
			}
		}
		
		/// <summary>
		/// Nothing in the class counts or limits the groups; the number five is fixed only by these
		/// declarations and the matching lines in the two methods.
		/// </summary>
		private string testedWith5Manf;
		[Category("Tested With 5")]
		[DisplayName("Tested With 5 Manufacturer")]
		[Description("The manufacturer of the DUT this package was tested with.")]
		public string TestedWith5Manf
		{
			get {
				return this.testedWith5Manf;
			}
			set {
				this.testedWith5Manf = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith5Model;
		[Category("Tested With 5")]
		[DisplayName("Tested With 5 Model")]
		[Description("The model of the DUT this package was tested with.")]
		public string TestedWith5Model
		{
			get {
				return this.testedWith5Model;
			}
			set {
				this.testedWith5Model = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith5Options;
		[Category("Tested With 5")]
		[DisplayName("Tested With 5 Options")]
		[Description("The options of the DUT this package was tested with.")]
		public string TestedWith5Options
		{
			get {
				return this.testedWith5Options;
			}
			set {
				this.testedWith5Options = value;
				this.IsDirty = true;
			}
		}
		
		private string testedWith5Sn;
		[Category("Tested With 5")]
		[DisplayName("Tested With 5 Serial Number")]
		[Description("The serial number of the DUT this package was tested with.")]
		public string TestedWith5Sn
		{
			get {
				return this.testedWith5Sn;
			}
			set {
				this.testedWith5Sn = value;
				this.IsDirty = true;
			}
		}
		
		/// <summary>
		/// This is the last field of the last group, and ApplyChanges also writes it last.
		/// </summary>
		private string testedWith5Fw;
		[Category("Tested With 5")]
		[DisplayName("Tested With 5 Firmware Revision")]
		[Description("The firmware revision of the DUT this package was tested with.")]
		public string TestedWith5Fw
		{
			get {
				return this.testedWith5Fw;
			}
			set {
				this.testedWith5Fw = value;
				this.IsDirty = true;
			}
		}

		#endregion

		#region Overridden methods

		/// <summary>
		/// Called by the page to ask the property site for values to populate the UI. All UI contorls 
		/// that are implemented by the project must be binded. 
		/// </summary>
		protected override void BindProperties()
		{
			// The fields are assigned directly rather than through the properties, so loading
			// leaves IsDirty unchanged. Each key is the property name plus "Setting"; for example,
			// TestedWith1Manf is read from TestedWith1ManfSetting. Every call passes true as the
			// second argument.
			this.testedWith1Manf = this.ProjectMgr.GetProjectProperty("TestedWith1ManfSetting", true);
			this.testedWith1Model = this.ProjectMgr.GetProjectProperty("TestedWith1ModelSetting", true);
			this.testedWith1Options = this.ProjectMgr.GetProjectProperty("TestedWith1OptionsSetting", true);
			this.testedWith1Sn = this.ProjectMgr.GetProjectProperty("TestedWith1SnSetting", true);
			this.testedWith1Fw = this.ProjectMgr.GetProjectProperty("TestedWith1FwSetting", true);
			
			// Groups 2 to 5 read their keys in the same order as group 1. A misspelt key here
			// leaves that field with whatever GetProjectProperty returns for it, and the next
			// apply writes that value back under the correct key.
			this.testedWith2Manf = this.ProjectMgr.GetProjectProperty("TestedWith2ManfSetting", true);
			this.testedWith2Model = this.ProjectMgr.GetProjectProperty("TestedWith2ModelSetting", true);
			this.testedWith2Options = this.ProjectMgr.GetProjectProperty("TestedWith2OptionsSetting", true);
			this.testedWith2Sn = this.ProjectMgr.GetProjectProperty("TestedWith2SnSetting", true);
			this.testedWith2Fw = this.ProjectMgr.GetProjectProperty("TestedWith2FwSetting", true);
			
			// Group 3's values are loaded under the same key pattern, with the digit 3.
			this.testedWith3Manf = this.ProjectMgr.GetProjectProperty("TestedWith3ManfSetting", true);
			this.testedWith3Model = this.ProjectMgr.GetProjectProperty("TestedWith3ModelSetting", true);
			this.testedWith3Options = this.ProjectMgr.GetProjectProperty("TestedWith3OptionsSetting", true);
			this.testedWith3Sn = this.ProjectMgr.GetProjectProperty("TestedWith3SnSetting", true);
			this.testedWith3Fw = this.ProjectMgr.GetProjectProperty("TestedWith3FwSetting", true);
			
			this.testedWith4Manf = this.ProjectMgr.GetProjectProperty("TestedWith4ManfSetting", true);
			this.testedWith4Model = this.ProjectMgr.GetProjectProperty("TestedWith4ModelSetting", true);
			this.testedWith4Options = this.ProjectMgr.GetProjectProperty("TestedWith4OptionsSetting", true);
			this.testedWith4Sn = this.ProjectMgr.GetProjectProperty("TestedWith4SnSetting", true);
			this.testedWith4Fw = this.ProjectMgr.GetProjectProperty("TestedWith4FwSetting", true);

			this.testedWith5Manf = this.ProjectMgr.GetProjectProperty("TestedWith5ManfSetting", true);
			this.testedWith5Model = this.ProjectMgr.GetProjectProperty("TestedWith5ModelSetting", true);
			this.testedWith5Options = this.ProjectMgr.GetProjectProperty("TestedWith5OptionsSetting", true);
			this.testedWith5Sn = this.ProjectMgr.GetProjectProperty("TestedWith5SnSetting", true);
			this.testedWith5Fw = this.ProjectMgr.GetProjectProperty("TestedWith5FwSetting", true);
		}

		/// <summary>
		/// Called by the page to notify the site that properties need to be persisted. 
		/// </summary>
		protected override int ApplyChanges()
		{
			//Set the project properties in the msbuild file.
			this.ProjectMgr.SetProjectProperty("TestedWith1ManfSetting", this.testedWith1Manf);
			// All twenty-five keys are written on every apply, changed or not, using the same
			// strings that BindProperties reads.
			this.ProjectMgr.SetProjectProperty("TestedWith1ModelSetting", this.testedWith1Model);
			this.ProjectMgr.SetProjectProperty("TestedWith1OptionsSetting", this.testedWith1Options);
			this.ProjectMgr.SetProjectProperty("TestedWith1SnSetting", this.testedWith1Sn);
			this.ProjectMgr.SetProjectProperty("TestedWith1FwSetting", this.testedWith1Fw);
			
			this.ProjectMgr.SetProjectProperty("TestedWith2ManfSetting", this.testedWith2Manf);
			this.ProjectMgr.SetProjectProperty("TestedWith2ModelSetting", this.testedWith2Model);
			this.ProjectMgr.SetProjectProperty("TestedWith2OptionsSetting", this.testedWith2Options);
			this.ProjectMgr.SetProjectProperty("TestedWith2SnSetting", this.testedWith2Sn);
			this.ProjectMgr.SetProjectProperty("TestedWith2FwSetting", this.testedWith2Fw);
			
			// Group 3 is written back in the same field order it was read.
			this.ProjectMgr.SetProjectProperty("TestedWith3ManfSetting", this.testedWith3Manf);
			this.ProjectMgr.SetProjectProperty("TestedWith3ModelSetting", this.testedWith3Model);
			this.ProjectMgr.SetProjectProperty("TestedWith3OptionsSetting", this.testedWith3Options);
			this.ProjectMgr.SetProjectProperty("TestedWith3SnSetting", this.testedWith3Sn);
			this.ProjectMgr.SetProjectProperty("TestedWith3FwSetting", this.testedWith3Fw);
			
			this.ProjectMgr.SetProjectProperty("TestedWith4ManfSetting", this.testedWith4Manf);
			this.ProjectMgr.SetProjectProperty("TestedWith4ModelSetting", this.testedWith4Model);
			this.ProjectMgr.SetProjectProperty("TestedWith4OptionsSetting", this.testedWith4Options);
			this.ProjectMgr.SetProjectProperty("TestedWith4SnSetting", this.testedWith4Sn);
			this.ProjectMgr.SetProjectProperty("TestedWith4FwSetting", this.testedWith4Fw);
			
			// Group 5's five keys are the last to be written before the dirty flag is cleared.
			this.ProjectMgr.SetProjectProperty("TestedWith5ManfSetting", this.testedWith5Manf);
			this.ProjectMgr.SetProjectProperty("TestedWith5ModelSetting", this.testedWith5Model);
			this.ProjectMgr.SetProjectProperty("TestedWith5OptionsSetting", this.testedWith5Options);
			this.ProjectMgr.SetProjectProperty("TestedWith5SnSetting", this.testedWith5Sn);
			this.ProjectMgr.SetProjectProperty("TestedWith5FwSetting", this.testedWith5Fw);

			// The flag is cleared only after every write has returned; if a SetProjectProperty
			// call throws, the page stays dirty and the remaining keys are not written.
			this.IsDirty = false;
			// S_OK reports a successful apply to the property-page host; this method has no path
			// that returns a failure code.
			return VSConstants.S_OK;
		}

		#endregion
	}
}

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;

namespace Selmetra.Metcal.Editor.Project
{
	/// <summary>
	/// Shared strings for the Validation page: display names, descriptions and project property
	/// keys. The ...Setting constants are the keys stored in the project.
	/// </summary>
	internal class ValidationPP
	{
		public const string Guid = "0F33EED6-15D3-46E1-AC0F-ADBE247B0910";
		public const string Validation = "Validation";
		public const string Validated = "Validated";
		public const string ValidationDescr = "The validation status of this package.";
		public const string ValidatedSetting = "Validated";
		public const string ValidationDate = "Validation date";
		public const string ValidationDateDescr = "The validation date of this package.";
		public const string ValidationDateSetting = "ValidationDate";
		public const string ValidatedBy = "Validated by";
		public const string ValidatedByDescr = "The person that performed the validation of this package.";
		public const string ValidatedBySetting = "ValidatedBy";
		public const string ValidationComment = "Validation comment";
		public const string ValidationCommentDescr = "Comments about the validation of this package.";
		public const string ValidationCommentSetting = "ValidationComment";
	}

	/// <summary>
	/// Project settings page for the package's validation status, date, validator and comment.
	/// </summary>
	[ComVisible(true)]
	[Guid(ValidationPP.Guid)]
	public class ValidationPropertyPage : SettingsPage
	{
		public ValidationPropertyPage()
		{
			this.Name = "Validation";
		}

		#region Properties

		private bool validated;
		[Category(ValidationPP.Validation)]
		[DisplayName(ValidationPP.Validated)]
		[Description(ValidationPP.ValidationDescr)]
		public bool Validated
		{
			get
			{
				return this.validated;
			}
			set
			{
				this.validated = value;
				this.IsDirty = true;
				// Clearing the validated flag also resets the date to DateTime.MinValue and clears
				// the validator's name. These fields are assigned directly, so no second dirty
				// mark is needed. The comment is kept.
				if (!this.validated)
				{
					this.validationDate = new DateTime();
					this.validatedBy = string.Empty;
				}
			}
		}

		private DateTime validationDate;
		[Category(ValidationPP.Validation)]
		[DisplayName(ValidationPP.ValidationDate)]
		[Description(ValidationPP.ValidationDateDescr)]
		public DateTime ValidationDate
		{
			get
			{
				return this.validationDate;
			}
			set
			{
				// Only the date part is kept. For example, 14:30 on a given day is stored as 00:00
				// on that day.
				this.validationDate = value.Date;
				this.IsDirty = true;
			}
		}

		private string validatedBy;
		[Category(ValidationPP.Validation)]
		[DisplayName(ValidationPP.ValidatedBy)]
		[Description(ValidationPP.ValidatedByDescr)]
		public string ValidatedBy
		{
			get
			{
				return this.validatedBy;
			}
			set
			{
				this.validatedBy = value;
				this.IsDirty = true;
			}
		}

		private string validationComment;
		[Category(ValidationPP.Validation)]
		[DisplayName(ValidationPP.ValidationComment)]
		[Description(ValidationPP.ValidationCommentDescr)]
		public string ValidationComment
		{
			get
			{
				return this.validationComment;
			}
			set
			{
				this.validationComment = value;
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
			// Convert.ToBoolean treats a null property as false, and Convert.ToDateTime turns null
			// into DateTime.MinValue, the same value the Validated setter uses as "no date".
			this.validated = Convert.ToBoolean(ProjectMgr.GetProjectProperty(ValidationPP.Validated, false /*Don't show unset properties being evaluated as empty*/));
			this.validationDate = Convert.ToDateTime(ProjectMgr.GetProjectProperty(ValidationPP.ValidationDateSetting, false /*Don't show unset properties being evaluated as empty*/));
			this.validatedBy = ProjectMgr.GetProjectProperty(ValidationPP.ValidatedBySetting, false /*Don't show unset properties being evaluated as empty*/);
			this.validationComment = ProjectMgr.GetProjectProperty(ValidationPP.ValidationCommentSetting, false /*Don't show unset properties being evaluated as empty*/);
		}

		/// <summary>
		/// Called by the page to notify the site that properties need to be persisted. 
		/// </summary>
		protected override int ApplyChanges()
		{
			//Set the project properties in the msbuild file.
			this.ProjectMgr.SetProjectProperty(ValidationPP.Validated, this.validated.ToString());
			// The time part is always written as 00:00:00, because only the date is formatted.
			this.ProjectMgr.SetProjectProperty(ValidationPP.ValidationDateSetting, string.Format("{0:yyyy-MM-dd HH:mm:ss}", this.validationDate.Date));
			this.ProjectMgr.SetProjectProperty(ValidationPP.ValidatedBySetting, this.validatedBy);
			this.ProjectMgr.SetProjectProperty(ValidationPP.ValidationCommentSetting, this.validationComment);

			this.IsDirty = false;
			return VSConstants.S_OK;
		}
		
		#endregion
	}
}

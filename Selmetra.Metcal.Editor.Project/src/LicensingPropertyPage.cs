/*
 * Shows a licensed flag, a license GUID and two free-text names on a project property page and
 * saves them as project properties. LicPP holds the captions and storage keys as constants, so the
 * attribute arguments and the load and save calls share the same text. Turning the flag on creates
 * a new GUID, and turning it off resets the GUID to Guid.Empty. BindProperties fills the fields
 * directly, and ApplyChanges writes them back as strings and then clears IsDirty.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System;

namespace Selmetra.Metcal.Editor.Project {
    class LicPP {
        public const string Guid = "3b01d424-a27d-4d1b-8dd3-cee457b7dd9f";
        public const string Licensing = "Licensing";
        public const string LicensedProcedure = "Licensed procedure";
        public const string LicensedProcedureDescr = "Licensed status of this package.";
        public const string LicensedProcedureSetting = "LicensedProcedure";
        public const string LicenseGuid = "License GUID";
        public const string LicenseGuidDescr = "The unique license id of this package.";
        public const string LicenseGuidSetting = "LicenseGUID";
        public const string LicensedBy = "Licensed by";
        public const string LicensedByDescr = "The entity that licensed this package.";
        public const string LicensedBySetting = "LicensedBy";
        public const string LicensedTo = "Licensed to";
        public const string LicensedToDescr = "The entity that this package is licensed to.";
        public const string LicensedToSetting = "LicensedTo";
    }

    [Guid(LicPP.Guid)]
    [ComVisible(true)]
    public class LicensingPropertyPage : SettingsPage {
        #region Private Fields

        private bool licensedProcedure;
        private string licensedBy;
        private Guid licenseGuid;
        private string licensedTo;

        #endregion

        public LicensingPropertyPage() {
            Name = LicPP.Licensing;
        }

        [Category(LicPP.Licensing)]
        [DisplayName(LicPP.LicensedProcedure)]
        [Description(LicPP.LicensedProcedureDescr)]
        public bool LicensedProcedure {
            get { return licensedProcedure; }
            // Each assignment of true creates a new GUID, even when the flag was already true, so
            // setting the flag again replaces the earlier license id.
            set {
                licensedProcedure = value;
                if (value) {
                    licenseGuid = Guid.NewGuid();
                }
                else {
                    licenseGuid = new Guid();
                }
                IsDirty = true;
            }
        }

        [Category(LicPP.Licensing)]
        [DisplayName(LicPP.LicenseGuid)]
        [Description(LicPP.LicenseGuidDescr)]
        public Guid LicenseGuid {
            // With only a getter, this entry is read-only in the grid; the LicensedProcedure
            // setter and BindProperties are what change the value.
            get { return licenseGuid; }
        }

        [Category(LicPP.Licensing)]
        [DisplayName(LicPP.LicensedBy)]
        [Description(LicPP.LicensedByDescr)]
        public string LicensedBy {
            get { return licensedBy; }
            set {
                licensedBy = value;
                IsDirty = true;
            }
        }

        [Category(LicPP.Licensing)]
        [DisplayName(LicPP.LicensedTo)]
        [Description(LicPP.LicensedToDescr)]
        public string LicensedTo {
            get { return licensedTo; }
            set {
                licensedTo = value;
                IsDirty = true;
            }
        }

        protected override void BindProperties()
        {
            // Fields are set directly, so loading does not create a new GUID. Convert.ToBoolean
            // gives false for null and parses the "True" or "False" text that ApplyChanges writes;
            // any other text throws a FormatException.
            licensedProcedure = Convert.ToBoolean(ProjectMgr.GetProjectProperty(LicPP.LicensedProcedureSetting, false));
            licensedBy = ProjectMgr.GetProjectProperty(LicPP.LicensedBySetting, false);
            licensedTo = ProjectMgr.GetProjectProperty(LicPP.LicensedToSetting, false);
            string guidStored = ProjectMgr.GetProjectProperty(LicPP.LicenseGuidSetting, false);
            // If null comes back, the field keeps its current value, which is Guid.Empty on a
            // fresh page; stored text that is not a valid GUID makes the constructor throw a
            // FormatException.
            if (guidStored != null) {
                licenseGuid = new Guid(guidStored);
            }
        }

        protected override int ApplyChanges()
        {
            ProjectMgr.SetProjectProperty(LicPP.LicensedProcedureSetting, licensedProcedure.ToString());
            ProjectMgr.SetProjectProperty(LicPP.LicensedBySetting, licensedBy);
            ProjectMgr.SetProjectProperty(LicPP.LicensedToSetting, licensedTo);
            // Guid.ToString writes the hyphenated form, which the Guid constructor in
            // BindProperties parses back; when the flag is off, Guid.Empty is written too.
            ProjectMgr.SetProjectProperty(LicPP.LicenseGuidSetting, licenseGuid.ToString());

            IsDirty = false;
            return VSConstants.S_OK;
        }
    }
}

namespace RaldeNor
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Services.Common;

    /// <Summary>
    /// The object representing the license details
    /// </Summary>
    [DataServiceKeyAttribute("nLicenseDetailUID")]
    public class LicenseDetail
    {
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nLicenseDetailUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUserUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cWorkstation;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cApplication;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cModule;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tLoginTime;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cStatus;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lActive;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddFacilityUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddUserUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tAddTime;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateFacilityUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateUserUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tUpdateTime;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tMobileTime;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tSystemUpdateTime;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nImportUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _nUseCount;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public static LicenseDetail CreateLicenseDetail(global::System.Guid nLicenseDetailUID, global::System.Guid nUserUID, string cWorkstation, string cApplication, string cModule, global::System.DateTime tLoginTime, string cStatus, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime, int nUseCount)
        {
            LicenseDetail licenseDetail = new LicenseDetail();
            licenseDetail.nLicenseDetailUID = nLicenseDetailUID;
            licenseDetail.nUserUID = nUserUID;
            licenseDetail.cWorkstation = cWorkstation;
            licenseDetail.cApplication = cApplication;
            licenseDetail.cModule = cModule;
            licenseDetail.tLoginTime = tLoginTime;
            licenseDetail.cStatus = cStatus;
            licenseDetail.lActive = lActive;
            licenseDetail.lDeleted = lDeleted;
            licenseDetail.lApproved = lApproved;
            licenseDetail.lAdded = lAdded;
            licenseDetail.nAddFacilityUID = nAddFacilityUID;
            licenseDetail.nAddUserUID = nAddUserUID;
            licenseDetail.tAddTime = tAddTime;
            licenseDetail.nUpdateFacilityUID = nUpdateFacilityUID;
            licenseDetail.nUpdateUserUID = nUpdateUserUID;
            licenseDetail.tUpdateTime = tUpdateTime;
            licenseDetail.tMobileTime = tMobileTime;
            licenseDetail.nUseCount = nUseCount;
            return licenseDetail;
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nLicenseDetailUID
        {
            get
            {
                return this._nLicenseDetailUID;
            }
            set
            {
                this._nLicenseDetailUID = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUserUID
        {
            get
            {
                return this._nUserUID;
            }
            set
            {
                this._nUserUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cWorkstation
        {
            get
            {
                return this._cWorkstation;
            }
            set
            {
                this._cWorkstation = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cApplication
        {
            get
            {
                return this._cApplication;
            }
            set
            {
                this._cApplication = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cModule
        {
            get
            {
                return this._cModule;
            }
            set
            {
                this._cModule = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tLoginTime
        {
            get
            {
                return this._tLoginTime;
            }
            set
            {
                this._tLoginTime = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cStatus
        {
            get
            {
                return this._cStatus;
            }
            set
            {
                this._cStatus = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lActive
        {
            get
            {
                return this._lActive;
            }
            set
            {
                this._lActive = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lDeleted
        {
            get
            {
                return this._lDeleted;
            }
            set
            {
                this._lDeleted = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lApproved
        {
            get
            {
                return this._lApproved;
            }
            set
            {
                this._lApproved = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lAdded
        {
            get
            {
                return this._lAdded;
            }
            set
            {
                this._lAdded = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddFacilityUID
        {
            get
            {
                return this._nAddFacilityUID;
            }
            set
            {
                this._nAddFacilityUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddUserUID
        {
            get
            {
                return this._nAddUserUID;
            }
            set
            {
                this._nAddUserUID = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tAddTime
        {
            get
            {
                return this._tAddTime;
            }
            set
            {
                this._tAddTime = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateFacilityUID
        {
            get
            {
                return this._nUpdateFacilityUID;
            }
            set
            {
                this._nUpdateFacilityUID = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateUserUID
        {
            get
            {
                return this._nUpdateUserUID;
            }
            set
            {
                this._nUpdateUserUID = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tUpdateTime
        {
            get
            {
                return this._tUpdateTime;
            }
            set
            {
                this._tUpdateTime = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tMobileTime
        {
            get
            {
                return this._tMobileTime;
            }
            set
            {
                this._tMobileTime = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tSystemUpdateTime
        {
            get
            {
                return this._tSystemUpdateTime;
            }
            set
            {
                this._tSystemUpdateTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nImportUID
        {
            get
            {
                return this._nImportUID;
            }
            set
            {
                this._nImportUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int nUseCount {
            get {
                return this._nUseCount;
            }
            set {
                this._nUseCount = value;
            }
        }
    }

    /// <Summary>
    /// The object for storing license data
    /// </Summary>
    [DataServiceKeyAttribute("nLicenseUID")]
    public class License
    {
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nLicenseUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cApplication;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cModule;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private byte[] _iLicenseData;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lActive;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddFacilityUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddUserUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tAddTime;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateFacilityUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateUserUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tUpdateTime;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tMobileTime;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tSystemUpdateTime;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nImportUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public static License CreateLicense(global::System.Guid nLicenseUID, string cApplication, string cModule, byte[] iLicenseData, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            License license = new License();
            license.nLicenseUID = nLicenseUID;
            license.cApplication = cApplication;
            license.cModule = cModule;
            license.iLicenseData = iLicenseData;
            license.lActive = lActive;
            license.lDeleted = lDeleted;
            license.lApproved = lApproved;
            license.lAdded = lAdded;
            license.nAddFacilityUID = nAddFacilityUID;
            license.nAddUserUID = nAddUserUID;
            license.tAddTime = tAddTime;
            license.nUpdateFacilityUID = nUpdateFacilityUID;
            license.nUpdateUserUID = nUpdateUserUID;
            license.tUpdateTime = tUpdateTime;
            license.tMobileTime = tMobileTime;
            return license;
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nLicenseUID
        {
            get
            {
                return this._nLicenseUID;
            }
            set
            {
                this._nLicenseUID = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cApplication
        {
            get
            {
                return this._cApplication;
            }
            set
            {
                this._cApplication = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cModule
        {
            get
            {
                return this._cModule;
            }
            set
            {
                this._cModule = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public byte[] iLicenseData
        {
            get
            {
                if ((this._iLicenseData != null))
                {
                    return ((byte[])(this._iLicenseData.Clone()));
                }
                else
                {
                    return null;
                }
            }
            set
            {
                this._iLicenseData = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lActive
        {
            get
            {
                return this._lActive;
            }
            set
            {
                this._lActive = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lDeleted
        {
            get
            {
                return this._lDeleted;
            }
            set
            {
                this._lDeleted = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lApproved
        {
            get
            {
                return this._lApproved;
            }
            set
            {
                this._lApproved = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lAdded
        {
            get
            {
                return this._lAdded;
            }
            set
            {
                this._lAdded = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddFacilityUID
        {
            get
            {
                return this._nAddFacilityUID;
            }
            set
            {
                this._nAddFacilityUID = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddUserUID
        {
            get
            {
                return this._nAddUserUID;
            }
            set
            {
                this._nAddUserUID = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tAddTime
        {
            get
            {
                return this._tAddTime;
            }
            set
            {
                this._tAddTime = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateFacilityUID
        {
            get
            {
                return this._nUpdateFacilityUID;
            }
            set
            {
                this._nUpdateFacilityUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateUserUID
        {
            get
            {
                return this._nUpdateUserUID;
            }
            set
            {
                this._nUpdateUserUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tUpdateTime
        {
            get
            {
                return this._tUpdateTime;
            }
            set
            {
                this._tUpdateTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tMobileTime
        {
            get
            {
                return this._tMobileTime;
            }
            set
            {
                this._tMobileTime = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tSystemUpdateTime
        {
            get
            {
                return this._tSystemUpdateTime;
            }
            set
            {
                this._tSystemUpdateTime = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nImportUID
        {
            get
            {
                return this._nImportUID;
            }
            set
            {
                this._nImportUID = value;
            }
        }
    }
}

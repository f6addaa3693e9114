#pragma warning disable 1591

namespace Vellavan.Client {
    using System.Data.Services.Common;
    using System;
    using System.CodeDom.Compiler;
    
    
    /// <summary>
    /// There are no comments for Vellavan.Client.CallSheet in the schema.
    /// </summary>
    [DataServiceKeyAttribute("nCallSheetUID")]
    public class CallSheet {
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private bool _IsClosed;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private bool _IsComplete;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private bool _HasPartialCals;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nCallSheetUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nGroupUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAssetUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nTypeUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nFacilityUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nDepartmentUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nWorkingFacilityUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nOwningLabUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nCategoryUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nSubCategoryUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nProcedureUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nTypeProcedureDefaultUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nAssignedTechUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nTechnicianUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nQCApprovedByUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nTechnicianApprovedByUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nReturnedByUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nSubContractorUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nJobNumberUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nCalendarUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nInvoiceUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nCallSheetAttributeUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nSubContHours;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nSubContCost;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nSubContLabCost;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nCost;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nAllocated;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nAllocatedParts;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cContactInfo;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cInitialCondition;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cServiceReason;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cCallSheetType;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cStickerType;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cCallSheetStatus;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cCallSheetNumber;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cCertificationNumber;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cInterval;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cIntervalUOM;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cTemperature;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cTemperatureUOM;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cHumidity;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cHumidityUOM;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cPressure;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cPressureUOM;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cLocation;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cArea;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cCertFormat;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cWorkOrderResults;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cReturnedTo;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tOpenDate;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tRequiredDate;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tDelayDate;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tMaintDate;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tMaintNextDate;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tQCApprovedDate;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tTechnicianApprovedDate;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tClosedDate;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tReturnedDate;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _nQuantity;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _nPriority;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _nTechnicianPriority;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _nRevision;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lExpedite;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lISOCert;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lOnSite;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lReturnNoMaint;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lSubContracted;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lOOT;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lClosed;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lDelayed;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lCancelled;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lOptional1;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lOptional2;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mCallSheetNotes;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mAccuracyNotes;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mUncertaintyNotes;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mSubContractorNotes;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mOOTNotes;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mStickerNotes;
        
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
        private Asset _Asset;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Calendar _Calendar;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private CallSheetAttribute _CallSheetAttribute;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Category _Category;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Facility _Facility;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Facility _OwningLab;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Facility _Department;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Facility _SubContractor;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Facility _WorkingFacility;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Invoice _Invoice;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private JobNumber _JobNumber;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Procedure _Procedure;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private SubCategory _SubCategory;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private TypeProcedureDefault _TypeProcedureDefault;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Type _Type;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private User _Technician;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private User _AssignedTech;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private User _QCApprovedBy;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private User _ReturnedBy;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private User _TechnicianApprovedBy;
        
        /// <summary>
        /// Create a new CallSheet object.
        /// </summary>
        /// <param name="isClosed">Initial value of IsClosed.</param>
        /// <param name="isComplete">Initial value of IsComplete.</param>
        /// <param name="hasPartialCals">Initial value of HasPartialCals.</param>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nCallSheetUID">Initial value of nCallSheetUID.</param>
        /// <param name="nAssetUID">Initial value of nAssetUID.</param>
        /// <param name="nTypeUID">Initial value of nTypeUID.</param>
        /// <param name="nFacilityUID">Initial value of nFacilityUID.</param>
        /// <param name="lOptional1">Initial value of lOptional1.</param>
        /// <param name="lOptional2">Initial value of lOptional2.</param>
        /// <param name="lActive">Initial value of lActive.</param>
        /// <param name="lDeleted">Initial value of lDeleted.</param>
        /// <param name="lApproved">Initial value of lApproved.</param>
        /// <param name="lAdded">Initial value of lAdded.</param>
        /// <param name="nAddFacilityUID">Initial value of nAddFacilityUID.</param>
        /// <param name="nAddUserUID">Initial value of nAddUserUID.</param>
        /// <param name="tAddTime">Initial value of tAddTime.</param>
        /// <param name="nUpdateFacilityUID">Initial value of nUpdateFacilityUID.</param>
        /// <param name="nUpdateUserUID">Initial value of nUpdateUserUID.</param>
        /// <param name="tUpdateTime">Initial value of tUpdateTime.</param>
        /// <param name="tMobileTime">Initial value of tMobileTime.</param>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public static CallSheet CreateCallSheet(bool isClosed, bool isComplete, bool hasPartialCals, System.Guid primaryKey, System.Guid nCallSheetUID, System.Guid nAssetUID, System.Guid nTypeUID, System.Guid nFacilityUID, int lOptional1, int lOptional2, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, System.DateTime tUpdateTime, System.DateTime tMobileTime) {
            CallSheet callSheet = new CallSheet();
            callSheet.IsClosed = isClosed;
            callSheet.IsComplete = isComplete;
            callSheet.HasPartialCals = hasPartialCals;
            callSheet.PrimaryKey = primaryKey;
            callSheet.nCallSheetUID = nCallSheetUID;
            callSheet.nAssetUID = nAssetUID;
            callSheet.nTypeUID = nTypeUID;
            callSheet.nFacilityUID = nFacilityUID;
            callSheet.lOptional1 = lOptional1;
            callSheet.lOptional2 = lOptional2;
            callSheet.lActive = lActive;
            callSheet.lDeleted = lDeleted;
            callSheet.lApproved = lApproved;
            callSheet.lAdded = lAdded;
            callSheet.nAddFacilityUID = nAddFacilityUID;
            callSheet.nAddUserUID = nAddUserUID;
            callSheet.tAddTime = tAddTime;
            callSheet.nUpdateFacilityUID = nUpdateFacilityUID;
            callSheet.nUpdateUserUID = nUpdateUserUID;
            callSheet.tUpdateTime = tUpdateTime;
            callSheet.tMobileTime = tMobileTime;
            return callSheet;
        }
        
        /// <summary>
        /// There are no comments for Property IsClosed in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public bool IsClosed {
            get {
                return this._IsClosed;
            }
            set {
                this._IsClosed = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property IsComplete in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public bool IsComplete {
            get {
                return this._IsComplete;
            }
            set {
                this._IsComplete = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property HasPartialCals in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public bool HasPartialCals {
            get {
                return this._HasPartialCals;
            }
            set {
                this._HasPartialCals = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string TableName {
            get {
                return this._TableName;
            }
            set {
                this._TableName = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property PrimaryKeyName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string PrimaryKeyName {
            get {
                return this._PrimaryKeyName;
            }
            set {
                this._PrimaryKeyName = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid PrimaryKey {
            get {
                return this._PrimaryKey;
            }
            set {
                this._PrimaryKey = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nCallSheetUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nCallSheetUID {
            get {
                return this._nCallSheetUID;
            }
            set {
                this._nCallSheetUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nGroupUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nGroupUID {
            get {
                return this._nGroupUID;
            }
            set {
                this._nGroupUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nAssetUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAssetUID {
            get {
                return this._nAssetUID;
            }
            set {
                this._nAssetUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nTypeUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nTypeUID {
            get {
                return this._nTypeUID;
            }
            set {
                this._nTypeUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nFacilityUID {
            get {
                return this._nFacilityUID;
            }
            set {
                this._nFacilityUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nDepartmentUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nDepartmentUID {
            get {
                return this._nDepartmentUID;
            }
            set {
                this._nDepartmentUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nWorkingFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nWorkingFacilityUID {
            get {
                return this._nWorkingFacilityUID;
            }
            set {
                this._nWorkingFacilityUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nOwningLabUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nOwningLabUID {
            get {
                return this._nOwningLabUID;
            }
            set {
                this._nOwningLabUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nCategoryUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nCategoryUID {
            get {
                return this._nCategoryUID;
            }
            set {
                this._nCategoryUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nSubCategoryUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nSubCategoryUID {
            get {
                return this._nSubCategoryUID;
            }
            set {
                this._nSubCategoryUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nProcedureUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nProcedureUID {
            get {
                return this._nProcedureUID;
            }
            set {
                this._nProcedureUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nTypeProcedureDefaultUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nTypeProcedureDefaultUID {
            get {
                return this._nTypeProcedureDefaultUID;
            }
            set {
                this._nTypeProcedureDefaultUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nAssignedTechUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nAssignedTechUID {
            get {
                return this._nAssignedTechUID;
            }
            set {
                this._nAssignedTechUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nTechnicianUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nTechnicianUID {
            get {
                return this._nTechnicianUID;
            }
            set {
                this._nTechnicianUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nQCApprovedByUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nQCApprovedByUID {
            get {
                return this._nQCApprovedByUID;
            }
            set {
                this._nQCApprovedByUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nTechnicianApprovedByUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nTechnicianApprovedByUID {
            get {
                return this._nTechnicianApprovedByUID;
            }
            set {
                this._nTechnicianApprovedByUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nReturnedByUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nReturnedByUID {
            get {
                return this._nReturnedByUID;
            }
            set {
                this._nReturnedByUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nSubContractorUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nSubContractorUID {
            get {
                return this._nSubContractorUID;
            }
            set {
                this._nSubContractorUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nJobNumberUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nJobNumberUID {
            get {
                return this._nJobNumberUID;
            }
            set {
                this._nJobNumberUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nCalendarUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nCalendarUID {
            get {
                return this._nCalendarUID;
            }
            set {
                this._nCalendarUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nInvoiceUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nInvoiceUID {
            get {
                return this._nInvoiceUID;
            }
            set {
                this._nInvoiceUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nCallSheetAttributeUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nCallSheetAttributeUID {
            get {
                return this._nCallSheetAttributeUID;
            }
            set {
                this._nCallSheetAttributeUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nSubContHours in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nSubContHours {
            get {
                return this._nSubContHours;
            }
            set {
                this._nSubContHours = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nSubContCost in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nSubContCost {
            get {
                return this._nSubContCost;
            }
            set {
                this._nSubContCost = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nSubContLabCost in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nSubContLabCost {
            get {
                return this._nSubContLabCost;
            }
            set {
                this._nSubContLabCost = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nCost in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nCost {
            get {
                return this._nCost;
            }
            set {
                this._nCost = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nAllocated in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nAllocated {
            get {
                return this._nAllocated;
            }
            set {
                this._nAllocated = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nAllocatedParts in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nAllocatedParts {
            get {
                return this._nAllocatedParts;
            }
            set {
                this._nAllocatedParts = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cContactInfo in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cContactInfo {
            get {
                return this._cContactInfo;
            }
            set {
                this._cContactInfo = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cInitialCondition in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cInitialCondition {
            get {
                return this._cInitialCondition;
            }
            set {
                this._cInitialCondition = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cServiceReason in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cServiceReason {
            get {
                return this._cServiceReason;
            }
            set {
                this._cServiceReason = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cCallSheetType in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cCallSheetType {
            get {
                return this._cCallSheetType;
            }
            set {
                this._cCallSheetType = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cStickerType in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cStickerType {
            get {
                return this._cStickerType;
            }
            set {
                this._cStickerType = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cCallSheetStatus in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cCallSheetStatus {
            get {
                return this._cCallSheetStatus;
            }
            set {
                this._cCallSheetStatus = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cCallSheetNumber in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cCallSheetNumber {
            get {
                return this._cCallSheetNumber;
            }
            set {
                this._cCallSheetNumber = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cCertificationNumber in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cCertificationNumber {
            get {
                return this._cCertificationNumber;
            }
            set {
                this._cCertificationNumber = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cInterval in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cInterval {
            get {
                return this._cInterval;
            }
            set {
                this._cInterval = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cIntervalUOM in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cIntervalUOM {
            get {
                return this._cIntervalUOM;
            }
            set {
                this._cIntervalUOM = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cTemperature in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cTemperature {
            get {
                return this._cTemperature;
            }
            set {
                this._cTemperature = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cTemperatureUOM in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cTemperatureUOM {
            get {
                return this._cTemperatureUOM;
            }
            set {
                this._cTemperatureUOM = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cHumidity in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cHumidity {
            get {
                return this._cHumidity;
            }
            set {
                this._cHumidity = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cHumidityUOM in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cHumidityUOM {
            get {
                return this._cHumidityUOM;
            }
            set {
                this._cHumidityUOM = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cPressure in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cPressure {
            get {
                return this._cPressure;
            }
            set {
                this._cPressure = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cPressureUOM in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cPressureUOM {
            get {
                return this._cPressureUOM;
            }
            set {
                this._cPressureUOM = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cLocation in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cLocation {
            get {
                return this._cLocation;
            }
            set {
                this._cLocation = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cArea in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cArea {
            get {
                return this._cArea;
            }
            set {
                this._cArea = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cCertFormat in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cCertFormat {
            get {
                return this._cCertFormat;
            }
            set {
                this._cCertFormat = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cWorkOrderResults in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cWorkOrderResults {
            get {
                return this._cWorkOrderResults;
            }
            set {
                this._cWorkOrderResults = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cReturnedTo in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cReturnedTo {
            get {
                return this._cReturnedTo;
            }
            set {
                this._cReturnedTo = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tOpenDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tOpenDate {
            get {
                return this._tOpenDate;
            }
            set {
                this._tOpenDate = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tRequiredDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tRequiredDate {
            get {
                return this._tRequiredDate;
            }
            set {
                this._tRequiredDate = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tDelayDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tDelayDate {
            get {
                return this._tDelayDate;
            }
            set {
                this._tDelayDate = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tMaintDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tMaintDate {
            get {
                return this._tMaintDate;
            }
            set {
                this._tMaintDate = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tMaintNextDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tMaintNextDate {
            get {
                return this._tMaintNextDate;
            }
            set {
                this._tMaintNextDate = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tQCApprovedDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tQCApprovedDate {
            get {
                return this._tQCApprovedDate;
            }
            set {
                this._tQCApprovedDate = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tTechnicianApprovedDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tTechnicianApprovedDate {
            get {
                return this._tTechnicianApprovedDate;
            }
            set {
                this._tTechnicianApprovedDate = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tClosedDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tClosedDate {
            get {
                return this._tClosedDate;
            }
            set {
                this._tClosedDate = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tReturnedDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tReturnedDate {
            get {
                return this._tReturnedDate;
            }
            set {
                this._tReturnedDate = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nQuantity in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> nQuantity {
            get {
                return this._nQuantity;
            }
            set {
                this._nQuantity = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nPriority in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> nPriority {
            get {
                return this._nPriority;
            }
            set {
                this._nPriority = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nTechnicianPriority in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> nTechnicianPriority {
            get {
                return this._nTechnicianPriority;
            }
            set {
                this._nTechnicianPriority = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nRevision in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> nRevision {
            get {
                return this._nRevision;
            }
            set {
                this._nRevision = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lExpedite in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lExpedite {
            get {
                return this._lExpedite;
            }
            set {
                this._lExpedite = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lISOCert in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lISOCert {
            get {
                return this._lISOCert;
            }
            set {
                this._lISOCert = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lOnSite in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lOnSite {
            get {
                return this._lOnSite;
            }
            set {
                this._lOnSite = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lReturnNoMaint in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lReturnNoMaint {
            get {
                return this._lReturnNoMaint;
            }
            set {
                this._lReturnNoMaint = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lSubContracted in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lSubContracted {
            get {
                return this._lSubContracted;
            }
            set {
                this._lSubContracted = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lOOT in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lOOT {
            get {
                return this._lOOT;
            }
            set {
                this._lOOT = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lClosed in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lClosed {
            get {
                return this._lClosed;
            }
            set {
                this._lClosed = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lDelayed in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lDelayed {
            get {
                return this._lDelayed;
            }
            set {
                this._lDelayed = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lCancelled in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lCancelled {
            get {
                return this._lCancelled;
            }
            set {
                this._lCancelled = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lOptional1 in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lOptional1 {
            get {
                return this._lOptional1;
            }
            set {
                this._lOptional1 = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lOptional2 in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lOptional2 {
            get {
                return this._lOptional2;
            }
            set {
                this._lOptional2 = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property mCallSheetNotes in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mCallSheetNotes {
            get {
                return this._mCallSheetNotes;
            }
            set {
                this._mCallSheetNotes = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property mAccuracyNotes in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mAccuracyNotes {
            get {
                return this._mAccuracyNotes;
            }
            set {
                this._mAccuracyNotes = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property mUncertaintyNotes in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mUncertaintyNotes {
            get {
                return this._mUncertaintyNotes;
            }
            set {
                this._mUncertaintyNotes = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property mSubContractorNotes in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mSubContractorNotes {
            get {
                return this._mSubContractorNotes;
            }
            set {
                this._mSubContractorNotes = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property mOOTNotes in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mOOTNotes {
            get {
                return this._mOOTNotes;
            }
            set {
                this._mOOTNotes = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property mStickerNotes in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mStickerNotes {
            get {
                return this._mStickerNotes;
            }
            set {
                this._mStickerNotes = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lActive in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lActive {
            get {
                return this._lActive;
            }
            set {
                this._lActive = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lDeleted in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lDeleted {
            get {
                return this._lDeleted;
            }
            set {
                this._lDeleted = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lApproved in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lApproved {
            get {
                return this._lApproved;
            }
            set {
                this._lApproved = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lAdded in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lAdded {
            get {
                return this._lAdded;
            }
            set {
                this._lAdded = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddFacilityUID {
            get {
                return this._nAddFacilityUID;
            }
            set {
                this._nAddFacilityUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddUserUID {
            get {
                return this._nAddUserUID;
            }
            set {
                this._nAddUserUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tAddTime {
            get {
                return this._tAddTime;
            }
            set {
                this._tAddTime = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateFacilityUID {
            get {
                return this._nUpdateFacilityUID;
            }
            set {
                this._nUpdateFacilityUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateUserUID {
            get {
                return this._nUpdateUserUID;
            }
            set {
                this._nUpdateUserUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tUpdateTime {
            get {
                return this._tUpdateTime;
            }
            set {
                this._tUpdateTime = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tMobileTime {
            get {
                return this._tMobileTime;
            }
            set {
                this._tMobileTime = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tSystemUpdateTime {
            get {
                return this._tSystemUpdateTime;
            }
            set {
                this._tSystemUpdateTime = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nImportUID {
            get {
                return this._nImportUID;
            }
            set {
                this._nImportUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Asset in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Asset Asset {
            get {
                return this._Asset;
            }
            set {
                this._Asset = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Calendar in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Calendar Calendar {
            get {
                return this._Calendar;
            }
            set {
                this._Calendar = value;
            }
        }
        
        /// <summary>
        /// There are no comments for CallSheetAttribute in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public CallSheetAttribute CallSheetAttribute {
            get {
                return this._CallSheetAttribute;
            }
            set {
                this._CallSheetAttribute = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Category in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Category Category {
            get {
                return this._Category;
            }
            set {
                this._Category = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Facility in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Facility Facility {
            get {
                return this._Facility;
            }
            set {
                this._Facility = value;
            }
        }
        
        /// <summary>
        /// There are no comments for OwningLab in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Facility OwningLab {
            get {
                return this._OwningLab;
            }
            set {
                this._OwningLab = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Department in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Facility Department {
            get {
                return this._Department;
            }
            set {
                this._Department = value;
            }
        }
        
        /// <summary>
        /// There are no comments for SubContractor in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Facility SubContractor {
            get {
                return this._SubContractor;
            }
            set {
                this._SubContractor = value;
            }
        }
        
        /// <summary>
        /// There are no comments for WorkingFacility in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Facility WorkingFacility {
            get {
                return this._WorkingFacility;
            }
            set {
                this._WorkingFacility = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Invoice in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Invoice Invoice {
            get {
                return this._Invoice;
            }
            set {
                this._Invoice = value;
            }
        }
        
        /// <summary>
        /// There are no comments for JobNumber in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public JobNumber JobNumber {
            get {
                return this._JobNumber;
            }
            set {
                this._JobNumber = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Procedure in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Procedure Procedure {
            get {
                return this._Procedure;
            }
            set {
                this._Procedure = value;
            }
        }
        
        /// <summary>
        /// There are no comments for SubCategory in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public SubCategory SubCategory {
            get {
                return this._SubCategory;
            }
            set {
                this._SubCategory = value;
            }
        }
        
        /// <summary>
        /// There are no comments for TypeProcedureDefault in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public TypeProcedureDefault TypeProcedureDefault {
            get {
                return this._TypeProcedureDefault;
            }
            set {
                this._TypeProcedureDefault = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Type in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Type Type {
            get {
                return this._Type;
            }
            set {
                this._Type = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Technician in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public User Technician {
            get {
                return this._Technician;
            }
            set {
                this._Technician = value;
            }
        }
        
        /// <summary>
        /// There are no comments for AssignedTech in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public User AssignedTech {
            get {
                return this._AssignedTech;
            }
            set {
                this._AssignedTech = value;
            }
        }
        
        /// <summary>
        /// There are no comments for QCApprovedBy in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public User QCApprovedBy {
            get {
                return this._QCApprovedBy;
            }
            set {
                this._QCApprovedBy = value;
            }
        }
        
        /// <summary>
        /// There are no comments for ReturnedBy in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public User ReturnedBy {
            get {
                return this._ReturnedBy;
            }
            set {
                this._ReturnedBy = value;
            }
        }
        
        /// <summary>
        /// There are no comments for TechnicianApprovedBy in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public User TechnicianApprovedBy {
            get {
                return this._TechnicianApprovedBy;
            }
            set {
                this._TechnicianApprovedBy = value;
            }
        }
    }
}

#pragma warning restore 1591

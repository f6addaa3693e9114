namespace Vellavan.Client
{
    #region Namespaces

    using System;
    using System.Data.Services.Client;
    using System.Data.Services.Common;
    
    #endregion
    
    /// <summary>
    /// There are no comments for JobNumber in the schema.
    /// </summary>

    [System.Data.Services.Common.DataServiceKeyAttribute("nJobNumberUID")]
    public class JobNumber
    {
        /// <summary>
        /// Create a new JobNumber object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nJobNumberUID">Initial value of nJobNumberUID.</param>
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static JobNumber CreateJobNumber(global::System.Guid primaryKey, global::System.Guid nJobNumberUID, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            JobNumber jobNumber = new JobNumber();
            jobNumber.PrimaryKey = primaryKey;
            jobNumber.nJobNumberUID = nJobNumberUID;
            jobNumber.lActive = lActive;
            jobNumber.lDeleted = lDeleted;
            jobNumber.lApproved = lApproved;
            jobNumber.lAdded = lAdded;
            jobNumber.nAddFacilityUID = nAddFacilityUID;
            jobNumber.nAddUserUID = nAddUserUID;
            jobNumber.tAddTime = tAddTime;
            jobNumber.nUpdateFacilityUID = nUpdateFacilityUID;
            jobNumber.nUpdateUserUID = nUpdateUserUID;
            jobNumber.tUpdateTime = tUpdateTime;
            jobNumber.tMobileTime = tMobileTime;
            return jobNumber;
        }
        #region Properties
    
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string TableName
        {
            get
            {
                return this._TableName;
            }
            set
            {
                this._TableName = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
    
        /// <summary>
        /// There are no comments for Property PrimaryKeyName in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string PrimaryKeyName
        {
            get
            {
                return this._PrimaryKeyName;
            }
            set
            {
                this._PrimaryKeyName = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
    
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid PrimaryKey
        {
            get
            {
                return this._PrimaryKey;
            }
            set
            {
                this._PrimaryKey = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _PrimaryKey;
    
        /// <summary>
        /// There are no comments for Property nJobNumberUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nJobNumberUID
        {
            get
            {
                return this._nJobNumberUID;
            }
            set
            {
                this._nJobNumberUID = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nJobNumberUID;
    
        /// <summary>
        /// There are no comments for Property nFundingAuthorityUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.Guid> nFundingAuthorityUID
        {
            get
            {
                return this._nFundingAuthorityUID;
            }
            set
            {
                this._nFundingAuthorityUID = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nFundingAuthorityUID;
    
        /// <summary>
        /// There are no comments for Property nProjectUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.Guid> nProjectUID
        {
            get
            {
                return this._nProjectUID;
            }
            set
            {
                this._nProjectUID = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nProjectUID;
    
        /// <summary>
        /// There are no comments for Property nAmount in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<decimal> nAmount
        {
            get
            {
                return this._nAmount;
            }
            set
            {
                this._nAmount = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<decimal> _nAmount;
    
        /// <summary>
        /// There are no comments for Property nMinAmount in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<decimal> nMinAmount
        {
            get
            {
                return this._nMinAmount;
            }
            set
            {
                this._nMinAmount = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<decimal> _nMinAmount;
    
        /// <summary>
        /// There are no comments for Property nAllocateAmount in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<decimal> nAllocateAmount
        {
            get
            {
                return this._nAllocateAmount;
            }
            set
            {
                this._nAllocateAmount = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<decimal> _nAllocateAmount;
    
        /// <summary>
        /// There are no comments for Property nUsedAmount in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<decimal> nUsedAmount
        {
            get
            {
                return this._nUsedAmount;
            }
            set
            {
                this._nUsedAmount = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<decimal> _nUsedAmount;
    
        /// <summary>
        /// There are no comments for Property cJobOrderNumber in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cJobOrderNumber
        {
            get
            {
                return this._cJobOrderNumber;
            }
            set
            {
                this._cJobOrderNumber = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cJobOrderNumber;
    
        /// <summary>
        /// There are no comments for Property cClientAuthCode in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cClientAuthCode
        {
            get
            {
                return this._cClientAuthCode;
            }
            set
            {
                this._cClientAuthCode = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cClientAuthCode;
    
        /// <summary>
        /// There are no comments for Property tStartDate in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.DateTime> tStartDate
        {
            get
            {
                return this._tStartDate;
            }
            set
            {
                this._tStartDate = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tStartDate;
    
        /// <summary>
        /// There are no comments for Property tEndDate in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.DateTime> tEndDate
        {
            get
            {
                return this._tEndDate;
            }
            set
            {
                this._tEndDate = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tEndDate;
    
        /// <summary>
        /// There are no comments for Property mNotes in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string mNotes
        {
            get
            {
                return this._mNotes;
            }
            set
            {
                this._mNotes = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _mNotes;
    
        /// <summary>
        /// There are no comments for Property lLevelOfEffort in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<int> lLevelOfEffort
        {
            get
            {
                return this._lLevelOfEffort;
            }
            set
            {
                this._lLevelOfEffort = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<int> _lLevelOfEffort;
    
        /// <summary>
        /// There are no comments for Property lActive in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lActive;
    
        /// <summary>
        /// There are no comments for Property lDeleted in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;
    
        /// <summary>
        /// There are no comments for Property lApproved in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;
    
        /// <summary>
        /// There are no comments for Property lAdded in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;
    
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddFacilityUID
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddFacilityUID;
    
        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddUserUID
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddUserUID;
    
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tAddTime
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tAddTime;
    
        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateFacilityUID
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateFacilityUID;
    
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateUserUID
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateUserUID;
    
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tUpdateTime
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tUpdateTime;
    
        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tMobileTime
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tMobileTime;
    
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.DateTime> tSystemUpdateTime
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tSystemUpdateTime;
    
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.Guid> nImportUID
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nImportUID;
    
        /// <summary>
        /// There are no comments for Property FundingAuthority in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Facility FundingAuthority
        {
            get
            {
                return this._FundingAuthority;
            }
            set
            {
                this._FundingAuthority = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Facility _FundingAuthority;
        #endregion
    }
}

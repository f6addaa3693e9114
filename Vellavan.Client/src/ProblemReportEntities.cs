namespace Vellavan.Client {
    using System;
    using System.Data.Services.Common;
    using System.CodeDom.Compiler;
    
    
    /// <summary>
    /// There are no comments for CallSheetResultStandardLink in the schema.
    /// </summary>
    /// <KeyProperties>
    /// nCallSheetResultStandardLinkUID
    /// </KeyProperties>
    [DataServiceKeyAttribute("nCallSheetResultStandardLinkUID")]
    public class CallSheetResultStandardLink
    {
        /// <summary>
        /// Create a new CallSheetResultStandardLink object.
        /// </summary>
        /// <param name="primaryKey">Initial value of the PrimaryKey property.</param>
        /// <param name="nCallSheetResultStandardLinkUID">Initial value of the nCallSheetResultStandardLinkUID property.</param>
        /// <param name="nCallSheetResultUID">Initial value of the nCallSheetResultUID property.</param>
        /// <param name="nCallSheetStandardLinkUID">Initial value of the nCallSheetStandardLinkUID property.</param>
        /// <param name="lActive">Initial value of the lActive property.</param>
        /// <param name="lDeleted">Initial value of the lDeleted property.</param>
        /// <param name="lApproved">Initial value of the lApproved property.</param>
        /// <param name="lAdded">Initial value of the lAdded property.</param>
        /// <param name="nAddFacilityUID">Initial value of the nAddFacilityUID property.</param>
        /// <param name="nAddUserUID">Initial value of the nAddUserUID property.</param>
        /// <param name="tAddTime">Initial value of the tAddTime property.</param>
        /// <param name="nUpdateFacilityUID">Initial value of the nUpdateFacilityUID property.</param>
        /// <param name="nUpdateUserUID">Initial value of the nUpdateUserUID property.</param>
        /// <param name="tUpdateTime">Initial value of the tUpdateTime property.</param>
        /// <param name="tMobileTime">Initial value of the tMobileTime property.</param>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public static CallSheetResultStandardLink CreateCallSheetResultStandardLink(global::System.Guid primaryKey, global::System.Guid nCallSheetResultStandardLinkUID, global::System.Guid nCallSheetResultUID, global::System.Guid nCallSheetStandardLinkUID, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            CallSheetResultStandardLink callSheetResultStandardLink = new CallSheetResultStandardLink();
            callSheetResultStandardLink.PrimaryKey = primaryKey;
            callSheetResultStandardLink.nCallSheetResultStandardLinkUID = nCallSheetResultStandardLinkUID;
            callSheetResultStandardLink.nCallSheetResultUID = nCallSheetResultUID;
            callSheetResultStandardLink.nCallSheetStandardLinkUID = nCallSheetStandardLinkUID;
            callSheetResultStandardLink.lActive = lActive;
            callSheetResultStandardLink.lDeleted = lDeleted;
            callSheetResultStandardLink.lApproved = lApproved;
            callSheetResultStandardLink.lAdded = lAdded;
            callSheetResultStandardLink.nAddFacilityUID = nAddFacilityUID;
            callSheetResultStandardLink.nAddUserUID = nAddUserUID;
            callSheetResultStandardLink.tAddTime = tAddTime;
            callSheetResultStandardLink.nUpdateFacilityUID = nUpdateFacilityUID;
            callSheetResultStandardLink.nUpdateUserUID = nUpdateUserUID;
            callSheetResultStandardLink.tUpdateTime = tUpdateTime;
            callSheetResultStandardLink.tMobileTime = tMobileTime;
            return callSheetResultStandardLink;
        }
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        /// <summary>
        /// There are no comments for Property PrimaryKeyName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid PrimaryKey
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Guid _PrimaryKey;
        /// <summary>
        /// There are no comments for Property nCallSheetResultStandardLinkUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nCallSheetResultStandardLinkUID
        {
            get
            {
                return this._nCallSheetResultStandardLinkUID;
            }
            set
            {
                this._nCallSheetResultStandardLinkUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Guid _nCallSheetResultStandardLinkUID;
        /// <summary>
        /// There are no comments for Property nCallSheetResultUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nCallSheetResultUID
        {
            get
            {
                return this._nCallSheetResultUID;
            }
            set
            {
                this._nCallSheetResultUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Guid _nCallSheetResultUID;
        /// <summary>
        /// There are no comments for Property nCallSheetStandardLinkUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nCallSheetStandardLinkUID
        {
            get
            {
                return this._nCallSheetStandardLinkUID;
            }
            set
            {
                this._nCallSheetStandardLinkUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Guid _nCallSheetStandardLinkUID;
        /// <summary>
        /// There are no comments for Property lActive in the schema.
        /// </summary>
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
        private int _lActive;
        /// <summary>
        /// There are no comments for Property lDeleted in the schema.
        /// </summary>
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
        private int _lDeleted;
        /// <summary>
        /// There are no comments for Property lApproved in the schema.
        /// </summary>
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
        private int _lApproved;
        /// <summary>
        /// There are no comments for Property lAdded in the schema.
        /// </summary>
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
        private int _lAdded;
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nAddFacilityUID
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
        private Guid _nAddFacilityUID;
        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nAddUserUID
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
        private Guid _nAddUserUID;
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public DateTime tAddTime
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
        private DateTime _tAddTime;
        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nUpdateFacilityUID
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
        private Guid _nUpdateFacilityUID;
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nUpdateUserUID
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
        private Guid _nUpdateUserUID;
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public DateTime tUpdateTime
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
        private DateTime _tUpdateTime;
        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public DateTime tMobileTime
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
        private DateTime _tMobileTime;
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<DateTime> tSystemUpdateTime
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
        private Nullable<DateTime> _tSystemUpdateTime;
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nImportUID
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
        private Nullable<Guid> _nImportUID;
        /// <summary>
        /// There are no comments for CallSheetResult in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public CallSheetResult CallSheetResult
        {
            get
            {
                return this._CallSheetResult;
            }
            set
            {
                this._CallSheetResult = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private CallSheetResult _CallSheetResult;
        /// <summary>
        /// There are no comments for CallSheetStandardLink in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public CallSheetStandardLink CallSheetStandardLink
        {
            get
            {
                return this._CallSheetStandardLink;
            }
            set
            {
                this._CallSheetStandardLink = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private CallSheetStandardLink _CallSheetStandardLink;
    }
    /// <summary>
    /// There are no comments for ProblemReport in the schema.
    /// </summary>
    /// <KeyProperties>
    /// nProblemReportsUID
    /// </KeyProperties>
    [DataServiceKeyAttribute("nProblemReportsUID")]
    public class ProblemReport
    {
        /// <summary>
        /// Create a new ProblemReport object.
        /// </summary>
        /// <param name="primaryKey">Initial value of the PrimaryKey property.</param>
        /// <param name="nProblemReportsUID">Initial value of the nProblemReportsUID property.</param>
        /// <param name="lActive">Initial value of the lActive property.</param>
        /// <param name="lDeleted">Initial value of the lDeleted property.</param>
        /// <param name="lApproved">Initial value of the lApproved property.</param>
        /// <param name="lAdded">Initial value of the lAdded property.</param>
        /// <param name="lLocked">Initial value of the lLocked property.</param>
        /// <param name="nAddFacilityUID">Initial value of the nAddFacilityUID property.</param>
        /// <param name="nAddUserUID">Initial value of the nAddUserUID property.</param>
        /// <param name="tAddTime">Initial value of the tAddTime property.</param>
        /// <param name="nUpdateFacilityUID">Initial value of the nUpdateFacilityUID property.</param>
        /// <param name="nUpdateUserUID">Initial value of the nUpdateUserUID property.</param>
        /// <param name="tUpdateTime">Initial value of the tUpdateTime property.</param>
        /// <param name="tMobileTime">Initial value of the tMobileTime property.</param>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public static ProblemReport CreateProblemReport(global::System.Guid primaryKey, global::System.Guid nProblemReportsUID, int lActive, int lDeleted, int lApproved, int lAdded, int lLocked, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            ProblemReport problemReport = new ProblemReport();
            problemReport.PrimaryKey = primaryKey;
            problemReport.nProblemReportsUID = nProblemReportsUID;
            problemReport.lActive = lActive;
            problemReport.lDeleted = lDeleted;
            problemReport.lApproved = lApproved;
            problemReport.lAdded = lAdded;
            problemReport.lLocked = lLocked;
            problemReport.nAddFacilityUID = nAddFacilityUID;
            problemReport.nAddUserUID = nAddUserUID;
            problemReport.tAddTime = tAddTime;
            problemReport.nUpdateFacilityUID = nUpdateFacilityUID;
            problemReport.nUpdateUserUID = nUpdateUserUID;
            problemReport.tUpdateTime = tUpdateTime;
            problemReport.tMobileTime = tMobileTime;
            return problemReport;
        }
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        /// <summary>
        /// There are no comments for Property PrimaryKeyName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid PrimaryKey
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Guid _PrimaryKey;
        /// <summary>
        /// There are no comments for Property nProblemReportsUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nProblemReportsUID
        {
            get
            {
                return this._nProblemReportsUID;
            }
            set
            {
                this._nProblemReportsUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Guid _nProblemReportsUID;
        /// <summary>
        /// There are no comments for Property nProcedureUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nProcedureUID
        {
            get
            {
                return this._nProcedureUID;
            }
            set
            {
                this._nProcedureUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<Guid> _nProcedureUID;
        /// <summary>
        /// There are no comments for Property nTypeProcedureDefaultUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nTypeProcedureDefaultUID
        {
            get
            {
                return this._nTypeProcedureDefaultUID;
            }
            set
            {
                this._nTypeProcedureDefaultUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<Guid> _nTypeProcedureDefaultUID;
        /// <summary>
        /// There are no comments for Property nTypeUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nTypeUID
        {
            get
            {
                return this._nTypeUID;
            }
            set
            {
                this._nTypeUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<Guid> _nTypeUID;
        /// <summary>
        /// There are no comments for Property nSubmittedByUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nSubmittedByUID
        {
            get
            {
                return this._nSubmittedByUID;
            }
            set
            {
                this._nSubmittedByUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<Guid> _nSubmittedByUID;
        /// <summary>
        /// There are no comments for Property nApprovedByUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nApprovedByUID
        {
            get
            {
                return this._nApprovedByUID;
            }
            set
            {
                this._nApprovedByUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<Guid> _nApprovedByUID;
        /// <summary>
        /// There are no comments for Property nFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nFacilityUID
        {
            get
            {
                return this._nFacilityUID;
            }
            set
            {
                this._nFacilityUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<Guid> _nFacilityUID;
        /// <summary>
        /// There are no comments for Property nWorkingFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nWorkingFacilityUID
        {
            get
            {
                return this._nWorkingFacilityUID;
            }
            set
            {
                this._nWorkingFacilityUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<Guid> _nWorkingFacilityUID;
        /// <summary>
        /// There are no comments for Property nCallSheetUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nCallSheetUID
        {
            get
            {
                return this._nCallSheetUID;
            }
            set
            {
                this._nCallSheetUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<Guid> _nCallSheetUID;
        /// <summary>
        /// There are no comments for Property cAuthority in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cAuthority
        {
            get
            {
                return this._cAuthority;
            }
            set
            {
                this._cAuthority = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cAuthority;
        /// <summary>
        /// There are no comments for Property cProblemNumber in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cProblemNumber
        {
            get
            {
                return this._cProblemNumber;
            }
            set
            {
                this._cProblemNumber = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cProblemNumber;
        /// <summary>
        /// There are no comments for Property cReferenceNumber in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cReferenceNumber
        {
            get
            {
                return this._cReferenceNumber;
            }
            set
            {
                this._cReferenceNumber = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cReferenceNumber;
        /// <summary>
        /// There are no comments for Property cEngineer in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cEngineer
        {
            get
            {
                return this._cEngineer;
            }
            set
            {
                this._cEngineer = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cEngineer;
        /// <summary>
        /// There are no comments for Property cArea in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cArea
        {
            get
            {
                return this._cArea;
            }
            set
            {
                this._cArea = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cArea;
        /// <summary>
        /// There are no comments for Property cCategory in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cCategory
        {
            get
            {
                return this._cCategory;
            }
            set
            {
                this._cCategory = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cCategory;
        /// <summary>
        /// There are no comments for Property cProblemType in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cProblemType
        {
            get
            {
                return this._cProblemType;
            }
            set
            {
                this._cProblemType = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cProblemType;
        /// <summary>
        /// There are no comments for Property cStatus in the schema.
        /// </summary>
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
        private string _cStatus;
        /// <summary>
        /// There are no comments for Property tStatusDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<DateTime> tStatusDate
        {
            get
            {
                return this._tStatusDate;
            }
            set
            {
                this._tStatusDate = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<DateTime> _tStatusDate;
        /// <summary>
        /// There are no comments for Property tIssueDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<DateTime> tIssueDate
        {
            get
            {
                return this._tIssueDate;
            }
            set
            {
                this._tIssueDate = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<DateTime> _tIssueDate;
        /// <summary>
        /// There are no comments for Property tSubmittedDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<DateTime> tSubmittedDate
        {
            get
            {
                return this._tSubmittedDate;
            }
            set
            {
                this._tSubmittedDate = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<DateTime> _tSubmittedDate;
        /// <summary>
        /// There are no comments for Property tResolvedDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<DateTime> tResolvedDate
        {
            get
            {
                return this._tResolvedDate;
            }
            set
            {
                this._tResolvedDate = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<DateTime> _tResolvedDate;
        /// <summary>
        /// There are no comments for Property tClosedDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<DateTime> tClosedDate
        {
            get
            {
                return this._tClosedDate;
            }
            set
            {
                this._tClosedDate = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<DateTime> _tClosedDate;
        /// <summary>
        /// There are no comments for Property mProblem in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mProblem
        {
            get
            {
                return this._mProblem;
            }
            set
            {
                this._mProblem = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mProblem;
        /// <summary>
        /// There are no comments for Property mLocalResponse in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mLocalResponse
        {
            get
            {
                return this._mLocalResponse;
            }
            set
            {
                this._mLocalResponse = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mLocalResponse;
        /// <summary>
        /// There are no comments for Property mTechnicalResponse in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mTechnicalResponse
        {
            get
            {
                return this._mTechnicalResponse;
            }
            set
            {
                this._mTechnicalResponse = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mTechnicalResponse;
        /// <summary>
        /// There are no comments for Property lSubmitted in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<int> lSubmitted
        {
            get
            {
                return this._lSubmitted;
            }
            set
            {
                this._lSubmitted = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<int> _lSubmitted;
        /// <summary>
        /// There are no comments for Property lActive in the schema.
        /// </summary>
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
        private int _lActive;
        /// <summary>
        /// There are no comments for Property lDeleted in the schema.
        /// </summary>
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
        private int _lDeleted;
        /// <summary>
        /// There are no comments for Property lApproved in the schema.
        /// </summary>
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
        private int _lApproved;
        /// <summary>
        /// There are no comments for Property lAdded in the schema.
        /// </summary>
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
        private int _lAdded;
        /// <summary>
        /// There are no comments for Property lLocked in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lLocked
        {
            get
            {
                return this._lLocked;
            }
            set
            {
                this._lLocked = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lLocked;
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nAddFacilityUID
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
        private Guid _nAddFacilityUID;
        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nAddUserUID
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
        private Guid _nAddUserUID;
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public DateTime tAddTime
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
        private DateTime _tAddTime;
        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nUpdateFacilityUID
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
        private Guid _nUpdateFacilityUID;
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Guid nUpdateUserUID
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
        private Guid _nUpdateUserUID;
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public DateTime tUpdateTime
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
        private DateTime _tUpdateTime;
        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public DateTime tMobileTime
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
        private DateTime _tMobileTime;
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<DateTime> tSystemUpdateTime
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
        private Nullable<DateTime> _tSystemUpdateTime;
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<Guid> nImportUID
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
        private Nullable<Guid> _nImportUID;
        /// <summary>
        /// There are no comments for Property cModelNumber in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cModelNumber
        {
            get
            {
                return this._cModelNumber;
            }
            set
            {
                this._cModelNumber = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cModelNumber;
        /// <summary>
        /// There are no comments for Property cManufacturer in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cManufacturer
        {
            get
            {
                return this._cManufacturer;
            }
            set
            {
                this._cManufacturer = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cManufacturer;
        /// <summary>
        /// There are no comments for ApprovedBy in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public User ApprovedBy
        {
            get
            {
                return this._ApprovedBy;
            }
            set
            {
                this._ApprovedBy = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private User _ApprovedBy;
        /// <summary>
        /// There are no comments for Procedure in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Procedure Procedure
        {
            get
            {
                return this._Procedure;
            }
            set
            {
                this._Procedure = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Procedure _Procedure;
        /// <summary>
        /// There are no comments for SubmittedBy in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public User SubmittedBy
        {
            get
            {
                return this._SubmittedBy;
            }
            set
            {
                this._SubmittedBy = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private User _SubmittedBy;
        /// <summary>
        /// There are no comments for TypeProcedureDefault in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public TypeProcedureDefault TypeProcedureDefault
        {
            get
            {
                return this._TypeProcedureDefault;
            }
            set
            {
                this._TypeProcedureDefault = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private TypeProcedureDefault _TypeProcedureDefault;
        /// <summary>
        /// There are no comments for Type in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Type Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                this._Type = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Type _Type;
        /// <summary>
        /// There are no comments for Facility in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Facility Facility
        {
            get
            {
                return this._Facility;
            }
            set
            {
                this._Facility = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Facility _Facility;
        /// <summary>
        /// There are no comments for WorkingFacility in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Facility WorkingFacility
        {
            get
            {
                return this._WorkingFacility;
            }
            set
            {
                this._WorkingFacility = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Facility _WorkingFacility;
        /// <summary>
        /// There are no comments for CallSheet in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public CallSheet CallSheet
        {
            get
            {
                return this._CallSheet;
            }
            set
            {
                this._CallSheet = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private CallSheet _CallSheet;
    }
}

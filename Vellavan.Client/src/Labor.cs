namespace Vellavan.Client
{
    #region Namespaces

    using System;
    using System.Data.Services.Client;
    using System.Data.Services.Common;
    
    #endregion
    
    /// <summary>
    /// There are no comments for Labor in the schema.
    /// </summary>

    [System.Data.Services.Common.DataServiceKeyAttribute("nLaborUID")]
    public class Labor
    {
        /// <summary>
        /// Create a new Labor object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nLaborUID">Initial value of nLaborUID.</param>
        /// <param name="nUserUID">Initial value of nUserUID.</param>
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
        /// <param name="lShowNoCharge">Initial value of lShowNoCharge.</param>
        /// <param name="lNoCharge">Initial value of lNoCharge.</param>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static Labor CreateLabor(global::System.Guid primaryKey, global::System.Guid nLaborUID, global::System.Guid nUserUID, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime, int lShowNoCharge, int lNoCharge)
        {
            Labor labor = new Labor();
            labor.PrimaryKey = primaryKey;
            labor.nLaborUID = nLaborUID;
            labor.nUserUID = nUserUID;
            labor.lActive = lActive;
            labor.lDeleted = lDeleted;
            labor.lApproved = lApproved;
            labor.lAdded = lAdded;
            labor.nAddFacilityUID = nAddFacilityUID;
            labor.nAddUserUID = nAddUserUID;
            labor.tAddTime = tAddTime;
            labor.nUpdateFacilityUID = nUpdateFacilityUID;
            labor.nUpdateUserUID = nUpdateUserUID;
            labor.tUpdateTime = tUpdateTime;
            labor.tMobileTime = tMobileTime;
            labor.lShowNoCharge = lShowNoCharge;
            labor.lNoCharge = lNoCharge;
            return labor;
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
        /// There are no comments for Property nLaborUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nLaborUID
        {
            get
            {
                return this._nLaborUID;
            }
            set
            {
                this._nLaborUID = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nLaborUID;
    
        /// <summary>
        /// There are no comments for Property nCallSheetUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.Guid> nCallSheetUID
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nCallSheetUID;
    
        /// <summary>
        /// There are no comments for Property nUserUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUserUID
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUserUID;
    
        /// <summary>
        /// There are no comments for Property nJobNumberUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.Guid> nJobNumberUID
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
        private Nullable<global::System.Guid> _nJobNumberUID;
    
        /// <summary>
        /// There are no comments for Property nCost in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<decimal> nCost
        {
            get
            {
                return this._nCost;
            }
            set
            {
                this._nCost = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<decimal> _nCost;
    
        /// <summary>
        /// There are no comments for Property nRate in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<decimal> nRate
        {
            get
            {
                return this._nRate;
            }
            set
            {
                this._nRate = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<decimal> _nRate;
    
        /// <summary>
        /// There are no comments for Property nCategoryUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.Guid> nCategoryUID
        {
            get
            {
                return this._nCategoryUID;
            }
            set
            {
                this._nCategoryUID = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nCategoryUID;
    
        /// <summary>
        /// There are no comments for Property nSubCategoryUID in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.Guid> nSubCategoryUID
        {
            get
            {
                return this._nSubCategoryUID;
            }
            set
            {
                this._nSubCategoryUID = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nSubCategoryUID;
    
        /// <summary>
        /// There are no comments for Property cLaborAccount in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cLaborAccount
        {
            get
            {
                return this._cLaborAccount;
            }
            set
            {
                this._cLaborAccount = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cLaborAccount;
    
        /// <summary>
        /// There are no comments for Property nDuration in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<decimal> nDuration
        {
            get
            {
                return this._nDuration;
            }
            set
            {
                this._nDuration = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<decimal> _nDuration;
    
        /// <summary>
        /// There are no comments for Property tStartTime in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.DateTime> tStartTime
        {
            get
            {
                return this._tStartTime;
            }
            set
            {
                this._tStartTime = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tStartTime;
    
        /// <summary>
        /// There are no comments for Property tEndTime in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.DateTime> tEndTime
        {
            get
            {
                return this._tEndTime;
            }
            set
            {
                this._tEndTime = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tEndTime;
    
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
        /// There are no comments for Property lShowNoCharge in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lShowNoCharge
        {
            get
            {
                return this._lShowNoCharge;
            }
            set
            {
                this._lShowNoCharge = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lShowNoCharge;
    
        /// <summary>
        /// There are no comments for Property lNoCharge in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lNoCharge
        {
            get
            {
                return this._lNoCharge;
            }
            set
            {
                this._lNoCharge = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lNoCharge;
    
        /// <summary>
        /// There are no comments for Property Category in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Category Category
        {
            get
            {
                return this._Category;
            }
            set
            {
                this._Category = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Category _Category;
    
        /// <summary>
        /// There are no comments for Property JobNumber in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public JobNumber JobNumber
        {
            get
            {
                return this._JobNumber;
            }
            set
            {
                this._JobNumber = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private JobNumber _JobNumber;
    
        /// <summary>
        /// There are no comments for Property SubCategory in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public SubCategory SubCategory
        {
            get
            {
                return this._SubCategory;
            }
            set
            {
                this._SubCategory = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private SubCategory _SubCategory;
    
        /// <summary>
        /// There are no comments for Property User in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public User User
        {
            get
            {
                return this._User;
            }
            set
            {
                this._User = value;
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private User _User;
    
        /// <summary>
        /// There are no comments for Property CallSheet in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private CallSheet _CallSheet;
        #endregion
    }
}

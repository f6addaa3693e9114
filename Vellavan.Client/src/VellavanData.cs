namespace Vellavan.Client
{
    using System;
    using System.Data.Services.Common;
    using System.CodeDom.Compiler;

    #region Entities

    /// <summary>
    /// There are no comments for SubCategory in the schema.
    /// </summary>
    /// <KeyProperties>
    /// nSubCategoryUID
    /// </KeyProperties>
    [DataServiceKey("nSubCategoryUID")]
    public class SubCategory
    {        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nSubCategoryUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nCategoryUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cDescription;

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
        private Category _Category;      
        
        /// <summary>
        /// Create a new SubCategory object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nSubCategoryUID">Initial value of nSubCategoryUID.</param>
        /// <param name="nCategoryUID">Initial value of nCategoryUID.</param>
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
        public static SubCategory CreateSubCategory(global::System.Guid primaryKey, global::System.Guid nSubCategoryUID, global::System.Guid nCategoryUID, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            SubCategory subCategory = new SubCategory();
            subCategory.PrimaryKey = primaryKey;
            subCategory.nSubCategoryUID = nSubCategoryUID;
            subCategory.nCategoryUID = nCategoryUID;
            subCategory.lActive = lActive;
            subCategory.lDeleted = lDeleted;
            subCategory.lApproved = lApproved;
            subCategory.lAdded = lAdded;
            subCategory.nAddFacilityUID = nAddFacilityUID;
            subCategory.nAddUserUID = nAddUserUID;
            subCategory.tAddTime = tAddTime;
            subCategory.nUpdateFacilityUID = nUpdateFacilityUID;
            subCategory.nUpdateUserUID = nUpdateUserUID;
            subCategory.tUpdateTime = tUpdateTime;
            subCategory.tMobileTime = tMobileTime;
            return subCategory;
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
        
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid PrimaryKey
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
        
        /// <summary>
        /// There are no comments for Property nSubCategoryUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nSubCategoryUID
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

        /// <summary>
        /// There are no comments for Property nCategoryUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nCategoryUID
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
        
        /// <summary>
        /// There are no comments for Property cDescription in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cDescription
        {
            get
            {
                return this._cDescription;
            }
            set
            {
                this._cDescription = value;
            }
        }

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
        
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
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

        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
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

        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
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

        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Category in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
    }
   

    /// <summary>
    /// There are no comments for SystemCounter in the schema.
    /// </summary>
    /// <KeyProperties>
    /// nSystemCounterUID
    /// </KeyProperties>
    [DataServiceKey("nSystemCounterUID")]
    public class SystemCounter
    {
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nSystemCounterUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private decimal _nSystemCounter;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cLocationID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cTableName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cCurrentCount;
        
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

        /// <summary>
        /// Create a new SystemCounter object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nSystemCounterUID">Initial value of nSystemCounterUID.</param>
        /// <param name="nSystemCounter">Initial value of nSystemCounter.</param>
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
        public static SystemCounter CreateSystemCounter(global::System.Guid primaryKey, global::System.Guid nSystemCounterUID, decimal nSystemCounter, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            SystemCounter systemCounter = new SystemCounter();
            systemCounter.PrimaryKey = primaryKey;
            systemCounter.nSystemCounterUID = nSystemCounterUID;
            systemCounter.nSystemCounter = nSystemCounter;
            systemCounter.lActive = lActive;
            systemCounter.lDeleted = lDeleted;
            systemCounter.lApproved = lApproved;
            systemCounter.lAdded = lAdded;
            systemCounter.nAddFacilityUID = nAddFacilityUID;
            systemCounter.nAddUserUID = nAddUserUID;
            systemCounter.tAddTime = tAddTime;
            systemCounter.nUpdateFacilityUID = nUpdateFacilityUID;
            systemCounter.nUpdateUserUID = nUpdateUserUID;
            systemCounter.tUpdateTime = tUpdateTime;
            systemCounter.tMobileTime = tMobileTime;
            return systemCounter;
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
        
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid PrimaryKey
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
        
        /// <summary>
        /// There are no comments for Property nSystemCounterUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nSystemCounterUID
        {
            get
            {
                return this._nSystemCounterUID;
            }
            set
            {
                this._nSystemCounterUID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nSystemCounter in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public decimal nSystemCounter
        {
            get
            {
                return this._nSystemCounter;
            }
            set
            {
                this._nSystemCounter = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cLocationID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cLocationID
        {
            get
            {
                return this._cLocationID;
            }
            set
            {
                this._cLocationID = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cTableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cTableName
        {
            get
            {
                return this._cTableName;
            }
            set
            {
                this._cTableName = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cCurrentCount in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cCurrentCount
        {
            get
            {
                return this._cCurrentCount;
            }
            set
            {
                this._cCurrentCount = value;
            }
        }
        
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
        
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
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
    

    /// <summary>
    /// There are no comments for SystemDefault in the schema.
    /// </summary>
    /// <KeyProperties>
    /// nSystemDefaultUID
    /// </KeyProperties>
    [DataServiceKey("nSystemDefaultUID")]
    public class SystemDefault
    {
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nSystemDefaultUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cAuthority;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cProperty;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cValue;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _nOrder;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cAction;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cGraphic;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mNotes;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lLocal;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lSystemic;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lWarehouse;
        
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

        /// <summary>
        /// Create a new SystemDefault object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nSystemDefaultUID">Initial value of nSystemDefaultUID.</param>
        /// <param name="nOrder">Initial value of nOrder.</param>
        /// <param name="lLocal">Initial value of lLocal.</param>
        /// <param name="lSystemic">Initial value of lSystemic.</param>
        /// <param name="lWarehouse">Initial value of lWarehouse.</param>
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
        public static SystemDefault CreateSystemDefault(global::System.Guid primaryKey, global::System.Guid nSystemDefaultUID, int nOrder, int lLocal, int lSystemic, int lWarehouse, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            SystemDefault systemDefault = new SystemDefault();
            systemDefault.PrimaryKey = primaryKey;
            systemDefault.nSystemDefaultUID = nSystemDefaultUID;
            systemDefault.nOrder = nOrder;
            systemDefault.lLocal = lLocal;
            systemDefault.lSystemic = lSystemic;
            systemDefault.lWarehouse = lWarehouse;
            systemDefault.lActive = lActive;
            systemDefault.lDeleted = lDeleted;
            systemDefault.lApproved = lApproved;
            systemDefault.lAdded = lAdded;
            systemDefault.nAddFacilityUID = nAddFacilityUID;
            systemDefault.nAddUserUID = nAddUserUID;
            systemDefault.tAddTime = tAddTime;
            systemDefault.nUpdateFacilityUID = nUpdateFacilityUID;
            systemDefault.nUpdateUserUID = nUpdateUserUID;
            systemDefault.tUpdateTime = tUpdateTime;
            systemDefault.tMobileTime = tMobileTime;
            return systemDefault;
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
        
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid PrimaryKey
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
        
        /// <summary>
        /// There are no comments for Property nSystemDefaultUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nSystemDefaultUID
        {
            get
            {
                return this._nSystemDefaultUID;
            }
            set
            {
                this._nSystemDefaultUID = value;
            }
        }
        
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
        
        /// <summary>
        /// There are no comments for Property cProperty in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cProperty
        {
            get
            {
                return this._cProperty;
            }
            set
            {
                this._cProperty = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cValue in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cValue
        {
            get
            {
                return this._cValue;
            }
            set
            {
                this._cValue = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property nOrder in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int nOrder
        {
            get
            {
                return this._nOrder;
            }
            set
            {
                this._nOrder = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cAction in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cAction
        {
            get
            {
                return this._cAction;
            }
            set
            {
                this._cAction = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property cGraphic in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cGraphic
        {
            get
            {
                return this._cGraphic;
            }
            set
            {
                this._cGraphic = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property mNotes in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        
        /// <summary>
        /// There are no comments for Property lLocal in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lLocal
        {
            get
            {
                return this._lLocal;
            }
            set
            {
                this._lLocal = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lSystemic in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lSystemic
        {
            get
            {
                return this._lSystemic;
            }
            set
            {
                this._lSystemic = value;
            }
        }
        
        /// <summary>
        /// There are no comments for Property lWarehouse in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lWarehouse
        {
            get
            {
                return this._lWarehouse;
            }
            set
            {
                this._lWarehouse = value;
            }
        }
        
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
        
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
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
    #endregion
}

namespace Vellavan.Client
{
    using System;
    using System.Data.Services.Common;
    using System.CodeDom.Compiler;

    /// <summary>
    /// There are no comments for AssetLog in the schema.
    /// </summary>
    /// <KeyProperties>
    /// nAssetLogUID
    /// </KeyProperties>
    [DataServiceKeyAttribute("nAssetLogUID")]
    public class AssetLog
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _PrimaryKey;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAssetLogUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAssetUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cPhysicalLocation;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cDisposition;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cChangedBy;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cChangeNotes;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cBarcode;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tNextMaintDate;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tLogDate;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<int> _lAssetActive;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lActive;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddFacilityUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddUserUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tAddTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateFacilityUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateUserUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tUpdateTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tMobileTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tSystemUpdateTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nImportUID;

        #endregion

        #region Factory Method
    
        /// <summary>
        /// Create a new AssetLog object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nAssetLogUID">Initial value of nAssetLogUID.</param>
        /// <param name="nAssetUID">Initial value of nAssetUID.</param>
        /// <param name="tLogDate">Initial value of tLogDate.</param>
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
        public static AssetLog CreateAssetLog(global::System.Guid primaryKey, global::System.Guid nAssetLogUID, global::System.Guid nAssetUID, global::System.DateTime tLogDate, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            return new AssetLog
            {
                PrimaryKey = primaryKey, 
                nAssetLogUID = nAssetLogUID, 
                nAssetUID = nAssetUID, 
                tLogDate = tLogDate, 
                lActive = lActive, 
                lDeleted = lDeleted, 
                lApproved = lApproved, 
                lAdded = lAdded, 
                nAddFacilityUID = nAddFacilityUID, 
                nAddUserUID = nAddUserUID, 
                tAddTime = tAddTime, 
                nUpdateFacilityUID = nUpdateFacilityUID, 
                nUpdateUserUID = nUpdateUserUID, 
                tUpdateTime = tUpdateTime, 
                tMobileTime = tMobileTime, 
            };
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string TableName
        {
            get
            {
                return _TableName;
            }
            set
            {
                _TableName = value;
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
                return _PrimaryKeyName;
            }
            set
            {
                _PrimaryKeyName = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid PrimaryKey
        {
            get
            {
                return _PrimaryKey;
            }
            set
            {
                _PrimaryKey = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAssetLogUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAssetLogUID
        {
            get
            {
                return _nAssetLogUID;
            }
            set
            {
                _nAssetLogUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAssetUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAssetUID
        {
            get
            {
                return _nAssetUID;
            }
            set
            {
                _nAssetUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cPhysicalLocation in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cPhysicalLocation
        {
            get
            {
                return _cPhysicalLocation;
            }
            set
            {
                _cPhysicalLocation = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cDisposition in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cDisposition
        {
            get
            {
                return _cDisposition;
            }
            set
            {
                _cDisposition = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cChangedBy in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cChangedBy
        {
            get
            {
                return _cChangedBy;
            }
            set
            {
                _cChangedBy = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cChangeNotes in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cChangeNotes
        {
            get
            {
                return _cChangeNotes;
            }
            set
            {
                _cChangeNotes = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cBarcode in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cBarcode
        {
            get
            {
                return _cBarcode;
            }
            set
            {
                _cBarcode = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cID
        {
            get
            {
                return _cID;
            }
            set
            {
                _cID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tNextMaintDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.DateTime> tNextMaintDate
        {
            get
            {
                return _tNextMaintDate;
            }
            set
            {
                _tNextMaintDate = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tLogDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tLogDate
        {
            get
            {
                return _tLogDate;
            }
            set
            {
                _tLogDate = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property lAssetActive in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<int> lAssetActive
        {
            get
            {
                return _lAssetActive;
            }
            set
            {
                _lAssetActive = value;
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
                return _lActive;
            }
            set
            {
                _lActive = value;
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
                return _lDeleted;
            }
            set
            {
                _lDeleted = value;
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
                return _lApproved;
            }
            set
            {
                _lApproved = value;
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
                return _lAdded;
            }
            set
            {
                _lAdded = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddFacilityUID
        {
            get
            {
                return _nAddFacilityUID;
            }
            set
            {
                _nAddFacilityUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddUserUID
        {
            get
            {
                return _nAddUserUID;
            }
            set
            {
                _nAddUserUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tAddTime
        {
            get
            {
                return _tAddTime;
            }
            set
            {
                _tAddTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateFacilityUID
        {
            get
            {
                return _nUpdateFacilityUID;
            }
            set
            {
                _nUpdateFacilityUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateUserUID
        {
            get
            {
                return _nUpdateUserUID;
            }
            set
            {
                _nUpdateUserUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tUpdateTime
        {
            get
            {
                return _tUpdateTime;
            }
            set
            {
                _tUpdateTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tMobileTime
        {
            get
            {
                return _tMobileTime;
            }
            set
            {
                _tMobileTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.DateTime> tSystemUpdateTime
        {
            get
            {
                return _tSystemUpdateTime;
            }
            set
            {
                _tSystemUpdateTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.Guid> nImportUID
        {
            get
            {
                return _nImportUID;
            }
            set
            {
                _nImportUID = value;
            }
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>No comments for Property Asset in the schema.</summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Asset Asset
        {
            get
            {
                return _Asset;
            }
            set
            {
                _Asset = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Asset _Asset;

        #endregion

    }
    /// <summary>
    /// There are no comments for AssetService in the schema.
    /// </summary>
    /// <KeyProperties>
    /// nAssetServiceUID
    /// </KeyProperties>
    [DataServiceKeyAttribute("nAssetServiceUID")]
    public class AssetService
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _PrimaryKey;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAssetServiceUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAssetUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nServiceTypeUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tMaintDate;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tNextMaintDate;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cInterval;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cIntervalUOM;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lActive;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddFacilityUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddUserUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tAddTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateFacilityUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateUserUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tUpdateTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tMobileTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tSystemUpdateTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nImportUID;

        #endregion

        #region Factory Method
    
        /// <summary>
        /// Create a new AssetService object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nAssetServiceUID">Initial value of nAssetServiceUID.</param>
        /// <param name="nAssetUID">Initial value of nAssetUID.</param>
        /// <param name="nServiceTypeUID">Initial value of nServiceTypeUID.</param>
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
        public static AssetService CreateAssetService(global::System.Guid primaryKey, global::System.Guid nAssetServiceUID, global::System.Guid nAssetUID, global::System.Guid nServiceTypeUID, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            return new AssetService
            {
                PrimaryKey = primaryKey, 
                nAssetServiceUID = nAssetServiceUID, 
                nAssetUID = nAssetUID, 
                nServiceTypeUID = nServiceTypeUID, 
                lActive = lActive, 
                lDeleted = lDeleted, 
                lApproved = lApproved, 
                lAdded = lAdded, 
                nAddFacilityUID = nAddFacilityUID, 
                nAddUserUID = nAddUserUID, 
                tAddTime = tAddTime, 
                nUpdateFacilityUID = nUpdateFacilityUID, 
                nUpdateUserUID = nUpdateUserUID, 
                tUpdateTime = tUpdateTime, 
                tMobileTime = tMobileTime, 
            };
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string TableName
        {
            get
            {
                return _TableName;
            }
            set
            {
                _TableName = value;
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
                return _PrimaryKeyName;
            }
            set
            {
                _PrimaryKeyName = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid PrimaryKey
        {
            get
            {
                return _PrimaryKey;
            }
            set
            {
                _PrimaryKey = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAssetServiceUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAssetServiceUID
        {
            get
            {
                return _nAssetServiceUID;
            }
            set
            {
                _nAssetServiceUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAssetUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAssetUID
        {
            get
            {
                return _nAssetUID;
            }
            set
            {
                _nAssetUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nServiceTypeUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nServiceTypeUID
        {
            get
            {
                return _nServiceTypeUID;
            }
            set
            {
                _nServiceTypeUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tMaintDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.DateTime> tMaintDate
        {
            get
            {
                return _tMaintDate;
            }
            set
            {
                _tMaintDate = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tNextMaintDate in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.DateTime> tNextMaintDate
        {
            get
            {
                return _tNextMaintDate;
            }
            set
            {
                _tNextMaintDate = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cInterval in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cInterval
        {
            get
            {
                return _cInterval;
            }
            set
            {
                _cInterval = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cIntervalUOM in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cIntervalUOM
        {
            get
            {
                return _cIntervalUOM;
            }
            set
            {
                _cIntervalUOM = value;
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
                return _lActive;
            }
            set
            {
                _lActive = value;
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
                return _lDeleted;
            }
            set
            {
                _lDeleted = value;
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
                return _lApproved;
            }
            set
            {
                _lApproved = value;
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
                return _lAdded;
            }
            set
            {
                _lAdded = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddFacilityUID
        {
            get
            {
                return _nAddFacilityUID;
            }
            set
            {
                _nAddFacilityUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddUserUID
        {
            get
            {
                return _nAddUserUID;
            }
            set
            {
                _nAddUserUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tAddTime
        {
            get
            {
                return _tAddTime;
            }
            set
            {
                _tAddTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateFacilityUID
        {
            get
            {
                return _nUpdateFacilityUID;
            }
            set
            {
                _nUpdateFacilityUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateUserUID
        {
            get
            {
                return _nUpdateUserUID;
            }
            set
            {
                _nUpdateUserUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tUpdateTime
        {
            get
            {
                return _tUpdateTime;
            }
            set
            {
                _tUpdateTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tMobileTime
        {
            get
            {
                return _tMobileTime;
            }
            set
            {
                _tMobileTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.DateTime> tSystemUpdateTime
        {
            get
            {
                return _tSystemUpdateTime;
            }
            set
            {
                _tSystemUpdateTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.Guid> nImportUID
        {
            get
            {
                return _nImportUID;
            }
            set
            {
                _nImportUID = value;
            }
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>No comments for Property Asset in the schema.</summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Asset Asset
        {
            get
            {
                return _Asset;
            }
            set
            {
                _Asset = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Asset _Asset;
    
        /// <summary>No comments for Property ServiceType in the schema.</summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public ServiceType ServiceType
        {
            get
            {
                return _ServiceType;
            }
            set
            {
                _ServiceType = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private ServiceType _ServiceType;

        #endregion

    }
    /// <summary>
    /// There are no comments for AuditLink in the schema.
    /// </summary>
    /// <KeyProperties>
    /// nAuditLinkUID
    /// </KeyProperties>
    [DataServiceKeyAttribute("nAuditLinkUID")]
    public class AuditLink
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _PrimaryKey;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAuditLinkUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cColumnName;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cTableName;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cReturnValue;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mCustomSelect;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lActive;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddFacilityUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddUserUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tAddTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateFacilityUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateUserUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tUpdateTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tMobileTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tSystemUpdateTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nImportUID;

        #endregion

        #region Factory Method
    
        /// <summary>
        /// Create a new AuditLink object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nAuditLinkUID">Initial value of nAuditLinkUID.</param>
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
        public static AuditLink CreateAuditLink(global::System.Guid primaryKey, global::System.Guid nAuditLinkUID, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            return new AuditLink
            {
                PrimaryKey = primaryKey, 
                nAuditLinkUID = nAuditLinkUID, 
                lActive = lActive, 
                lDeleted = lDeleted, 
                lApproved = lApproved, 
                lAdded = lAdded, 
                nAddFacilityUID = nAddFacilityUID, 
                nAddUserUID = nAddUserUID, 
                tAddTime = tAddTime, 
                nUpdateFacilityUID = nUpdateFacilityUID, 
                nUpdateUserUID = nUpdateUserUID, 
                tUpdateTime = tUpdateTime, 
                tMobileTime = tMobileTime, 
            };
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string TableName
        {
            get
            {
                return _TableName;
            }
            set
            {
                _TableName = value;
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
                return _PrimaryKeyName;
            }
            set
            {
                _PrimaryKeyName = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid PrimaryKey
        {
            get
            {
                return _PrimaryKey;
            }
            set
            {
                _PrimaryKey = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAuditLinkUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAuditLinkUID
        {
            get
            {
                return _nAuditLinkUID;
            }
            set
            {
                _nAuditLinkUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cColumnName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cColumnName
        {
            get
            {
                return _cColumnName;
            }
            set
            {
                _cColumnName = value;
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
                return _cTableName;
            }
            set
            {
                _cTableName = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property cReturnValue in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cReturnValue
        {
            get
            {
                return _cReturnValue;
            }
            set
            {
                _cReturnValue = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property mCustomSelect in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mCustomSelect
        {
            get
            {
                return _mCustomSelect;
            }
            set
            {
                _mCustomSelect = value;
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
                return _lActive;
            }
            set
            {
                _lActive = value;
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
                return _lDeleted;
            }
            set
            {
                _lDeleted = value;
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
                return _lApproved;
            }
            set
            {
                _lApproved = value;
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
                return _lAdded;
            }
            set
            {
                _lAdded = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAddFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddFacilityUID
        {
            get
            {
                return _nAddFacilityUID;
            }
            set
            {
                _nAddFacilityUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nAddUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddUserUID
        {
            get
            {
                return _nAddUserUID;
            }
            set
            {
                _nAddUserUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tAddTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tAddTime
        {
            get
            {
                return _tAddTime;
            }
            set
            {
                _tAddTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nUpdateFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateFacilityUID
        {
            get
            {
                return _nUpdateFacilityUID;
            }
            set
            {
                _nUpdateFacilityUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nUpdateUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateUserUID
        {
            get
            {
                return _nUpdateUserUID;
            }
            set
            {
                _nUpdateUserUID = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tUpdateTime
        {
            get
            {
                return _tUpdateTime;
            }
            set
            {
                _tUpdateTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tMobileTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tMobileTime
        {
            get
            {
                return _tMobileTime;
            }
            set
            {
                _tMobileTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property tSystemUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.DateTime> tSystemUpdateTime
        {
            get
            {
                return _tSystemUpdateTime;
            }
            set
            {
                _tSystemUpdateTime = value;
            }
        }
    
        /// <summary>
        /// There are no comments for Property nImportUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.Guid> nImportUID
        {
            get
            {
                return _nImportUID;
            }
            set
            {
                _nImportUID = value;
            }
        }

        #endregion

    }
}

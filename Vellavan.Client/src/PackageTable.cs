using System;
using System.Data.Services.Common;
using System.CodeDom.Compiler;

namespace Vellavan.Client
{
    [DataServiceKey("nPackageTableUID")]
    public class PackageTable
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PackageTable object.
        /// </summary>
        /// <param name="nPackageTableUID">Initial value of the nPackageTableUID property.</param>
        /// <param name="nTransferType">Initial value of the nTransferType property.</param>
        /// <param name="nOrder">Initial value of the nOrder property.</param>
        /// <param name="nAddAction">Initial value of the nAddAction property.</param>
        /// <param name="nUpdateAction">Initial value of the nUpdateAction property.</param>
        /// <param name="nDeleteAction">Initial value of the nDeleteAction property.</param>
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
        public static PackageTable CreatePackageTable(global::System.Guid primaryKey, global::System.Guid nPackageTableUID, global::System.Byte nTransferType, global::System.Int32 nOrder, global::System.Byte nAddAction, global::System.Byte nUpdateAction, global::System.Byte nDeleteAction, global::System.Int32 lActive, global::System.Int32 lDeleted, global::System.Int32 lApproved, global::System.Int32 lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            return new PackageTable
            {
                PrimaryKey = primaryKey,
                nPackageTableUID = nPackageTableUID,
                nTransferType = nTransferType,
                nOrder = nOrder,
                nAddAction = nAddAction,
                nUpdateAction = nUpdateAction,
                nDeleteAction = nDeleteAction,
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
                tMobileTime = tMobileTime
            };
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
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
        /// No Metadata Documentation available.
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
        /// No Metadata Documentation available.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _PrimaryKey;
    
        /// <summary>
        /// There are no comments for nPackageTableUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nPackageTableUID
        {
            get
            {
                return this._nPackageTableUID;
            }
            set
            {
                this._nPackageTableUID = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nPackageTableUID;
    
        /// <summary>
        /// There are no comments for nTransferType in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Byte nTransferType
        {
            get
            {
                return this._nTransferType;
            }
            set
            {
                this._nTransferType = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Byte _nTransferType;
    
        /// <summary>
        /// There are no comments for cTableName in the schema.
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cTableName;
    
        /// <summary>
        /// There are no comments for cCustomWhere in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cCustomWhere
        {
            get
            {
                return this._cCustomWhere;
            }
            set
            {
                this._cCustomWhere = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cCustomWhere;
    
        /// <summary>
        /// There are no comments for cAuthority in the schema.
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
        /// There are no comments for nOrder in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Int32 nOrder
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Int32 _nOrder;
    
        /// <summary>
        /// There are no comments for nAddAction in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Byte nAddAction
        {
            get
            {
                return this._nAddAction;
            }
            set
            {
                this._nAddAction = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Byte _nAddAction;
    
        /// <summary>
        /// There are no comments for nUpdateAction in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Byte nUpdateAction
        {
            get
            {
                return this._nUpdateAction;
            }
            set
            {
                this._nUpdateAction = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Byte _nUpdateAction;
    
        /// <summary>
        /// There are no comments for nDeleteAction in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Byte nDeleteAction
        {
            get
            {
                return this._nDeleteAction;
            }
            set
            {
                this._nDeleteAction = value;
            }
        }
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Byte _nDeleteAction;
    
        /// <summary>
        /// There are no comments for mNotes in the schema.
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mNotes;
    
        /// <summary>
        /// There are no comments for lActive in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Int32 lActive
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
        private global::System.Int32 _lActive;
    
        /// <summary>
        /// There are no comments for lDeleted in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Int32 lDeleted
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
        private global::System.Int32 _lDeleted;
    
        /// <summary>
        /// There are no comments for lApproved in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Int32 lApproved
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
        private global::System.Int32 _lApproved;
    
        /// <summary>
        /// There are no comments for lAdded in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Int32 lAdded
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
        private global::System.Int32 _lAdded;
    
        /// <summary>
        /// There are no comments for nAddFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddFacilityUID;
    
        /// <summary>
        /// There are no comments for nAddUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddUserUID;
    
        /// <summary>
        /// There are no comments for tAddTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tAddTime;
    
        /// <summary>
        /// There are no comments for nUpdateFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateFacilityUID;
    
        /// <summary>
        /// There are no comments for nUpdateUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateUserUID;
    
        /// <summary>
        /// There are no comments for tUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tUpdateTime;
    
        /// <summary>
        /// There are no comments for tMobileTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tMobileTime;
    
        /// <summary>
        /// There are no comments for tSystemUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.DateTime> tSystemUpdateTime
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
        private Nullable<global::System.DateTime> _tSystemUpdateTime;
    
        /// <summary>
        /// There are no comments for nImportUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.Guid> nImportUID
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
        private Nullable<global::System.Guid> _nImportUID;

        #endregion

    }
    
}

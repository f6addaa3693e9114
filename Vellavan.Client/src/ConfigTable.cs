namespace Vellavan.Client {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Services.Common;
    
    /// <summary>
    /// There are no comments for Vellavan.Client.ConfigTable in the schema.
    /// </summary>
    [DataServiceKeyAttribute("nConfigTableUID")]
    public class ConfigTable {
        /// <summary>
        /// Create a new ConfigTable object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nConfigTableUID">Initial value of nConfigTableUID.</param>
        /// <param name="nScope">Initial value of nScope.</param>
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
        public static ConfigTable CreateConfigTable(global::System.Guid primaryKey, global::System.Guid nConfigTableUID, int nScope, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime) {
            ConfigTable configTable = new ConfigTable();
            configTable.PrimaryKey = primaryKey;
            configTable.nConfigTableUID = nConfigTableUID;
            configTable.nScope = nScope;
            configTable.lActive = lActive;
            configTable.lDeleted = lDeleted;
            configTable.lApproved = lApproved;
            configTable.lAdded = lAdded;
            configTable.nAddFacilityUID = nAddFacilityUID;
            configTable.nAddUserUID = nAddUserUID;
            configTable.tAddTime = tAddTime;
            configTable.nUpdateFacilityUID = nUpdateFacilityUID;
            configTable.nUpdateUserUID = nUpdateUserUID;
            configTable.tUpdateTime = tUpdateTime;
            configTable.tMobileTime = tMobileTime;
            return configTable;
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.TableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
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
        /// There are no comments for Vellavan.Client.ConfigTable.PrimaryKeyName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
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
        /// There are no comments for Vellavan.Client.ConfigTable.PrimaryKey in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _PrimaryKey;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid PrimaryKey {
            get {
                return this._PrimaryKey;
            }
            set {
                this._PrimaryKey = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.nConfigTableUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nConfigTableUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nConfigTableUID {
            get {
                return this._nConfigTableUID;
            }
            set {
                this._nConfigTableUID = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.cTableName in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cTableName;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cTableName {
            get {
                return this._cTableName;
            }
            set {
                this._cTableName = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.cFromClause in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cFromClause;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cFromClause {
            get {
                return this._cFromClause;
            }
            set {
                this._cFromClause = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.cWhereClause in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cWhereClause;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cWhereClause {
            get {
                return this._cWhereClause;
            }
            set {
                this._cWhereClause = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.cUIDColumn in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cUIDColumn;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cUIDColumn {
            get {
                return this._cUIDColumn;
            }
            set {
                this._cUIDColumn = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.nScope in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _nScope;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int nScope {
            get {
                return this._nScope;
            }
            set {
                this._nScope = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.lActive in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lActive;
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
        /// There are no comments for Vellavan.Client.ConfigTable.lDeleted in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;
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
        /// There are no comments for Vellavan.Client.ConfigTable.lApproved in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;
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
        /// There are no comments for Vellavan.Client.ConfigTable.lAdded in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;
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
        /// There are no comments for Vellavan.Client.ConfigTable.nAddFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddFacilityUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddFacilityUID {
            get {
                return this._nAddFacilityUID;
            }
            set {
                this._nAddFacilityUID = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.nAddUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAddUserUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAddUserUID {
            get {
                return this._nAddUserUID;
            }
            set {
                this._nAddUserUID = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.tAddTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tAddTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tAddTime {
            get {
                return this._tAddTime;
            }
            set {
                this._tAddTime = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.nUpdateFacilityUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateFacilityUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateFacilityUID {
            get {
                return this._nUpdateFacilityUID;
            }
            set {
                this._nUpdateFacilityUID = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.nUpdateUserUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nUpdateUserUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nUpdateUserUID {
            get {
                return this._nUpdateUserUID;
            }
            set {
                this._nUpdateUserUID = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.tUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tUpdateTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tUpdateTime {
            get {
                return this._tUpdateTime;
            }
            set {
                this._tUpdateTime = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.tMobileTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tMobileTime;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime tMobileTime {
            get {
                return this._tMobileTime;
            }
            set {
                this._tMobileTime = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.tSystemUpdateTime in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.DateTime> _tSystemUpdateTime = default(Nullable<global::System.DateTime>);
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.DateTime> tSystemUpdateTime {
            get {
                return this._tSystemUpdateTime;
            }
            set {
                this._tSystemUpdateTime = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTable.nImportUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Nullable<global::System.Guid> _nImportUID = default(Nullable<global::System.Guid>);
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Nullable<global::System.Guid> nImportUID {
            get {
                return this._nImportUID;
            }
            set {
                this._nImportUID = value;
            }
        }
    }
}

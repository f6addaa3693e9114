namespace Vellavan.Client {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Services.Common;
    
    /// <summary>
    /// There are no comments for Vellavan.Client.ConfigTableColumn in the schema.
    /// </summary>
    [DataServiceKeyAttribute("nConfigTableColumnUID")]
    public class ConfigTableColumn {
        /// <summary>
        /// Create a new ConfigTableColumn object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nConfigTableColumnUID">Initial value of nConfigTableColumnUID.</param>
        /// <param name="nAvailableConfigTableColumnUID">Initial value of nAvailableConfigTableColumnUID.</param>
        /// <param name="nOrder">Initial value of nOrder.</param>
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
        public static ConfigTableColumn CreateConfigTableColumn(global::System.Guid primaryKey, global::System.Guid nConfigTableColumnUID, global::System.Guid nAvailableConfigTableColumnUID, int nOrder, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime) {
            ConfigTableColumn configTableColumn = new ConfigTableColumn();
            configTableColumn.PrimaryKey = primaryKey;
            configTableColumn.nConfigTableColumnUID = nConfigTableColumnUID;
            configTableColumn.nAvailableConfigTableColumnUID = nAvailableConfigTableColumnUID;
            configTableColumn.nOrder = nOrder;
            configTableColumn.lActive = lActive;
            configTableColumn.lDeleted = lDeleted;
            configTableColumn.lApproved = lApproved;
            configTableColumn.lAdded = lAdded;
            configTableColumn.nAddFacilityUID = nAddFacilityUID;
            configTableColumn.nAddUserUID = nAddUserUID;
            configTableColumn.tAddTime = tAddTime;
            configTableColumn.nUpdateFacilityUID = nUpdateFacilityUID;
            configTableColumn.nUpdateUserUID = nUpdateUserUID;
            configTableColumn.tUpdateTime = tUpdateTime;
            configTableColumn.tMobileTime = tMobileTime;
            return configTableColumn;
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTableColumn.TableName in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.PrimaryKeyName in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.PrimaryKey in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.nConfigTableColumnUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nConfigTableColumnUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nConfigTableColumnUID {
            get {
                return this._nConfigTableColumnUID;
            }
            set {
                this._nConfigTableColumnUID = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTableColumn.nAvailableConfigTableColumnUID in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nAvailableConfigTableColumnUID;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid nAvailableConfigTableColumnUID {
            get {
                return this._nAvailableConfigTableColumnUID;
            }
            set {
                this._nAvailableConfigTableColumnUID = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTableColumn.nOrder in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _nOrder;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int nOrder {
            get {
                return this._nOrder;
            }
            set {
                this._nOrder = value;
            }
        }
        /// <summary>
        /// There are no comments for Vellavan.Client.ConfigTableColumn.lActive in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.lDeleted in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.lApproved in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.lAdded in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.nAddFacilityUID in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.nAddUserUID in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.tAddTime in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.nUpdateFacilityUID in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.nUpdateUserUID in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.tUpdateTime in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.tMobileTime in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.tSystemUpdateTime in the schema.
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
        /// There are no comments for Vellavan.Client.ConfigTableColumn.nImportUID in the schema.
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
        /// <summary>
        /// There are no comments for AvailableConfigTableColumn in the schema.
        /// </summary>
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private AvailableConfigTableColumn _AvailableConfigTableColumn;
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public AvailableConfigTableColumn AvailableConfigTableColumn {
            get {
                return this._AvailableConfigTableColumn;
            }
            set {
                this._AvailableConfigTableColumn = value;
            }
        }
    }
}

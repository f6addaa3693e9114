namespace Vellavan.Client {
    using System;
    using System.Data.Services.Client;
    using System.Data.Services.Common;
    using System.CodeDom.Compiler;
    
    [DataServiceKeyAttribute("nProcedureFileUID")]
    public class ProcedureFile {
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nProcedureFileUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nProcedureUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nFileUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lPrivate;
        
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
        private File _File;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Procedure _Procedure;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public static ProcedureFile CreateProcedureFile(System.Guid primaryKey, System.Guid nProcedureFileUID, System.Guid nProcedureUID, System.Guid nFileUID, int lPrivate, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, System.DateTime tUpdateTime, System.DateTime tMobileTime) {
            ProcedureFile procedurefile = new ProcedureFile();
            procedurefile.PrimaryKey = primaryKey;
            procedurefile.nProcedureFileUID = nProcedureFileUID;
            procedurefile.nProcedureUID = nProcedureUID;
            procedurefile.nFileUID = nFileUID;
            procedurefile.lPrivate = lPrivate;
            procedurefile.lActive = lActive;
            procedurefile.lDeleted = lDeleted;
            procedurefile.lApproved = lApproved;
            procedurefile.lAdded = lAdded;
            procedurefile.nAddFacilityUID = nAddFacilityUID;
            procedurefile.nAddUserUID = nAddUserUID;
            procedurefile.tAddTime = tAddTime;
            procedurefile.nUpdateFacilityUID = nUpdateFacilityUID;
            procedurefile.nUpdateUserUID = nUpdateUserUID;
            procedurefile.tUpdateTime = tUpdateTime;
            procedurefile.tMobileTime = tMobileTime;
            return procedurefile;
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string TableName {
            get {
                return this._TableName;
            }
            set {
                this._TableName = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string PrimaryKeyName {
            get {
                return this._PrimaryKeyName;
            }
            set {
                this._PrimaryKeyName = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid PrimaryKey {
            get {
                return this._PrimaryKey;
            }
            set {
                this._PrimaryKey = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nProcedureFileUID {
            get {
                return this._nProcedureFileUID;
            }
            set {
                this._nProcedureFileUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nProcedureUID {
            get {
                return this._nProcedureUID;
            }
            set {
                this._nProcedureUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nFileUID {
            get {
                return this._nFileUID;
            }
            set {
                this._nFileUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lPrivate {
            get {
                return this._lPrivate;
            }
            set {
                this._lPrivate = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lActive {
            get {
                return this._lActive;
            }
            set {
                this._lActive = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lDeleted {
            get {
                return this._lDeleted;
            }
            set {
                this._lDeleted = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lApproved {
            get {
                return this._lApproved;
            }
            set {
                this._lApproved = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lAdded {
            get {
                return this._lAdded;
            }
            set {
                this._lAdded = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddFacilityUID {
            get {
                return this._nAddFacilityUID;
            }
            set {
                this._nAddFacilityUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddUserUID {
            get {
                return this._nAddUserUID;
            }
            set {
                this._nAddUserUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tAddTime {
            get {
                return this._tAddTime;
            }
            set {
                this._tAddTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateFacilityUID {
            get {
                return this._nUpdateFacilityUID;
            }
            set {
                this._nUpdateFacilityUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateUserUID {
            get {
                return this._nUpdateUserUID;
            }
            set {
                this._nUpdateUserUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tUpdateTime {
            get {
                return this._tUpdateTime;
            }
            set {
                this._tUpdateTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tMobileTime {
            get {
                return this._tMobileTime;
            }
            set {
                this._tMobileTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tSystemUpdateTime {
            get {
                return this._tSystemUpdateTime;
            }
            set {
                this._tSystemUpdateTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nImportUID {
            get {
                return this._nImportUID;
            }
            set {
                this._nImportUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public File File {
            get {
                return this._File;
            }
            set {
                this._File = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Procedure Procedure {
            get {
                return this._Procedure;
            }
            set {
                this._Procedure = value;
            }
        }
    }
    
    [DataServiceKeyAttribute("nProcedurePartDefaultUID")]
    public class ProcedurePartDefault {
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nProcedurePartDefaultUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nProcedureUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nPartUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nQuantity;
        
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
        private Procedure _Procedure;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Part _Part;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public static ProcedurePartDefault CreateProcedurePartDefault(System.Guid primaryKey, System.Guid nProcedurePartDefaultUID, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, System.DateTime tUpdateTime, System.DateTime tMobileTime) {
            ProcedurePartDefault procedurepartdefault = new ProcedurePartDefault();
            procedurepartdefault.PrimaryKey = primaryKey;
            procedurepartdefault.nProcedurePartDefaultUID = nProcedurePartDefaultUID;
            procedurepartdefault.lActive = lActive;
            procedurepartdefault.lDeleted = lDeleted;
            procedurepartdefault.lApproved = lApproved;
            procedurepartdefault.lAdded = lAdded;
            procedurepartdefault.nAddFacilityUID = nAddFacilityUID;
            procedurepartdefault.nAddUserUID = nAddUserUID;
            procedurepartdefault.tAddTime = tAddTime;
            procedurepartdefault.nUpdateFacilityUID = nUpdateFacilityUID;
            procedurepartdefault.nUpdateUserUID = nUpdateUserUID;
            procedurepartdefault.tUpdateTime = tUpdateTime;
            procedurepartdefault.tMobileTime = tMobileTime;
            return procedurepartdefault;
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string TableName {
            get {
                return this._TableName;
            }
            set {
                this._TableName = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string PrimaryKeyName {
            get {
                return this._PrimaryKeyName;
            }
            set {
                this._PrimaryKeyName = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid PrimaryKey {
            get {
                return this._PrimaryKey;
            }
            set {
                this._PrimaryKey = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nProcedurePartDefaultUID {
            get {
                return this._nProcedurePartDefaultUID;
            }
            set {
                this._nProcedurePartDefaultUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nProcedureUID {
            get {
                return this._nProcedureUID;
            }
            set {
                this._nProcedureUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nPartUID {
            get {
                return this._nPartUID;
            }
            set {
                this._nPartUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nQuantity {
            get {
                return this._nQuantity;
            }
            set {
                this._nQuantity = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lActive {
            get {
                return this._lActive;
            }
            set {
                this._lActive = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lDeleted {
            get {
                return this._lDeleted;
            }
            set {
                this._lDeleted = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lApproved {
            get {
                return this._lApproved;
            }
            set {
                this._lApproved = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lAdded {
            get {
                return this._lAdded;
            }
            set {
                this._lAdded = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddFacilityUID {
            get {
                return this._nAddFacilityUID;
            }
            set {
                this._nAddFacilityUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddUserUID {
            get {
                return this._nAddUserUID;
            }
            set {
                this._nAddUserUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tAddTime {
            get {
                return this._tAddTime;
            }
            set {
                this._tAddTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateFacilityUID {
            get {
                return this._nUpdateFacilityUID;
            }
            set {
                this._nUpdateFacilityUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateUserUID {
            get {
                return this._nUpdateUserUID;
            }
            set {
                this._nUpdateUserUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tUpdateTime {
            get {
                return this._tUpdateTime;
            }
            set {
                this._tUpdateTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tMobileTime {
            get {
                return this._tMobileTime;
            }
            set {
                this._tMobileTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tSystemUpdateTime {
            get {
                return this._tSystemUpdateTime;
            }
            set {
                this._tSystemUpdateTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nImportUID {
            get {
                return this._nImportUID;
            }
            set {
                this._nImportUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Procedure Procedure {
            get {
                return this._Procedure;
            }
            set {
                this._Procedure = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Part Part {
            get {
                return this._Part;
            }
            set {
                this._Part = value;
            }
        }
    }
    
    [DataServiceKeyAttribute("nProcedureStandardUID")]
    public class ProcedureStandard {
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nProcedureStandardUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nProcedureUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nTypeUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private int _lAlternate;
        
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
        private Type _Type;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Procedure _Procedure;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public static ProcedureStandard CreateProcedureStandard(System.Guid primaryKey, System.Guid nProcedureStandardUID, int lAlternate, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, System.DateTime tUpdateTime, System.DateTime tMobileTime) {
            ProcedureStandard procedurestandard = new ProcedureStandard();
            procedurestandard.PrimaryKey = primaryKey;
            procedurestandard.nProcedureStandardUID = nProcedureStandardUID;
            procedurestandard.lAlternate = lAlternate;
            procedurestandard.lActive = lActive;
            procedurestandard.lDeleted = lDeleted;
            procedurestandard.lApproved = lApproved;
            procedurestandard.lAdded = lAdded;
            procedurestandard.nAddFacilityUID = nAddFacilityUID;
            procedurestandard.nAddUserUID = nAddUserUID;
            procedurestandard.tAddTime = tAddTime;
            procedurestandard.nUpdateFacilityUID = nUpdateFacilityUID;
            procedurestandard.nUpdateUserUID = nUpdateUserUID;
            procedurestandard.tUpdateTime = tUpdateTime;
            procedurestandard.tMobileTime = tMobileTime;
            return procedurestandard;
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string TableName {
            get {
                return this._TableName;
            }
            set {
                this._TableName = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string PrimaryKeyName {
            get {
                return this._PrimaryKeyName;
            }
            set {
                this._PrimaryKeyName = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid PrimaryKey {
            get {
                return this._PrimaryKey;
            }
            set {
                this._PrimaryKey = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nProcedureStandardUID {
            get {
                return this._nProcedureStandardUID;
            }
            set {
                this._nProcedureStandardUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nProcedureUID {
            get {
                return this._nProcedureUID;
            }
            set {
                this._nProcedureUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nTypeUID {
            get {
                return this._nTypeUID;
            }
            set {
                this._nTypeUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lAlternate {
            get {
                return this._lAlternate;
            }
            set {
                this._lAlternate = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lActive {
            get {
                return this._lActive;
            }
            set {
                this._lActive = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lDeleted {
            get {
                return this._lDeleted;
            }
            set {
                this._lDeleted = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lApproved {
            get {
                return this._lApproved;
            }
            set {
                this._lApproved = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public int lAdded {
            get {
                return this._lAdded;
            }
            set {
                this._lAdded = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddFacilityUID {
            get {
                return this._nAddFacilityUID;
            }
            set {
                this._nAddFacilityUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddUserUID {
            get {
                return this._nAddUserUID;
            }
            set {
                this._nAddUserUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tAddTime {
            get {
                return this._tAddTime;
            }
            set {
                this._tAddTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateFacilityUID {
            get {
                return this._nUpdateFacilityUID;
            }
            set {
                this._nUpdateFacilityUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateUserUID {
            get {
                return this._nUpdateUserUID;
            }
            set {
                this._nUpdateUserUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tUpdateTime {
            get {
                return this._tUpdateTime;
            }
            set {
                this._tUpdateTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tMobileTime {
            get {
                return this._tMobileTime;
            }
            set {
                this._tMobileTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tSystemUpdateTime {
            get {
                return this._tSystemUpdateTime;
            }
            set {
                this._tSystemUpdateTime = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nImportUID {
            get {
                return this._nImportUID;
            }
            set {
                this._nImportUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Type Type {
            get {
                return this._Type;
            }
            set {
                this._Type = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Procedure Procedure {
            get {
                return this._Procedure;
            }
            set {
                this._Procedure = value;
            }
        }
    }
}

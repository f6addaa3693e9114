namespace Vellavan.Client {
    [System.Data.Services.Common.DataServiceKeyAttribute("nCallSheetPartLinkUID")]
    public class CallSheetPartsLink {
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nCallSheetPartLinkUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nCallSheetUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nPartUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nJobNumberUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tUsedDate;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _nQuantity;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private decimal _nCost;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lActive;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddFacilityUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddUserUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tAddTime;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateFacilityUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateUserUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tUpdateTime;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tMobileTime;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tSystemUpdateTime;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nImportUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private JobNumber _JobNumber;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private CallSheet _CallSheet;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Part _Part;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static CallSheetPartsLink CreateCallSheetPartsLink(System.Guid primaryKey, System.Guid nCallSheetPartLinkUID, System.Guid nCallSheetUID, System.Guid nPartUID, System.DateTime tUsedDate, int nQuantity, decimal nCost, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, System.DateTime tUpdateTime, System.DateTime tMobileTime) {
            return new CallSheetPartsLink() {
                PrimaryKey = primaryKey,
                nCallSheetPartLinkUID = nCallSheetPartLinkUID,
                nCallSheetUID = nCallSheetUID,
                nPartUID = nPartUID,
                tUsedDate = tUsedDate,
                nQuantity = nQuantity,
                nCost = nCost,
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
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string TableName {
            get {
                return this._TableName;
            }
            set {
                this._TableName = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string PrimaryKeyName {
            get {
                return this._PrimaryKeyName;
            }
            set {
                this._PrimaryKeyName = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid PrimaryKey {
            get {
                return this._PrimaryKey;
            }
            set {
                this._PrimaryKey = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nCallSheetPartLinkUID {
            get {
                return this._nCallSheetPartLinkUID;
            }
            set {
                this._nCallSheetPartLinkUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nCallSheetUID {
            get {
                return this._nCallSheetUID;
            }
            set {
                this._nCallSheetUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nPartUID {
            get {
                return this._nPartUID;
            }
            set {
                this._nPartUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nJobNumberUID {
            get {
                return this._nJobNumberUID;
            }
            set {
                this._nJobNumberUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tUsedDate {
            get {
                return this._tUsedDate;
            }
            set {
                this._tUsedDate = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int nQuantity {
            get {
                return this._nQuantity;
            }
            set {
                this._nQuantity = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public decimal nCost {
            get {
                return this._nCost;
            }
            set {
                this._nCost = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lActive {
            get {
                return this._lActive;
            }
            set {
                this._lActive = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lDeleted {
            get {
                return this._lDeleted;
            }
            set {
                this._lDeleted = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lApproved {
            get {
                return this._lApproved;
            }
            set {
                this._lApproved = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lAdded {
            get {
                return this._lAdded;
            }
            set {
                this._lAdded = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddFacilityUID {
            get {
                return this._nAddFacilityUID;
            }
            set {
                this._nAddFacilityUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddUserUID {
            get {
                return this._nAddUserUID;
            }
            set {
                this._nAddUserUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tAddTime {
            get {
                return this._tAddTime;
            }
            set {
                this._tAddTime = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateFacilityUID {
            get {
                return this._nUpdateFacilityUID;
            }
            set {
                this._nUpdateFacilityUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateUserUID {
            get {
                return this._nUpdateUserUID;
            }
            set {
                this._nUpdateUserUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tUpdateTime {
            get {
                return this._tUpdateTime;
            }
            set {
                this._tUpdateTime = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tMobileTime {
            get {
                return this._tMobileTime;
            }
            set {
                this._tMobileTime = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tSystemUpdateTime {
            get {
                return this._tSystemUpdateTime;
            }
            set {
                this._tSystemUpdateTime = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nImportUID {
            get {
                return this._nImportUID;
            }
            set {
                this._nImportUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public JobNumber JobNumber {
            get {
                return this._JobNumber;
            }
            set {
                this._JobNumber = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public CallSheet CallSheet {
            get {
                return this._CallSheet;
            }
            set {
                this._CallSheet = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Part Part {
            get {
                return this._Part;
            }
            set {
                this._Part = value;
            }
        }
    }
    
    [System.Data.Services.Common.DataServiceKeyAttribute("nCallSheetReadingUID")]
    public class CallSheetReading {
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nCallSheetReadingUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nCallSheetUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nTemplateItemUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cReadingName;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cStepNumber;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cMinimum;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cMaximum;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cNominal;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cAsFound;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cAsLeft;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cItemNote;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cMeasurementType;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cMinimumAdj;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cMaximumAdj;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _nOrder;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cFoundInTolerance;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cLeftInTolerance;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lFoundSOT;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lLeftSOT;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lHeader;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lActive;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddFacilityUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddUserUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tAddTime;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateFacilityUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateUserUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tUpdateTime;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tMobileTime;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tSystemUpdateTime;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nImportUID;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private CallSheet _CallSheet;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static CallSheetReading CreateCallSheetReading(System.Guid primaryKey, System.Guid nCallSheetReadingUID, System.Guid nCallSheetUID, int lHeader, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, System.DateTime tUpdateTime, System.DateTime tMobileTime) {
            return new CallSheetReading() {
                PrimaryKey = primaryKey,
                nCallSheetReadingUID = nCallSheetReadingUID,
                nCallSheetUID = nCallSheetUID,
                lHeader = lHeader,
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
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string TableName {
            get {
                return this._TableName;
            }
            set {
                this._TableName = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string PrimaryKeyName {
            get {
                return this._PrimaryKeyName;
            }
            set {
                this._PrimaryKeyName = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid PrimaryKey {
            get {
                return this._PrimaryKey;
            }
            set {
                this._PrimaryKey = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nCallSheetReadingUID {
            get {
                return this._nCallSheetReadingUID;
            }
            set {
                this._nCallSheetReadingUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nCallSheetUID {
            get {
                return this._nCallSheetUID;
            }
            set {
                this._nCallSheetUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nTemplateItemUID {
            get {
                return this._nTemplateItemUID;
            }
            set {
                this._nTemplateItemUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cReadingName {
            get {
                return this._cReadingName;
            }
            set {
                this._cReadingName = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cStepNumber {
            get {
                return this._cStepNumber;
            }
            set {
                this._cStepNumber = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cMinimum {
            get {
                return this._cMinimum;
            }
            set {
                this._cMinimum = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cMaximum {
            get {
                return this._cMaximum;
            }
            set {
                this._cMaximum = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cNominal {
            get {
                return this._cNominal;
            }
            set {
                this._cNominal = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cAsFound {
            get {
                return this._cAsFound;
            }
            set {
                this._cAsFound = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cAsLeft {
            get {
                return this._cAsLeft;
            }
            set {
                this._cAsLeft = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cItemNote {
            get {
                return this._cItemNote;
            }
            set {
                this._cItemNote = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cMeasurementType {
            get {
                return this._cMeasurementType;
            }
            set {
                this._cMeasurementType = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cMinimumAdj {
            get {
                return this._cMinimumAdj;
            }
            set {
                this._cMinimumAdj = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cMaximumAdj {
            get {
                return this._cMaximumAdj;
            }
            set {
                this._cMaximumAdj = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> nOrder {
            get {
                return this._nOrder;
            }
            set {
                this._nOrder = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cFoundInTolerance {
            get {
                return this._cFoundInTolerance;
            }
            set {
                this._cFoundInTolerance = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cLeftInTolerance {
            get {
                return this._cLeftInTolerance;
            }
            set {
                this._cLeftInTolerance = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lFoundSOT {
            get {
                return this._lFoundSOT;
            }
            set {
                this._lFoundSOT = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lLeftSOT {
            get {
                return this._lLeftSOT;
            }
            set {
                this._lLeftSOT = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lHeader {
            get {
                return this._lHeader;
            }
            set {
                this._lHeader = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lActive {
            get {
                return this._lActive;
            }
            set {
                this._lActive = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lDeleted {
            get {
                return this._lDeleted;
            }
            set {
                this._lDeleted = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lApproved {
            get {
                return this._lApproved;
            }
            set {
                this._lApproved = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lAdded {
            get {
                return this._lAdded;
            }
            set {
                this._lAdded = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddFacilityUID {
            get {
                return this._nAddFacilityUID;
            }
            set {
                this._nAddFacilityUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAddUserUID {
            get {
                return this._nAddUserUID;
            }
            set {
                this._nAddUserUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tAddTime {
            get {
                return this._tAddTime;
            }
            set {
                this._tAddTime = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateFacilityUID {
            get {
                return this._nUpdateFacilityUID;
            }
            set {
                this._nUpdateFacilityUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nUpdateUserUID {
            get {
                return this._nUpdateUserUID;
            }
            set {
                this._nUpdateUserUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tUpdateTime {
            get {
                return this._tUpdateTime;
            }
            set {
                this._tUpdateTime = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.DateTime tMobileTime {
            get {
                return this._tMobileTime;
            }
            set {
                this._tMobileTime = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tSystemUpdateTime {
            get {
                return this._tSystemUpdateTime;
            }
            set {
                this._tSystemUpdateTime = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nImportUID {
            get {
                return this._nImportUID;
            }
            set {
                this._nImportUID = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public CallSheet CallSheet {
            get {
                return this._CallSheet;
            }
            set {
                this._CallSheet = value;
            }
        }
    }
}

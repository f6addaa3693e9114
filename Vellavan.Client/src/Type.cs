namespace Vellavan.Client
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Services.Common;

    /// <KeyProperties>
    /// nTypeUID
    /// </KeyProperties>
    [DataServiceKeyAttribute("nTypeUID")]
    public class Type
    {
        /// <summary>
        /// Create a new Type object.
        /// </summary>
        /// <param name="primaryKey">Initial value of PrimaryKey.</param>
        /// <param name="nTypeUID">Initial value of nTypeUID.</param>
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
        public static Type CreateType(global::System.Guid primaryKey, global::System.Guid nTypeUID, int lActive, int lDeleted, int lApproved, int lAdded, global::System.Guid nAddFacilityUID, global::System.Guid nAddUserUID, global::System.DateTime tAddTime, global::System.Guid nUpdateFacilityUID, global::System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            Type type = new Type();
            type.PrimaryKey = primaryKey;
            type.nTypeUID = nTypeUID;
            type.lActive = lActive;
            type.lDeleted = lDeleted;
            type.lApproved = lApproved;
            type.lAdded = lAdded;
            type.nAddFacilityUID = nAddFacilityUID;
            type.nAddUserUID = nAddUserUID;
            type.tAddTime = tAddTime;
            type.nUpdateFacilityUID = nUpdateFacilityUID;
            type.nUpdateUserUID = nUpdateUserUID;
            type.tUpdateTime = tUpdateTime;
            type.tMobileTime = tMobileTime;
            return type;
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _PrimaryKey;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _nTypeUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Nullable<global::System.Guid> _nCategoryUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Nullable<global::System.Guid> _nSubCategoryUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Nullable<global::System.Guid> _nImageUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Nullable<global::System.Guid> _nManufacturerUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Nullable<decimal> _nItemCost;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Nullable<decimal> _nReplacementCost;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cModelNumber;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cDescription;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cPartNumber;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cStockNumber;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cAuthority;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cClass;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cFamily;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cWeight;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cWeightUOM;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cDimension;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cArea;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mAccuracy;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mUncertaintyNotes;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mReceivingNotes;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mNotes;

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
        private global::System.Nullable<global::System.DateTime> _tSystemUpdateTime;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private global::System.Nullable<global::System.Guid> _nImportUID;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Category _Category;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private SubCategory _SubCategory;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private File _Image;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private Facility _Manufacturer;
        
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
        public global::System.Guid nTypeUID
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

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.Guid> nImageUID
        {
            get
            {
                return this._nImageUID;
            }
            set
            {
                this._nImageUID = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<global::System.Guid> nManufacturerUID
        {
            get
            {
                return this._nManufacturerUID;
            }
            set
            {
                this._nManufacturerUID = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<decimal> nItemCost
        {
            get
            {
                return this._nItemCost;
            }
            set
            {
                this._nItemCost = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public global::System.Nullable<decimal> nReplacementCost
        {
            get
            {
                return this._nReplacementCost;
            }
            set
            {
                this._nReplacementCost = value;
            }
        }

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

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cPartNumber
        {
            get
            {
                return this._cPartNumber;
            }
            set
            {
                this._cPartNumber = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cStockNumber
        {
            get
            {
                return this._cStockNumber;
            }
            set
            {
                this._cStockNumber = value;
            }
        }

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
        public string cClass
        {
            get
            {
                return this._cClass;
            }
            set
            {
                this._cClass = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cFamily
        {
            get
            {
                return this._cFamily;
            }
            set
            {
                this._cFamily = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cWeight
        {
            get
            {
                return this._cWeight;
            }
            set
            {
                this._cWeight = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cWeightUOM
        {
            get
            {
                return this._cWeightUOM;
            }
            set
            {
                this._cWeightUOM = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cDimension
        {
            get
            {
                return this._cDimension;
            }
            set
            {
                this._cDimension = value;
            }
        }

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
        public string mAccuracy
        {
            get
            {
                return this._mAccuracy;
            }
            set
            {
                this._mAccuracy = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mUncertaintyNotes
        {
            get
            {
                return this._mUncertaintyNotes;
            }
            set
            {
                this._mUncertaintyNotes = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mReceivingNotes
        {
            get
            {
                return this._mReceivingNotes;
            }
            set
            {
                this._mReceivingNotes = value;
            }
        }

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

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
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

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public File Image
        {
            get
            {
                return this._Image;
            }
            set
            {
                this._Image = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Facility Manufacturer
        {
            get
            {
                return this._Manufacturer;
            }
            set
            {
                this._Manufacturer = value;
            }
        }
    }
}

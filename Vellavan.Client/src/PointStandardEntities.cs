using System;
using System.CodeDom.Compiler;
using System.Data.Services.Common;

namespace Vellavan.Client
{
    [DataServiceKey("nPointStandardReadingUID")]
    public class PointStandardReading
    {
        /// <summary>
        /// Create a new PointStandardReading object.
        /// </summary>
        /// <param name="primaryKey">Initial value of the PrimaryKey property.</param>
        /// <param name="nPointStandardReadingUID">Initial value of the nPointStandardReadingUID property.</param>
        /// <param name="nPointStandardUID">Initial value of the nPointStandardUID property.</param>
        /// <param name="nAssetUID">Initial value of the nAssetUID property.</param>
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static PointStandardReading CreatePointStandardReading(System.Guid primaryKey, System.Guid nPointStandardReadingUID, System.Guid nPointStandardUID, System.Guid nAssetUID, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, global::System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            return new PointStandardReading()
            {
                PrimaryKey = primaryKey,
                nPointStandardReadingUID = nPointStandardReadingUID,
                nPointStandardUID = nPointStandardUID,
                nAssetUID = nAssetUID,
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

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _TableName;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nPointStandardReadingUID
        {
            get
            {
                return this._nPointStandardReadingUID;
            }
            set
            {
                this._nPointStandardReadingUID = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nPointStandardReadingUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nPointStandardUID
        {
            get
            {
                return this._nPointStandardUID;
            }
            set
            {
                this._nPointStandardUID = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nPointStandardUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nReadingUnitUID
        {
            get
            {
                return this._nReadingUnitUID;
            }
            set
            {
                this._nReadingUnitUID = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nReadingUnitUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.Guid> nReadingFormatUID
        {
            get
            {
                return this._nReadingFormatUID;
            }
            set
            {
                this._nReadingFormatUID = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nReadingFormatUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAssetUID
        {
            get
            {
                return this._nAssetUID;
            }
            set
            {
                this._nAssetUID = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAssetUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> nReadingOrdinal
        {
            get
            {
                return this._nReadingOrdinal;
            }
            set
            {
                this._nReadingOrdinal = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _nReadingOrdinal;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<double> nReading
        {
            get
            {
                return this._nReading;
            }
            set
            {
                this._nReading = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<double> _nReading;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<global::System.DateTime> tReadingDateTime
        {
            get
            {
                return this._tReadingDateTime;
            }
            set
            {
                this._tReadingDateTime = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<global::System.DateTime> _tReadingDateTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cReadingUnit
        {
            get
            {
                return this._cReadingUnit;
            }
            set
            {
                this._cReadingUnit = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cReadingUnit;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cReadingLabel
        {
            get
            {
                return this._cReadingLabel;
            }
            set
            {
                this._cReadingLabel = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cReadingLabel;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cReadingType
        {
            get
            {
                return this._cReadingType;
            }
            set
            {
                this._cReadingType = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cReadingType;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lActive;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddFacilityUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddUserUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tAddTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateFacilityUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateUserUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tUpdateTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tMobileTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<global::System.DateTime> tSystemUpdateTime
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<global::System.DateTime> _tSystemUpdateTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nImportUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Format ReadingFormat
        {
            get
            {
                return this._ReadingFormat;
            }
            set
            {
                this._ReadingFormat = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Format _ReadingFormat;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public PointStandard PointStandard
        {
            get
            {
                return this._PointStandard;
            }
            set
            {
                this._PointStandard = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private PointStandard _PointStandard;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Unit ReadingUnit
        {
            get
            {
                return this._ReadingUnit;
            }
            set
            {
                this._ReadingUnit = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Unit _ReadingUnit;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Asset Asset
        {
            get
            {
                return this._Asset;
            }
            set
            {
                this._Asset = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Asset _Asset;
    }

    [DataServiceKey("nPointStandardUID")]
    public class PointStandard
    {
        /// <summary>
        /// Create a new PointStandard object.
        /// </summary>
        /// <param name="primaryKey">Initial value of the PrimaryKey property.</param>
        /// <param name="nPointStandardUID">Initial value of the nPointStandardUID property.</param>
        /// <param name="nPointUID">Initial value of the nPointUID property.</param>
        /// <param name="nAssetUID">Initial value of the nAssetUID property.</param>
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static PointStandard CreatePointStandard(System.Guid primaryKey, System.Guid nPointStandardUID, System.Guid nPointUID, System.Guid nAssetUID, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, global::System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, global::System.DateTime tUpdateTime, global::System.DateTime tMobileTime)
        {
            return new PointStandard()
            {
                PrimaryKey = primaryKey,
                nPointStandardUID = nPointStandardUID,
                nPointUID = nPointUID,
                nAssetUID = nAssetUID,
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

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _TableName;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nPointStandardUID
        {
            get
            {
                return this._nPointStandardUID;
            }
            set
            {
                this._nPointStandardUID = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nPointStandardUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nPointUID
        {
            get
            {
                return this._nPointUID;
            }
            set
            {
                this._nPointUID = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nPointUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid nAssetUID
        {
            get
            {
                return this._nAssetUID;
            }
            set
            {
                this._nAssetUID = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAssetUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lActive;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddFacilityUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddUserUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tAddTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateFacilityUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateUserUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tUpdateTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _tMobileTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<global::System.DateTime> tSystemUpdateTime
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<global::System.DateTime> _tSystemUpdateTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nImportUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Point Point
        {
            get
            {
                return this._Point;
            }
            set
            {
                this._Point = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Point _Point;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Asset Asset
        {
            get
            {
                return this._Asset;
            }
            set
            {
                this._Asset = value;
            }
        }
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Asset _Asset;
    }
}

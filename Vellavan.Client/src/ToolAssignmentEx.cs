using System;
using System.Data.Services.Common;
using System.Data.Services.Client;
using System.Data.Linq;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;
using Vellavan.Client;


namespace Vellavan.Client
{
    [DataServiceKeyAttribute("nToolAssignmentExUID")]
    public class ToolAssignmentEx
    {

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _TableName;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _PrimaryKey;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nToolAssignmentExUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nToolAssignmentUID;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField1;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField2;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField3;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField4;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField5;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField6;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField7;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField8;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField9;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField10;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField11;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField12;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField13;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField14;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField15;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField16;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField17;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField18;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField19;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField20;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField21;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField22;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField23;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField24;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _cField25;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField1;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField2;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField3;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField4;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField5;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField6;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField7;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField8;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField9;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tField10;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField1;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField2;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField3;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField4;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField5;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField6;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField7;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField8;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField9;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<decimal> _nField10;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField1;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField2;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField3;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField4;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField5;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField6;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField7;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField8;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField9;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField10;
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private string _mField1;
        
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
        private ToolAssignment _ToolAssignment;

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public static ToolAssignmentEx CreateToolAssignmentEx(System.Guid primaryKey, System.Guid nToolAssignmentExUID, System.Guid nToolAssignmentUID, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, System.DateTime tUpdateTime, System.DateTime tMobileTime)
        {
            ToolAssignmentEx toolAssignmentEx = new ToolAssignmentEx();
            toolAssignmentEx.PrimaryKey = primaryKey;
            toolAssignmentEx.nToolAssignmentExUID = nToolAssignmentExUID;
            toolAssignmentEx.nToolAssignmentUID = nToolAssignmentUID;
            toolAssignmentEx.lActive = lActive;
            toolAssignmentEx.lDeleted = lDeleted;
            toolAssignmentEx.lApproved = lApproved;
            toolAssignmentEx.lAdded = lAdded;
            toolAssignmentEx.nAddFacilityUID = nAddFacilityUID;
            toolAssignmentEx.nAddUserUID = nAddUserUID;
            toolAssignmentEx.tAddTime = tAddTime;
            toolAssignmentEx.nUpdateFacilityUID = nUpdateFacilityUID;
            toolAssignmentEx.nUpdateUserUID = nUpdateUserUID;
            toolAssignmentEx.tUpdateTime = tUpdateTime;
            toolAssignmentEx.tMobileTime = tMobileTime;
            return toolAssignmentEx;
        }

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
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nToolAssignmentExUID
        {
            get
            {
                return this._nToolAssignmentExUID;
            }
            set
            {
                this._nToolAssignmentExUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Guid nToolAssignmentUID
        {
            get
            {
                return this._nToolAssignmentUID;
            }
            set
            {
                this._nToolAssignmentUID = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField1
        {
            get
            {
                return this._cField1;
            }
            set
            {
                this._cField1 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField2
        {
            get
            {
                return this._cField2;
            }
            set
            {
                this._cField2 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField3
        {
            get
            {
                return this._cField3;
            }
            set
            {
                this._cField3 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField4
        {
            get
            {
                return this._cField4;
            }
            set
            {
                this._cField4 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField5
        {
            get
            {
                return this._cField5;
            }
            set
            {
                this._cField5 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField6
        {
            get
            {
                return this._cField6;
            }
            set
            {
                this._cField6 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField7
        {
            get
            {
                return this._cField7;
            }
            set
            {
                this._cField7 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField8
        {
            get
            {
                return this._cField8;
            }
            set
            {
                this._cField8 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField9
        {
            get
            {
                return this._cField9;
            }
            set
            {
                this._cField9 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField10
        {
            get
            {
                return this._cField10;
            }
            set
            {
                this._cField10 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField11
        {
            get
            {
                return this._cField11;
            }
            set
            {
                this._cField11 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField12
        {
            get
            {
                return this._cField12;
            }
            set
            {
                this._cField12 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField13
        {
            get
            {
                return this._cField13;
            }
            set
            {
                this._cField13 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField14
        {
            get
            {
                return this._cField14;
            }
            set
            {
                this._cField14 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField15
        {
            get
            {
                return this._cField15;
            }
            set
            {
                this._cField15 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField16
        {
            get
            {
                return this._cField16;
            }
            set
            {
                this._cField16 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField17
        {
            get
            {
                return this._cField17;
            }
            set
            {
                this._cField17 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField18
        {
            get
            {
                return this._cField18;
            }
            set
            {
                this._cField18 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField19
        {
            get
            {
                return this._cField19;
            }
            set
            {
                this._cField19 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField20
        {
            get
            {
                return this._cField20;
            }
            set
            {
                this._cField20 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField21
        {
            get
            {
                return this._cField21;
            }
            set
            {
                this._cField21 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField22
        {
            get
            {
                return this._cField22;
            }
            set
            {
                this._cField22 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField23
        {
            get
            {
                return this._cField23;
            }
            set
            {
                this._cField23 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField24
        {
            get
            {
                return this._cField24;
            }
            set
            {
                this._cField24 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string cField25
        {
            get
            {
                return this._cField25;
            }
            set
            {
                this._cField25 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField1
        {
            get
            {
                return this._tField1;
            }
            set
            {
                this._tField1 = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField2
        {
            get
            {
                return this._tField2;
            }
            set
            {
                this._tField2 = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField3
        {
            get
            {
                return this._tField3;
            }
            set
            {
                this._tField3 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField4
        {
            get
            {
                return this._tField4;
            }
            set
            {
                this._tField4 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField5
        {
            get
            {
                return this._tField5;
            }
            set
            {
                this._tField5 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField6
        {
            get
            {
                return this._tField6;
            }
            set
            {
                this._tField6 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField7
        {
            get
            {
                return this._tField7;
            }
            set
            {
                this._tField7 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField8
        {
            get
            {
                return this._tField8;
            }
            set
            {
                this._tField8 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField9
        {
            get
            {
                return this._tField9;
            }
            set
            {
                this._tField9 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<System.DateTime> tField10
        {
            get
            {
                return this._tField10;
            }
            set
            {
                this._tField10 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField1
        {
            get
            {
                return this._nField1;
            }
            set
            {
                this._nField1 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField2
        {
            get
            {
                return this._nField2;
            }
            set
            {
                this._nField2 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField3
        {
            get
            {
                return this._nField3;
            }
            set
            {
                this._nField3 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField4
        {
            get
            {
                return this._nField4;
            }
            set
            {
                this._nField4 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField5
        {
            get
            {
                return this._nField5;
            }
            set
            {
                this._nField5 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField6
        {
            get
            {
                return this._nField6;
            }
            set
            {
                this._nField6 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField7
        {
            get
            {
                return this._nField7;
            }
            set
            {
                this._nField7 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField8
        {
            get
            {
                return this._nField8;
            }
            set
            {
                this._nField8 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField9
        {
            get
            {
                return this._nField9;
            }
            set
            {
                this._nField9 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<decimal> nField10
        {
            get
            {
                return this._nField10;
            }
            set
            {
                this._nField10 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField1
        {
            get
            {
                return this._lField1;
            }
            set
            {
                this._lField1 = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField2
        {
            get
            {
                return this._lField2;
            }
            set
            {
                this._lField2 = value;
            }
        }

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField3
        {
            get
            {
                return this._lField3;
            }
            set
            {
                this._lField3 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField4
        {
            get
            {
                return this._lField4;
            }
            set
            {
                this._lField4 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField5
        {
            get
            {
                return this._lField5;
            }
            set
            {
                this._lField5 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField6
        {
            get
            {
                return this._lField6;
            }
            set
            {
                this._lField6 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField7
        {
            get
            {
                return this._lField7;
            }
            set
            {
                this._lField7 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField8
        {
            get
            {
                return this._lField8;
            }
            set
            {
                this._lField8 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField9
        {
            get
            {
                return this._lField9;
            }
            set
            {
                this._lField9 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField10
        {
            get
            {
                return this._lField10;
            }
            set
            {
                this._lField10 = value;
            }
        }
        
        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public string mField1
        {
            get
            {
                return this._mField1;
            }
            set
            {
                this._mField1 = value;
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

        [GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public ToolAssignment ToolAssignment
        {
            get
            {
                return this._ToolAssignment;
            }
            set
            {
                this._ToolAssignment = value;
            }
        }
    }
}

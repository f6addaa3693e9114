namespace RaldeNor
{
    using System;
    using System.Data.Services.Common;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    
    
    [System.Data.Services.Common.DataServiceKeyAttribute("nPointExLogicalUID")]
    public class PointExLogical
    {

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nPointExLogicalUID;
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nPointUID;
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField001;
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField002;
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField003;
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField004;
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField005;
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField006;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField007;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField008;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField009;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField010;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField011;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField012;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField013;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField014;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField015;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField016;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField017;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField018;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField019;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField020;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField021;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField022;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField023;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField024;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField025;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField026;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField027;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField028;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField029;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField030;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField031;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField032;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField033;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField034;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField035;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField036;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField037;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField038;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField039;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField040;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField041;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField042;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField043;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField044;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField045;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField046;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField047;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField048;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField049;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField050;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField051;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField052;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField053;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField054;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField055;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField056;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField057;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField058;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField059;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<int> _lField060;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lActive;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddFacilityUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nAddUserUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tAddTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateFacilityUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _nUpdateUserUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tUpdateTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _tMobileTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.DateTime> _tSystemUpdateTime;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Nullable<System.Guid> _nImportUID;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Point _Point;
        
        /// <summary>
        /// Create a new PointExLogical object.
        /// </summary>
        /// <param name="nPointExLogicalUID">Initial value of the nPointExLogicalUID property.</param>
        /// <param name="nPointUID">Initial value of the nPointUID property.</param>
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
        public static PointExLogical CreatePointExLogical(System.Guid nPointExLogicalUID, System.Guid nPointUID, int lActive, int lDeleted, int lApproved, int lAdded, System.Guid nAddFacilityUID, System.Guid nAddUserUID, System.DateTime tAddTime, System.Guid nUpdateFacilityUID, System.Guid nUpdateUserUID, System.DateTime tUpdateTime, System.DateTime tMobileTime)
        {
            return new PointExLogical() { 
                nPointExLogicalUID = nPointExLogicalUID, 
                nPointUID = nPointUID, 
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
        public System.Guid nPointExLogicalUID
        {
            get
            {
                return this._nPointExLogicalUID;
            }
            set
            {
                this._nPointExLogicalUID = value;
            }
        }
        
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
        public System.Nullable<int> lField001
        {
            get
            {
                return this._lField001;
            }
            set
            {
                this._lField001 = value;
            }
        }
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField002
        {
            get
            {
                return this._lField002;
            }
            set
            {
                this._lField002 = value;
            }
        }
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField003
        {
            get
            {
                return this._lField003;
            }
            set
            {
                this._lField003 = value;
            }
        }
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField004
        {
            get
            {
                return this._lField004;
            }
            set
            {
                this._lField004 = value;
            }
        }
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField005
        {
            get
            {
                return this._lField005;
            }
            set
            {
                this._lField005 = value;
            }
        }
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField006
        {
            get
            {
                return this._lField006;
            }
            set
            {
                this._lField006 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField007
        {
            get
            {
                return this._lField007;
            }
            set
            {
                this._lField007 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField008
        {
            get
            {
                return this._lField008;
            }
            set
            {
                this._lField008 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField009
        {
            get
            {
                return this._lField009;
            }
            set
            {
                this._lField009 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField010
        {
            get
            {
                return this._lField010;
            }
            set
            {
                this._lField010 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField011
        {
            get
            {
                return this._lField011;
            }
            set
            {
                this._lField011 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField012
        {
            get
            {
                return this._lField012;
            }
            set
            {
                this._lField012 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField013
        {
            get
            {
                return this._lField013;
            }
            set
            {
                this._lField013 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField014
        {
            get
            {
                return this._lField014;
            }
            set
            {
                this._lField014 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField015
        {
            get
            {
                return this._lField015;
            }
            set
            {
                this._lField015 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField016
        {
            get
            {
                return this._lField016;
            }
            set
            {
                this._lField016 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField017
        {
            get
            {
                return this._lField017;
            }
            set
            {
                this._lField017 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField018
        {
            get
            {
                return this._lField018;
            }
            set
            {
                this._lField018 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField019
        {
            get
            {
                return this._lField019;
            }
            set
            {
                this._lField019 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField020
        {
            get
            {
                return this._lField020;
            }
            set
            {
                this._lField020 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField021
        {
            get
            {
                return this._lField021;
            }
            set
            {
                this._lField021 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField022
        {
            get
            {
                return this._lField022;
            }
            set
            {
                this._lField022 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField023
        {
            get
            {
                return this._lField023;
            }
            set
            {
                this._lField023 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField024
        {
            get
            {
                return this._lField024;
            }
            set
            {
                this._lField024 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField025
        {
            get
            {
                return this._lField025;
            }
            set
            {
                this._lField025 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField026
        {
            get
            {
                return this._lField026;
            }
            set
            {
                this._lField026 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField027
        {
            get
            {
                return this._lField027;
            }
            set
            {
                this._lField027 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField028
        {
            get
            {
                return this._lField028;
            }
            set
            {
                this._lField028 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField029
        {
            get
            {
                return this._lField029;
            }
            set
            {
                this._lField029 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField030
        {
            get
            {
                return this._lField030;
            }
            set
            {
                this._lField030 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField031
        {
            get
            {
                return this._lField031;
            }
            set
            {
                this._lField031 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField032
        {
            get
            {
                return this._lField032;
            }
            set
            {
                this._lField032 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField033
        {
            get
            {
                return this._lField033;
            }
            set
            {
                this._lField033 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField034
        {
            get
            {
                return this._lField034;
            }
            set
            {
                this._lField034 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField035
        {
            get
            {
                return this._lField035;
            }
            set
            {
                this._lField035 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField036
        {
            get
            {
                return this._lField036;
            }
            set
            {
                this._lField036 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField037
        {
            get
            {
                return this._lField037;
            }
            set
            {
                this._lField037 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField038
        {
            get
            {
                return this._lField038;
            }
            set
            {
                this._lField038 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField039
        {
            get
            {
                return this._lField039;
            }
            set
            {
                this._lField039 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField040
        {
            get
            {
                return this._lField040;
            }
            set
            {
                this._lField040 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField041
        {
            get
            {
                return this._lField041;
            }
            set
            {
                this._lField041 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField042
        {
            get
            {
                return this._lField042;
            }
            set
            {
                this._lField042 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField043
        {
            get
            {
                return this._lField043;
            }
            set
            {
                this._lField043 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField044
        {
            get
            {
                return this._lField044;
            }
            set
            {
                this._lField044 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField045
        {
            get
            {
                return this._lField045;
            }
            set
            {
                this._lField045 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField046
        {
            get
            {
                return this._lField046;
            }
            set
            {
                this._lField046 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField047
        {
            get
            {
                return this._lField047;
            }
            set
            {
                this._lField047 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField048
        {
            get
            {
                return this._lField048;
            }
            set
            {
                this._lField048 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField049
        {
            get
            {
                return this._lField049;
            }
            set
            {
                this._lField049 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField050
        {
            get
            {
                return this._lField050;
            }
            set
            {
                this._lField050 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField051
        {
            get
            {
                return this._lField051;
            }
            set
            {
                this._lField051 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField052
        {
            get
            {
                return this._lField052;
            }
            set
            {
                this._lField052 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField053
        {
            get
            {
                return this._lField053;
            }
            set
            {
                this._lField053 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField054
        {
            get
            {
                return this._lField054;
            }
            set
            {
                this._lField054 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField055
        {
            get
            {
                return this._lField055;
            }
            set
            {
                this._lField055 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField056
        {
            get
            {
                return this._lField056;
            }
            set
            {
                this._lField056 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField057
        {
            get
            {
                return this._lField057;
            }
            set
            {
                this._lField057 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField058
        {
            get
            {
                return this._lField058;
            }
            set
            {
                this._lField058 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField059
        {
            get
            {
                return this._lField059;
            }
            set
            {
                this._lField059 = value;
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Nullable<int> lField060
        {
            get
            {
                return this._lField060;
            }
            set
            {
                this._lField060 = value;
            }
        }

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
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
        
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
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
    }
}

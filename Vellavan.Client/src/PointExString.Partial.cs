using System;
using System.CodeDom.Compiler;
using System.Data.Services.Common;

namespace Vellavan.Client
{
    [DataServiceKey("nPointExStringUID")]
    public class PointExString
    {
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _TableName;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _PrimaryKeyName;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Guid _PrimaryKey;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Guid _nPointExStringUID;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Guid _nPointUID;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField001;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField002;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField003;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField004;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField005;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField006;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField007;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField008;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField009;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField010;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField011;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField012;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField013;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField014;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField015;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField016;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField017;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField018;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField019;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField020;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField021;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField022;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField023;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField024;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField025;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField026;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField027;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField028;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField029;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField030;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField031;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField032;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField033;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField034;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField035;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField036;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField037;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField038;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField039;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField040;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField041;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField042;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField043;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField044;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField045;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField046;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField047;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField048;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField049;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField050;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField051;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField052;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField053;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField054;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField055;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField056;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField057;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField058;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField059;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _cField060;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lActive;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lDeleted;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lApproved;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _lAdded;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Guid _nAddFacilityUID;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Guid _nAddUserUID;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private DateTime _tAddTime;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Guid _nUpdateFacilityUID;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Guid _nUpdateUserUID;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private DateTime _tUpdateTime;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private DateTime _tMobileTime;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private DateTime? _tSystemUpdateTime;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Guid? _nImportUID;
        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Point _Point;

        public PointExString()
        {
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static PointExString CreatePointExString(Guid primaryKey, Guid nPointExStringUID, Guid nPointUID, int lActive, int lDeleted, int lApproved, int lAdded, Guid nAddFacilityUID, Guid nAddUserUID, DateTime tAddTime, Guid nUpdateFacilityUID, Guid nUpdateUserUID, DateTime tUpdateTime, DateTime tMobileTime)
        {
            var pointExString = new PointExString();
            pointExString.PrimaryKey = primaryKey;
            pointExString.nPointExStringUID = nPointExStringUID;
            pointExString.nPointUID = nPointUID;
            pointExString.lActive = lActive;
            pointExString.lDeleted = lDeleted;
            pointExString.lApproved = lApproved;
            pointExString.lAdded = lAdded;
            pointExString.nAddFacilityUID = nAddFacilityUID;
            pointExString.nAddUserUID = nAddUserUID;
            pointExString.tAddTime = tAddTime;
            pointExString.nUpdateFacilityUID = nUpdateFacilityUID;
            pointExString.nUpdateUserUID = nUpdateUserUID;
            pointExString.tUpdateTime = tUpdateTime;
            pointExString.tMobileTime = tMobileTime;
            return pointExString;
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string PrimaryKeyName
        {
            get { return _PrimaryKeyName; }
            set { _PrimaryKeyName = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Guid PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Guid nPointExStringUID
        {
            get { return _nPointExStringUID; }
            set { _nPointExStringUID = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Guid nPointUID
        {
            get { return _nPointUID; }
            set { _nPointUID = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField001
        {
            get { return _cField001; }
            set { _cField001 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField002
        {
            get { return _cField002; }
            set { _cField002 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField003
        {
            get { return _cField003; }
            set { _cField003 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField004
        {
            get { return _cField004; }
            set { _cField004 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField005
        {
            get { return _cField005; }
            set { _cField005 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField006
        {
            get { return _cField006; }
            set { _cField006 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField007
        {
            get { return _cField007; }
            set { _cField007 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField008
        {
            get { return _cField008; }
            set { _cField008 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField009
        {
            get { return _cField009; }
            set { _cField009 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField010
        {
            get { return _cField010; }
            set { _cField010 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField011
        {
            get { return _cField011; }
            set { _cField011 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField012
        {
            get { return _cField012; }
            set { _cField012 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField013
        {
            get { return _cField013; }
            set { _cField013 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField014
        {
            get { return _cField014; }
            set { _cField014 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField015
        {
            get { return _cField015; }
            set { _cField015 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField016
        {
            get { return _cField016; }
            set { _cField016 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField017
        {
            get { return _cField017; }
            set { _cField017 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField018
        {
            get { return _cField018; }
            set { _cField018 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField019
        {
            get { return _cField019; }
            set { _cField019 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField020
        {
            get { return _cField020; }
            set { _cField020 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField021
        {
            get { return _cField021; }
            set { _cField021 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField022
        {
            get { return _cField022; }
            set { _cField022 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField023
        {
            get { return _cField023; }
            set { _cField023 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField024
        {
            get { return _cField024; }
            set { _cField024 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField025
        {
            get { return _cField025; }
            set { _cField025 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField026
        {
            get { return _cField026; }
            set { _cField026 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField027
        {
            get { return _cField027; }
            set { _cField027 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField028
        {
            get { return _cField028; }
            set { _cField028 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField029
        {
            get { return _cField029; }
            set { _cField029 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField030
        {
            get { return _cField030; }
            set { _cField030 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField031
        {
            get { return _cField031; }
            set { _cField031 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField032
        {
            get { return _cField032; }
            set { _cField032 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField033
        {
            get { return _cField033; }
            set { _cField033 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField034
        {
            get { return _cField034; }
            set { _cField034 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField035
        {
            get { return _cField035; }
            set { _cField035 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField036
        {
            get { return _cField036; }
            set { _cField036 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField037
        {
            get { return _cField037; }
            set { _cField037 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField038
        {
            get { return _cField038; }
            set { _cField038 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField039
        {
            get { return _cField039; }
            set { _cField039 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField040
        {
            get { return _cField040; }
            set { _cField040 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField041
        {
            get { return _cField041; }
            set { _cField041 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField042
        {
            get { return _cField042; }
            set { _cField042 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField043
        {
            get { return _cField043; }
            set { _cField043 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField044
        {
            get { return _cField044; }
            set { _cField044 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField045
        {
            get { return _cField045; }
            set { _cField045 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField046
        {
            get { return _cField046; }
            set { _cField046 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField047
        {
            get { return _cField047; }
            set { _cField047 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField048
        {
            get { return _cField048; }
            set { _cField048 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField049
        {
            get { return _cField049; }
            set { _cField049 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField050
        {
            get { return _cField050; }
            set { _cField050 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField051
        {
            get { return _cField051; }
            set { _cField051 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField052
        {
            get { return _cField052; }
            set { _cField052 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField053
        {
            get { return _cField053; }
            set { _cField053 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField054
        {
            get { return _cField054; }
            set { _cField054 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField055
        {
            get { return _cField055; }
            set { _cField055 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField056
        {
            get { return _cField056; }
            set { _cField056 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField057
        {
            get { return _cField057; }
            set { _cField057 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField058
        {
            get { return _cField058; }
            set { _cField058 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField059
        {
            get { return _cField059; }
            set { _cField059 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string cField060
        {
            get { return _cField060; }
            set { _cField060 = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lActive
        {
            get { return _lActive; }
            set { _lActive = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lDeleted
        {
            get { return _lDeleted; }
            set { _lDeleted = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lApproved
        {
            get { return _lApproved; }
            set { _lApproved = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int lAdded
        {
            get { return _lAdded; }
            set { _lAdded = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Guid nAddFacilityUID
        {
            get { return _nAddFacilityUID; }
            set { _nAddFacilityUID = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Guid nAddUserUID
        {
            get { return _nAddUserUID; }
            set { _nAddUserUID = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public DateTime tAddTime
        {
            get { return _tAddTime; }
            set { _tAddTime = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Guid nUpdateFacilityUID
        {
            get { return _nUpdateFacilityUID; }
            set { _nUpdateFacilityUID = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Guid nUpdateUserUID
        {
            get { return _nUpdateUserUID; }
            set { _nUpdateUserUID = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public DateTime tUpdateTime
        {
            get { return _tUpdateTime; }
            set { _tUpdateTime = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public DateTime tMobileTime
        {
            get { return _tMobileTime; }
            set { _tMobileTime = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public DateTime? tSystemUpdateTime
        {
            get { return _tSystemUpdateTime; }
            set { _tSystemUpdateTime = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Guid? nImportUID
        {
            get { return _nImportUID; }
            set { _nImportUID = value; }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Point Point
        {
            get { return _Point; }
            set { _Point = value; }
        }
    }


}

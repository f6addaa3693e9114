namespace RaldeNor
{
    using System;
    using System.Collections.Generic;
    using System.Data.Services.Client;

    /// <summary>
    /// The data service context of the DrateNix.svc OData endpoint. Besides the entity sets it
    /// holds the target ("Entity/Function") and the body parameters of the next function call,
    /// which the Extensions build up and reset after each call.
    /// </summary>
    public partial class dratenixEntities : DataServiceContext
    {
        public dratenixEntities(Uri serviceRoot) : base(serviceRoot)
        {
            InitProperties();
        }

        /// <summary>The "Entity/Function" path of the next call, relative to the service root.</summary>
        public string ProcedureName { get; set; }

        /// <summary>The body parameters of the next call.</summary>
        public List<OperationParameter> OperationParameters { get; private set; }

        /// <summary>Clears the target and the parameters of the last call.</summary>
        public void InitProperties()
        {
            ProcedureName = null;
            OperationParameters = new List<OperationParameter>();
        }

        private DataServiceQuery<License> _Licenses;
        public DataServiceQuery<License> Licenses => _Licenses ?? (_Licenses = CreateQuery<License>("Licenses"));

        private DataServiceQuery<LicenseDetail> _LicenseDetails;
        public DataServiceQuery<LicenseDetail> LicenseDetails => _LicenseDetails ?? (_LicenseDetails = CreateQuery<LicenseDetail>("LicenseDetails"));

        public void AddToLicenses(License license) => AddObject("Licenses", license);
        public void AddToLicenseDetails(LicenseDetail licenseDetail) => AddObject("LicenseDetails", licenseDetail);
    }
}

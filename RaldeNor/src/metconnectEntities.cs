/*
 * Client-side context for one OData service: each entity set of the service is exposed as a lazily
 * created query and paired with an AddTo method that queues a new entity for that set. Reading a
 * set property builds a query against the service root given to the constructor, and no request
 * goes out until that query is enumerated or executed. AddTo calls only record entities in the
 * context's change tracker. They reach the service when the caller saves changes on this same
 * instance, so the adds and the save must share one context.
 */
namespace RaldeNor
{
    using System;
    using System.Data.Services.Client;

    /// <summary>The data service context of the MetConnect.svc OData endpoint (the MetConnect database).</summary>
    public partial class metconnectEntities : DataServiceContext
    {
        /// <summary>
        /// The root is the base of every entity-set address: with a root ending in MetConnect.svc,
        /// the Assets query reads MetConnect.svc/Assets. Nothing is contacted here; the first
        /// request happens on the first enumerated query or save.
        /// </summary>
        public metconnectEntities(Uri serviceRoot) : base(serviceRoot)
        {
        }

        /// <summary>
        /// Stays null until the AssetServices property is first read; every entity set of this
        /// class uses the same null backing field, filled on first use.
        /// </summary>
        private DataServiceQuery<AssetService> _AssetServices;
        /// <summary>
        /// The first read creates the query and caches it, and later reads return that same object.
        /// LINQ operators applied by callers build new queries from it, so a filter added at one
        /// call site does not change the cached one.
        /// </summary>
        public DataServiceQuery<AssetService> AssetServices => _AssetServices ?? (_AssetServices = CreateQuery<AssetService>("AssetServices"));

        private DataServiceQuery<Asset> _Assets;
        public DataServiceQuery<Asset> Assets => _Assets ?? (_Assets = CreateQuery<Asset>("Assets"));

        /// <summary>
        /// The entity-set name is passed as a literal, not derived from the type, so it must match
        /// the service's set name exactly: here the type CallSheetEx maps to the set CallSheetExes.
        /// </summary>
        private DataServiceQuery<CallSheetEx> _CallSheetExes;
        public DataServiceQuery<CallSheetEx> CallSheetExes => _CallSheetExes ?? (_CallSheetExes = CreateQuery<CallSheetEx>("CallSheetExes"));

        private DataServiceQuery<CallSheetResultEx> _CallSheetResultExes;
        public DataServiceQuery<CallSheetResultEx> CallSheetResultExes => _CallSheetResultExes ?? (_CallSheetResultExes = CreateQuery<CallSheetResultEx>("CallSheetResultExes"));

        private DataServiceQuery<CallSheetResultStandardLink> _CallSheetResultStandardLinks;
        public DataServiceQuery<CallSheetResultStandardLink> CallSheetResultStandardLinks => _CallSheetResultStandardLinks ?? (_CallSheetResultStandardLinks = CreateQuery<CallSheetResultStandardLink>("CallSheetResultStandardLinks"));

        private DataServiceQuery<CallSheetResult> _CallSheetResults;
        public DataServiceQuery<CallSheetResult> CallSheetResults => _CallSheetResults ?? (_CallSheetResults = CreateQuery<CallSheetResult>("CallSheetResults"));

        private DataServiceQuery<CallSheetStandardLink> _CallSheetStandardLinks;
        public DataServiceQuery<CallSheetStandardLink> CallSheetStandardLinks => _CallSheetStandardLinks ?? (_CallSheetStandardLinks = CreateQuery<CallSheetStandardLink>("CallSheetStandardLinks"));

        private DataServiceQuery<CallSheet> _CallSheets;
        public DataServiceQuery<CallSheet> CallSheets => _CallSheets ?? (_CallSheets = CreateQuery<CallSheet>("CallSheets"));

        /// <summary>
        /// Irregular plurals are spelled out in full, as Category to Categories; a mistyped name
        /// still compiles and only fails when the service is asked for that set.
        /// </summary>
        private DataServiceQuery<Category> _Categories;
        public DataServiceQuery<Category> Categories => _Categories ?? (_Categories = CreateQuery<Category>("Categories"));

        /// <summary>
        /// File and Format are the entity types of this namespace; System.IO isn't imported in this
        /// file, so nothing else competes for the name File.
        /// </summary>
        private DataServiceQuery<File> _Files;
        public DataServiceQuery<File> Files => _Files ?? (_Files = CreateQuery<File>("Files"));

        private DataServiceQuery<Format> _Formats;
        public DataServiceQuery<Format> Formats => _Formats ?? (_Formats = CreateQuery<Format>("Formats"));

        private DataServiceQuery<Labor> _Labors;
        public DataServiceQuery<Labor> Labors => _Labors ?? (_Labors = CreateQuery<Labor>("Labors"));

        /// <summary>
        /// LicenseDetails and Licenses also exist on dratenixEntities, but these queries go to this
        /// context's own service root, so the choice of context decides which service answers.
        /// </summary>
        private DataServiceQuery<LicenseDetail> _LicenseDetails;
        public DataServiceQuery<LicenseDetail> LicenseDetails => _LicenseDetails ?? (_LicenseDetails = CreateQuery<LicenseDetail>("LicenseDetails"));

        private DataServiceQuery<License> _Licenses;
        public DataServiceQuery<License> Licenses => _Licenses ?? (_Licenses = CreateQuery<License>("Licenses"));

        /// <summary>
        /// Here the set name is singular and equal to the type name, so the property, the set and
        /// the type all read PackageHistory.
        /// </summary>
        private DataServiceQuery<PackageHistory> _PackageHistory;
        public DataServiceQuery<PackageHistory> PackageHistory => _PackageHistory ?? (_PackageHistory = CreateQuery<PackageHistory>("PackageHistory"));

        private DataServiceQuery<PointExLogical> _PointExLogicals;
        public DataServiceQuery<PointExLogical> PointExLogicals => _PointExLogicals ?? (_PointExLogicals = CreateQuery<PointExLogical>("PointExLogicals"));

        private DataServiceQuery<PointExNumeric> _PointExNumerics;
        public DataServiceQuery<PointExNumeric> PointExNumerics => _PointExNumerics ?? (_PointExNumerics = CreateQuery<PointExNumeric>("PointExNumerics"));

        private DataServiceQuery<PointExString> _PointExStrings;
        public DataServiceQuery<PointExString> PointExStrings => _PointExStrings ?? (_PointExStrings = CreateQuery<PointExString>("PointExStrings"));

        /// <summary>
        /// The type name is itself plural, and the set name repeats it unchanged.
        /// </summary>
        private DataServiceQuery<PointReadingImageUrls> _PointReadingImageUrls;
        public DataServiceQuery<PointReadingImageUrls> PointReadingImageUrls => _PointReadingImageUrls ?? (_PointReadingImageUrls = CreateQuery<PointReadingImageUrls>("PointReadingImageUrls"));

        private DataServiceQuery<PointReading> _PointReadings;
        public DataServiceQuery<PointReading> PointReadings => _PointReadings ?? (_PointReadings = CreateQuery<PointReading>("PointReadings"));

        private DataServiceQuery<PointStatistic> _PointStatistics;
        public DataServiceQuery<PointStatistic> PointStatistics => _PointStatistics ?? (_PointStatistics = CreateQuery<PointStatistic>("PointStatistics"));

        private DataServiceQuery<PointTolerance> _PointTolerances;
        public DataServiceQuery<PointTolerance> PointTolerances => _PointTolerances ?? (_PointTolerances = CreateQuery<PointTolerance>("PointTolerances"));

        /// <summary>
        /// Uncertainty becomes Uncertainties in the set name, spelled out like the other irregular
        /// plurals.
        /// </summary>
        private DataServiceQuery<PointUncertainty> _PointUncertainties;
        public DataServiceQuery<PointUncertainty> PointUncertainties => _PointUncertainties ?? (_PointUncertainties = CreateQuery<PointUncertainty>("PointUncertainties"));

        private DataServiceQuery<Point> _Points;
        public DataServiceQuery<Point> Points => _Points ?? (_Points = CreateQuery<Point>("Points"));

        private DataServiceQuery<Procedure> _Procedures;
        public DataServiceQuery<Procedure> Procedures => _Procedures ?? (_Procedures = CreateQuery<Procedure>("Procedures"));

        private DataServiceQuery<SecurityGroupFieldLinks> _SecurityGroupFieldLinks;
        public DataServiceQuery<SecurityGroupFieldLinks> SecurityGroupFieldLinks => _SecurityGroupFieldLinks ?? (_SecurityGroupFieldLinks = CreateQuery<SecurityGroupFieldLinks>("SecurityGroupFieldLinks"));

        private DataServiceQuery<SecurityGroupMember> _SecurityGroupMembers;
        public DataServiceQuery<SecurityGroupMember> SecurityGroupMembers => _SecurityGroupMembers ?? (_SecurityGroupMembers = CreateQuery<SecurityGroupMember>("SecurityGroupMembers"));

        private DataServiceQuery<SecurityGroup> _SecurityGroups;
        public DataServiceQuery<SecurityGroup> SecurityGroups => _SecurityGroups ?? (_SecurityGroups = CreateQuery<SecurityGroup>("SecurityGroups"));

        private DataServiceQuery<Server> _Servers;
        public DataServiceQuery<Server> Servers => _Servers ?? (_Servers = CreateQuery<Server>("Servers"));

        private DataServiceQuery<ServiceType> _ServiceTypes;
        public DataServiceQuery<ServiceType> ServiceTypes => _ServiceTypes ?? (_ServiceTypes = CreateQuery<ServiceType>("ServiceTypes"));

        private DataServiceQuery<SystemDefault> _SystemDefaults;
        public DataServiceQuery<SystemDefault> SystemDefaults => _SystemDefaults ?? (_SystemDefaults = CreateQuery<SystemDefault>("SystemDefaults"));

        private DataServiceQuery<TypeProcedureDefault> _TypeProcedureDefaults;
        public DataServiceQuery<TypeProcedureDefault> TypeProcedureDefaults => _TypeProcedureDefaults ?? (_TypeProcedureDefaults = CreateQuery<TypeProcedureDefault>("TypeProcedureDefaults"));

        private DataServiceQuery<Unit> _Units;
        public DataServiceQuery<Unit> Units => _Units ?? (_Units = CreateQuery<Unit>("Units"));

        private DataServiceQuery<User> _Users;
        public DataServiceQuery<User> Users => _Users ?? (_Users = CreateQuery<User>("Users"));

        private DataServiceQuery<Workstation> _Workstations;
        public DataServiceQuery<Workstation> Workstations => _Workstations ?? (_Workstations = CreateQuery<Workstation>("Workstations"));

        /// <summary>
        /// C# lets a member share its type's name: inside CreateQuery the generic argument
        /// vw_METCONNECT_RESULTS is read as the type, while elsewhere in the class the simple name
        /// finds this property.
        /// </summary>
        private DataServiceQuery<vw_METCONNECT_RESULTS> _vw_METCONNECT_RESULTS;
        public DataServiceQuery<vw_METCONNECT_RESULTS> vw_METCONNECT_RESULTS => _vw_METCONNECT_RESULTS ?? (_vw_METCONNECT_RESULTS = CreateQuery<vw_METCONNECT_RESULTS>("vw_METCONNECT_RESULTS"));

        /// <summary>
        /// AddObject only marks the entity as Added in this context; a later save on the same
        /// context sends it to the AssetServices set. Adding a null entity, or one the context
        /// already tracks, throws instead of queuing a second insert.
        /// </summary>
        public void AddToAssetServices(AssetService assetService) => AddObject("AssetServices", assetService);
        public void AddToAssets(Asset asset) => AddObject("Assets", asset);
        public void AddToCallSheetExes(CallSheetEx callSheetEx) => AddObject("CallSheetExes", callSheetEx);
        public void AddToCallSheetResultExes(CallSheetResultEx callSheetResultEx) => AddObject("CallSheetResultExes", callSheetResultEx);
        public void AddToCallSheetResultStandardLinks(CallSheetResultStandardLink callSheetResultStandardLink) => AddObject("CallSheetResultStandardLinks", callSheetResultStandardLink);
        public void AddToCallSheetResults(CallSheetResult callSheetResult) => AddObject("CallSheetResults", callSheetResult);
        public void AddToCallSheetStandardLinks(CallSheetStandardLink callSheetStandardLink) => AddObject("CallSheetStandardLinks", callSheetStandardLink);
        public void AddToCallSheets(CallSheet callSheet) => AddObject("CallSheets", callSheet);
        public void AddToCategories(Category category) => AddObject("Categories", category);
        /// <summary>
        /// The set name here is the same literal as in the Files query property, so a new File is
        /// inserted into the set that property reads from; each AddTo method keeps that pairing.
        /// </summary>
        public void AddToFiles(File file) => AddObject("Files", file);
        public void AddToFormats(Format format) => AddObject("Formats", format);
        public void AddToLabors(Labor labor) => AddObject("Labors", labor);
        public void AddToLicenseDetails(LicenseDetail licenseDetail) => AddObject("LicenseDetails", licenseDetail);
        /// <summary>
        /// An entity queued here is saved through this context's service, not through
        /// dratenixEntities, even though both expose a Licenses set.
        /// </summary>
        public void AddToLicenses(License license) => AddObject("Licenses", license);
        public void AddToPackageHistory(PackageHistory packageHistory) => AddObject("PackageHistory", packageHistory);
        public void AddToPointExLogicals(PointExLogical pointExLogical) => AddObject("PointExLogicals", pointExLogical);
        public void AddToPointExNumerics(PointExNumeric pointExNumeric) => AddObject("PointExNumerics", pointExNumeric);
        public void AddToPointExStrings(PointExString pointExString) => AddObject("PointExStrings", pointExString);
        public void AddToPointReadingImageUrls(PointReadingImageUrls pointReadingImageUrls) => AddObject("PointReadingImageUrls", pointReadingImageUrls);
        /// <summary>
        /// The entity's values are read when the changes are saved, not when it is queued, so
        /// properties changed between this call and the save are sent with their new values.
        /// </summary>
        public void AddToPointReadings(PointReading pointReading) => AddObject("PointReadings", pointReading);
        public void AddToPointStatistics(PointStatistic pointStatistic) => AddObject("PointStatistics", pointStatistic);
        public void AddToPointTolerances(PointTolerance pointTolerance) => AddObject("PointTolerances", pointTolerance);
        public void AddToPointUncertainties(PointUncertainty pointUncertainty) => AddObject("PointUncertainties", pointUncertainty);
        public void AddToPoints(Point point) => AddObject("Points", point);
        public void AddToProcedures(Procedure procedure) => AddObject("Procedures", procedure);
        public void AddToSecurityGroupFieldLinks(SecurityGroupFieldLinks securityGroupFieldLinks) => AddObject("SecurityGroupFieldLinks", securityGroupFieldLinks);
        public void AddToSecurityGroupMembers(SecurityGroupMember securityGroupMember) => AddObject("SecurityGroupMembers", securityGroupMember);
        public void AddToSecurityGroups(SecurityGroup securityGroup) => AddObject("SecurityGroups", securityGroup);
        public void AddToServers(Server server) => AddObject("Servers", server);
        public void AddToServiceTypes(ServiceType serviceType) => AddObject("ServiceTypes", serviceType);
        public void AddToSystemDefaults(SystemDefault systemDefault) => AddObject("SystemDefaults", systemDefault);
        public void AddToTypeProcedureDefaults(TypeProcedureDefault typeProcedureDefault) => AddObject("TypeProcedureDefaults", typeProcedureDefault);
        public void AddToUnits(Unit unit) => AddObject("Units", unit);
        public void AddToUsers(User user) => AddObject("Users", user);
        public void AddToWorkstations(Workstation workstation) => AddObject("Workstations", workstation);
        /// <summary>
        /// The parameter shares the type's name; in the AddObject call the name binds to the
        /// parameter, so the entity passed in is the one that gets queued.
        /// </summary>
        public void AddTovw_METCONNECT_RESULTS(vw_METCONNECT_RESULTS vw_METCONNECT_RESULTS) => AddObject("vw_METCONNECT_RESULTS", vw_METCONNECT_RESULTS);
    }
}

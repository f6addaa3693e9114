/*
 * Talks to the remote data service through the WCF Data Services client. Each property builds a
 * new query over one named entity set, and each AddTo method queues an object for insertion into
 * its set. The Execute extension runs a query composed with LINQ and returns the server's
 * response. Inserts are only tracked by the context; they reach the service when SaveChanges is
 * called on it.
 */
namespace Vellavan.Client
{
    using System;
    using System.Data.Services.Client;
    using System.Linq;

    /// <summary>
    /// The data context of the asset-management service's remote data endpoint (RemoteDataService.svc):
    /// one query per entity set the storage reads, and the AddTo methods it uses to insert.
    /// </summary>
    public class EmxWebRemoteDataContextExt : DataServiceContext
    {
        /// <summary>
        /// serviceRoot is the base address that every entity set name below is resolved against, so
        /// the set "Assets" is read from serviceRoot/Assets.
        /// </summary>
        public EmxWebRemoteDataContextExt(Uri serviceRoot) : base(serviceRoot)
        {
        }

        /// <summary>
        /// Each get calls CreateQuery anew, so every read starts a new unfiltered query; nothing
        /// runs on the server until the query is enumerated or executed.
        /// </summary>
        public DataServiceQuery<Asset> Assets => CreateQuery<Asset>("Assets");
        public DataServiceQuery<AssetEx> AssetEx => CreateQuery<AssetEx>("AssetEx");
        public DataServiceQuery<AssetService> AssetServices => CreateQuery<AssetService>("AssetServices");
        public DataServiceQuery<CallSheet> CallSheets => CreateQuery<CallSheet>("CallSheets");
        public DataServiceQuery<CallSheetEx> CallSheetEx => CreateQuery<CallSheetEx>("CallSheetEx");
        public DataServiceQuery<CallSheetFile> CallSheetFiles => CreateQuery<CallSheetFile>("CallSheetFiles");
        public DataServiceQuery<CallSheetResult> CallSheetResults => CreateQuery<CallSheetResult>("CallSheetResults");
        public DataServiceQuery<CallSheetResultEx> CallSheetResultEx => CreateQuery<CallSheetResultEx>("CallSheetResultEx");
        /// <summary>
        /// Only the set name string must match the entity set the service exposes; here the
        /// property and the set share the singular name.
        /// </summary>
        public DataServiceQuery<Category> Category => CreateQuery<Category>("Category");
        public DataServiceQuery<ConfigFile> ConfigFiles => CreateQuery<ConfigFile>("ConfigFiles");
        public DataServiceQuery<Facility> Facilities => CreateQuery<Facility>("Facilities");
        public DataServiceQuery<File> Files => CreateQuery<File>("Files");
        public DataServiceQuery<Format> Formats => CreateQuery<Format>("Formats");
        public DataServiceQuery<JobNumber> JobNumbers => CreateQuery<JobNumber>("JobNumbers");
        public DataServiceQuery<Labor> Labor => CreateQuery<Labor>("Labor");
        public DataServiceQuery<Point> Points => CreateQuery<Point>("Points");
        public DataServiceQuery<PointReading> PointReadings => CreateQuery<PointReading>("PointReadings");
        public DataServiceQuery<PointExLogical> PointExLogicals => CreateQuery<PointExLogical>("PointExLogicals");
        public DataServiceQuery<PointExNumeric> PointExNumerics => CreateQuery<PointExNumeric>("PointExNumerics");
        public DataServiceQuery<PointExString> PointExStrings => CreateQuery<PointExString>("PointExStrings");
        public DataServiceQuery<PointStatistic> PointStatistics => CreateQuery<PointStatistic>("PointStatistics");
        public DataServiceQuery<PointTolerance> PointTolerances => CreateQuery<PointTolerance>("PointTolerances");
        public DataServiceQuery<PointUncertainty> PointUncertainties => CreateQuery<PointUncertainty>("PointUncertainties");
        public DataServiceQuery<Procedure> Procedures => CreateQuery<Procedure>("Procedures");
        public DataServiceQuery<SecurityGroupMember> SecurityGroupMembers => CreateQuery<SecurityGroupMember>("SecurityGroupMembers");
        public DataServiceQuery<ServiceType> ServiceTypes => CreateQuery<ServiceType>("ServiceTypes");
        public DataServiceQuery<SystemDefault> SystemDefaults => CreateQuery<SystemDefault>("SystemDefaults");
        public DataServiceQuery<TypeProcedureDefault> TypeProcedureDefaults => CreateQuery<TypeProcedureDefault>("TypeProcedureDefaults");
        public DataServiceQuery<Unit> Units => CreateQuery<Unit>("Units");
        public DataServiceQuery<User> Users => CreateQuery<User>("Users");

        /// <summary>
        /// AddObject only starts tracking the entity as added in the named set; adding an object
        /// the context already tracks throws.
        /// </summary>
        public void AddToCallSheetEx(CallSheetEx callSheetEx) => AddObject("CallSheetEx", callSheetEx);
        public void AddToCallSheetFiles(CallSheetFile callSheetFile) => AddObject("CallSheetFiles", callSheetFile);
        public void AddToCallSheetResultEx(CallSheetResultEx callSheetResultEx) => AddObject("CallSheetResultEx", callSheetResultEx);
        public void AddToCallSheetResults(CallSheetResult callSheetResult) => AddObject("CallSheetResults", callSheetResult);
        public void AddToLabor(Labor labor) => AddObject("Labor", labor);
        public void AddToProcedures(Procedure procedure) => AddObject("Procedures", procedure);
        public void AddToTypeProcedureDefaults(TypeProcedureDefault typeProcedureDefault) => AddObject("TypeProcedureDefaults", typeProcedureDefault);
        public void AddToUnits(Unit unit) => AddObject("Units", unit);
    }

    /// <summary>
    /// The cast back to DataServiceQuery&lt;T&gt; holds for queries composed on the context's sets,
    /// because the data services LINQ provider returns that type. A plain in-memory IQueryable
    /// throws InvalidCastException instead, and further pages need a continuation.
    /// </summary>
    public static class DataServiceQueryExtensions
    {
        /// <summary>Runs a query built on one of the context's entity sets (e.g. after Where) and returns its first page.</summary>
        public static QueryOperationResponse<T> Execute<T>(this IQueryable<T> query) => (QueryOperationResponse<T>)((DataServiceQuery<T>)query).Execute();
    }
}

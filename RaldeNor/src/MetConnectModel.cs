/*
 * Declares the records the client reads and writes through the data service. Each keyed class
 * names its key property in DataServiceKey, and the service client uses that key to address and
 * track the entity. Rows point at each other by a uid column such as nCallSheetUID and, on some
 * classes, also by a navigation property such as CallSheet. These are plain auto-properties, so
 * the two are not kept in step: code that sets one must set the other itself. Classes ending in
 * _Result have no DataServiceKey, so they are plain row shapes with nothing to address a single
 * row by.
 */
namespace RaldeNor
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data.Services.Common;

    // The entity and result classes of the MetConnect.svc data service (the MetConnect
    // database), with the members that the clients use. Flag columns (l*) hold -1/0.

    [DataServiceKey("nAssetUID")]
    public partial class Asset
    {
        /// <summary>
        /// The key that DataServiceKey names by string. Renaming this property without changing the
        /// attribute's text leaves the attribute naming a member that no longer exists. The key is
        /// a non-nullable Guid, so an entity created without setting it carries Guid.Empty.
        /// </summary>
        public Guid nAssetUID { get; set; }
        /// <summary>
        /// Every class keyed by a Guid starts with these bookkeeping columns: the flags, who added
        /// and last updated the row and from which facility, and when.
        /// </summary>
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        /// <summary>
        /// The add and update uids are non-nullable, so an unset one holds Guid.Empty, not null.
        /// </summary>
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        /// <summary>
        /// tAddTime, tUpdateTime and tMobileTime are non-nullable DateTime values, so each holds
        /// DateTime.MinValue when unset. tSystemUpdateTime, by contrast, can be null.
        /// </summary>
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        /// <summary>
        /// nImportUID is the only nullable uid among the bookkeeping columns.
        /// </summary>
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// The barcode column. The storage calls that take a cBarcode argument use this column's
        /// name for it.
        /// </summary>
        public string cBarcode { get; set; }
        public string cID { get; set; }
        public string cModelNumber { get; set; }
        public string cSerialNumber { get; set; }
        /// <summary>
        /// The facility, department, manufacturer and type links are all nullable, so an asset can
        /// exist without any of them.
        /// </summary>
        public Guid? nAssignedFacUID { get; set; }
        public Guid? nAuthorizedFacUID { get; set; }
        public Guid? nDepartmentUID { get; set; }
        public Guid? nFacilityUID { get; set; }
        public Guid? nMaintenanceFacUID { get; set; }
        public Guid? nManufacturerUID { get; set; }
        public Guid? nTypeUID { get; set; }
    }

    [DataServiceKey("nAssetServiceUID")]
    public partial class AssetService
    {
        /// <summary>
        /// Same key pattern as Asset. Each keyed class declares its own Guid key first.
        /// </summary>
        public Guid nAssetServiceUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// The asset navigation, beside the nullable nAssetUID that names the same link as a uid.
        /// </summary>
        public Asset Asset { get; set; }
        /// <summary>
        /// ServiceType pairs with nServiceTypeUID in the same way, and nothing here keeps the
        /// object and the uid equal.
        /// </summary>
        public ServiceType ServiceType { get; set; }
        /// <summary>
        /// The interval and its unit are both text, unlike IAsset.RecallInterval, which is an int.
        /// Copying one into the other means parsing cInterval and handling text that is not a
        /// number.
        /// </summary>
        public string cInterval { get; set; }
        public string cIntervalUOM { get; set; }
        public Guid? nAssetUID { get; set; }
        public Guid? nServiceTypeUID { get; set; }
    }

    [DataServiceKey("nCallSheetUID")]
    public partial class CallSheet
    {
        /// <summary>
        /// The call sheet key. The IMetcalStorage calls that take a cCallSheetUID take it as a
        /// string.
        /// </summary>
        public Guid nCallSheetUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// The asset navigation. Here nAssetUID is a non-nullable Guid, unlike on AssetService, so
        /// every call sheet names an asset uid, and that uid is Guid.Empty if it was never set.
        /// </summary>
        public Asset Asset { get; set; }
        public string cArea { get; set; }
        public string cCallSheetNumber { get; set; }
        public string cCallSheetStatus { get; set; }
        public string cCallSheetType { get; set; }
        public string cCertFormat { get; set; }
        public string cCertificationNumber { get; set; }
        public string cContactInfo { get; set; }
        /// <summary>
        /// Environment readings are text values, each with a text unit (cHumidity with
        /// cHumidityUOM, and so on). Point, by contrast, names its units by uids of Unit rows.
        /// </summary>
        public string cHumidity { get; set; }
        public string cHumidityUOM { get; set; }
        public string cInitialCondition { get; set; }
        /// <summary>
        /// Interval text and its unit, as on AssetService.
        /// </summary>
        public string cInterval { get; set; }
        public string cIntervalUOM { get; set; }
        public string cLocation { get; set; }
        public string cPressure { get; set; }
        public string cPressureUOM { get; set; }
        public string cServiceReason { get; set; }
        public string cStickerType { get; set; }
        public string cTemperature { get; set; }
        public string cTemperatureUOM { get; set; }
        public string cWorkOrderResults { get; set; }
        /// <summary>
        /// The status flags are non-nullable ints, so an unset flag reads 0.
        /// </summary>
        public int lCancelled { get; set; }
        public int lClosed { get; set; }
        public int lDelayed { get; set; }
        public int lExpedite { get; set; }
        public int lISOCert { get; set; }
        public int lOOT { get; set; }
        public int lOnSite { get; set; }
        public int lReturnNoMaint { get; set; }
        public int lSubContracted { get; set; }
        public string mAccuracyNotes { get; set; }
        public string mCallSheetNotes { get; set; }
        public string mOOTNotes { get; set; }
        public string mStickerNotes { get; set; }
        public string mSubContractorNotes { get; set; }
        public string mUncertaintyNotes { get; set; }
        /// <summary>
        /// Money and hour amounts are decimal, while priority, quantity and revision are double.
        /// Keep each type when copying, because C# converts between decimal and double only by an
        /// explicit cast.
        /// </summary>
        public decimal? nAllocated { get; set; }
        public decimal? nAllocatedParts { get; set; }
        public Guid nAssetUID { get; set; }
        public Guid? nAssignedTechUID { get; set; }
        public Guid? nCalendarUID { get; set; }
        public Guid? nCallSheetAttributeUID { get; set; }
        public Guid? nCategoryUID { get; set; }
        public decimal? nCost { get; set; }
        public Guid? nDepartmentUID { get; set; }
        public Guid? nFacilityUID { get; set; }
        public Guid? nGroupUID { get; set; }
        public Guid? nInvoiceUID { get; set; }
        public Guid? nJobNumberUID { get; set; }
        public Guid? nOwningLabUID { get; set; }
        public double? nPriority { get; set; }
        public Guid? nProcedureUID { get; set; }
        public Guid? nQCApprovedByUID { get; set; }
        public double? nQuantity { get; set; }
        public Guid? nReturnedByUID { get; set; }
        /// <summary>
        /// nRevision is a nullable double, while Procedure.cRevision is text, so comparing the two
        /// needs a parse.
        /// </summary>
        public double? nRevision { get; set; }
        public Guid? nSubCategoryUID { get; set; }
        public decimal? nSubContCost { get; set; }
        public decimal? nSubContHours { get; set; }
        public decimal? nSubContLabCost { get; set; }
        public Guid? nSubContractorUID { get; set; }
        public double? nTechnicianPriority { get; set; }
        public Guid? nTechnicianUID { get; set; }
        /// <summary>
        /// Links the call sheet to a TypeProcedureDefault row, which in turn names a procedure by
        /// its nProcedureUID.
        /// </summary>
        public Guid? nTypeProcedureDefaultUID { get; set; }
        public Guid? nTypeUID { get; set; }
        public Guid? nWorkingFacilityUID { get; set; }
        /// <summary>
        /// All the call sheet's dates are nullable, so a null date was simply not set.
        /// </summary>
        public DateTime? tClosedDate { get; set; }
        public DateTime? tDelayDate { get; set; }
        public DateTime? tMaintDate { get; set; }
        public DateTime? tMaintNextDate { get; set; }
        public DateTime? tOpenDate { get; set; }
        public DateTime? tQCApprovedDate { get; set; }
        public DateTime? tRequiredDate { get; set; }
        public DateTime? tReturnedDate { get; set; }
    }

    [DataServiceKey("nCallSheetExUID")]
    public partial class CallSheetEx
    {
        public Guid nCallSheetExUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Extends a call sheet through a separate row that has both a CallSheet navigation and a
        /// nullable nCallSheetUID. The extension row can therefore exist without a link.
        /// </summary>
        public CallSheet CallSheet { get; set; }
        public Guid? nCallSheetUID { get; set; }
    }

    [DataServiceKey("nCallSheetResultUID")]
    public partial class CallSheetResult
    {
        /// <summary>
        /// The key of a section's result. Point.nCallSheetResultUID and
        /// ProcedureSectionStandardMapper.UpdateCallSheetResultUid both take a uid of this kind.
        /// </summary>
        public Guid nCallSheetResultUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        public CallSheet CallSheet { get; set; }
        public string cCallSheetResultType { get; set; }
        /// <summary>
        /// ProcedureSectionStandardMapper keys its sections by this description. Two results with
        /// the same description therefore share one entry there, and the later
        /// UpdateCallSheetResultUid call overwrites the uid the earlier one stored. With
        /// descriptions A, A and B, the mapper ends with two links, and A holds the second uid.
        /// </summary>
        public string cDescription { get; set; }
        public string cStatus { get; set; }
        public int lRun { get; set; }
        /// <summary>
        /// A nullable double, so an ascending LINQ OrderBy on it puts results with no ordinal
        /// first.
        /// </summary>
        public double? nCallSheetResultOrdinal { get; set; }
        public Guid? nCallSheetUID { get; set; }
        public Guid? nProcedureUID { get; set; }
        public DateTime? tEndTime { get; set; }
        /// <summary>
        /// The start and end times are nullable, unlike the bookkeeping times.
        /// </summary>
        public DateTime? tStartTime { get; set; }
    }

    [DataServiceKey("nCallSheetResultExUID")]
    public partial class CallSheetResultEx
    {
        public Guid nCallSheetResultExUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        public CallSheetResult CallSheetResult { get; set; }
        /// <summary>
        /// Numbered extension slots of a call sheet result: the c and m columns are text and the l
        /// column is an int flag. The row links back through nCallSheetResultUID.
        /// </summary>
        public string cField049 { get; set; }
        public string cField050 { get; set; }
        public int lField005 { get; set; }
        public string mField001 { get; set; }
        public Guid? nCallSheetResultUID { get; set; }
    }

    [DataServiceKey("nCallSheetResultStandardLinkUID")]
    public partial class CallSheetResultStandardLink
    {
        public Guid nCallSheetResultStandardLinkUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Joins a call sheet result to a CallSheetStandardLink, not to an asset directly. The
        /// asset is reached one step further, through that link's nAssetUID, so a section's
        /// standards are found in two steps: from the result to the standard link, then from the
        /// standard link to the asset.
        /// </summary>
        public CallSheetResult CallSheetResult { get; set; }
        public CallSheetStandardLink CallSheetStandardLink { get; set; }
        /// <summary>
        /// Both join uids are nullable, so a half-filled link row is representable.
        /// </summary>
        public Guid? nCallSheetResultUID { get; set; }
        public Guid? nCallSheetStandardLinkUID { get; set; }
    }

    [DataServiceKey("nCallSheetStandardLinkUID")]
    public partial class CallSheetStandardLink
    {
        public Guid nCallSheetStandardLinkUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Ties an asset used as a standard to a call sheet. Either side can be set as a navigation
        /// object or as the nullable uid below, and the two are not synchronized.
        /// </summary>
        public Asset Asset { get; set; }
        public CallSheet CallSheet { get; set; }
        public Guid? nAssetUID { get; set; }
        public Guid? nCallSheetUID { get; set; }
    }

    [DataServiceKey("nCategoryUID")]
    public partial class Category
    {
        public Guid nCategoryUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Besides the bookkeeping columns, a category has only its description.
        /// CallSheet.nCategoryUID and Procedure.nCategoryUID point at it.
        /// </summary>
        public string cDescription { get; set; }
    }

    [DataServiceKey("nFileUID")]
    public partial class File
    {
        public Guid nFileUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// cFileName and cFileType describe the bytes in iFile. Procedure.nFileUID points at a File
        /// row by its key.
        /// </summary>
        public string cFileName { get; set; }
        public string cFileType { get; set; }
        /// <summary>
        /// The whole file content as a byte array, part of the entity. A query for File rows brings
        /// every file's bytes along unless it selects other columns.
        /// </summary>
        public byte[] iFile { get; set; }
    }

    [DataServiceKey("nFormatUID")]
    public partial class Format
    {
        public Guid nFormatUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// The *FormatUID columns across Point and its related tables point at rows of this class.
        /// FormatUidExtensions.PreventEmptyFormatUID turns a null or Guid.Empty format uid into the
        /// blank format, so a stored value always names one.
        /// </summary>
        public string cFormatUI { get; set; }
        /// <summary>
        /// A non-nullable int, so an unset format reads scale 0.
        /// </summary>
        public int nScale { get; set; }
    }

    [DataServiceKey("nLaborUID")]
    public partial class Labor
    {
        public Guid nLaborUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        public CallSheet CallSheet { get; set; }
        /// <summary>
        /// A labor row of a call sheet. Its cost and hour amounts are nullable decimals, as on
        /// CallSheet, and nUserUID names a user.
        /// </summary>
        public decimal? nAllocated { get; set; }
        public decimal? nAllocatedParts { get; set; }
        public Guid? nCallSheetUID { get; set; }
        public decimal? nCost { get; set; }
        /// <summary>
        /// nDuration is a decimal with no unit column, so the class does not state its unit.
        /// </summary>
        public decimal? nDuration { get; set; }
        public decimal? nSubContCost { get; set; }
        public decimal? nSubContHours { get; set; }
        public decimal? nSubContLabCost { get; set; }
        public Guid? nUserUID { get; set; }
        public DateTime? tStartTime { get; set; }
    }

    [DataServiceKey("nPackageHistoryUID")]
    public partial class PackageHistory
    {
        public Guid nPackageHistoryUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// A package row: cSourceName as text, the package itself as bytes in iPackageImage, and a
        /// nullable workstation link.
        /// </summary>
        public string cSourceName { get; set; }
        /// <summary>
        /// Like File.iFile, these bytes come back with the entity, so a query for package rows
        /// carries them too.
        /// </summary>
        public byte[] iPackageImage { get; set; }
        public Guid? nWorkstationUID { get; set; }
        /// <summary>
        /// The export and import dates are nullable and stay null until set.
        /// </summary>
        public DateTime? tExportDate { get; set; }
        public DateTime? tImportDate { get; set; }
    }

    [DataServiceKey("nPointUID")]
    public partial class Point
    {
        /// <summary>
        /// The key the other point tables hang off. PointExNumeric, PointExString, PointReading,
        /// PointStatistic, PointTolerance and PointUncertainty each carry a non-nullable nPointUID.
        /// </summary>
        public Guid nPointUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        public string cCondition { get; set; }
        public string cDesignation { get; set; }
        public string cFunctionSelectCode { get; set; }
        public string cOverrideRemarks { get; set; }
        public string cPointDescription { get; set; }
        public string cPointLabel { get; set; }
        public string cPointPassFailStatus { get; set; }
        public string cPointStatusFlags { get; set; }
        public string cRemarks { get; set; }
        public string cTagId { get; set; }
        /// <summary>
        /// The point flags are non-nullable ints, so an unset flag reads 0.
        /// udf_GetMETCAL_Results_FullData_Result returns the same flags as nullable ints.
        /// </summary>
        public int lAccredited { get; set; }
        public int lHeader { get; set; }
        public int lOverride { get; set; }
        public int lPrinted { get; set; }
        public int lUUTIsFixed { get; set; }
        /// <summary>
        /// Non-nullable, so every point names the call sheet result it belongs to, or Guid.Empty if
        /// unset.
        /// </summary>
        public Guid nCallSheetResultUID { get; set; }
        /// <summary>
        /// nCardinalPoint is a nullable double with nCardinalPointFormatUID and
        /// nCardinalPointUnitUID beside it. nCorrection, nReference, nSystemAccuracy, nUUT and
        /// nUUTRange follow the same value-format-unit pattern, while nClaim and nSetTime have
        /// neither a format nor a unit column.
        /// </summary>
        public double? nCardinalPoint { get; set; }
        public Guid? nCardinalPointFormatUID { get; set; }
        public Guid? nCardinalPointUnitUID { get; set; }
        public decimal? nClaim { get; set; }
        public double? nCorrection { get; set; }
        public Guid? nCorrectionFormatUID { get; set; }
        public Guid? nCorrectionUnitUID { get; set; }
        /// <summary>
        /// nManualTemplateRowUID and nTemplateItemUID are nullable links with no navigation
        /// property.
        /// </summary>
        public Guid? nManualTemplateRowUID { get; set; }
        /// <summary>
        /// A nullable int, so an ascending sort on it puts unnumbered points first.
        /// </summary>
        public int? nPointOrdinal { get; set; }
        public double? nReference { get; set; }
        public Guid? nReferenceFormatUID { get; set; }
        public Guid? nReferenceUnitUID { get; set; }
        public double? nSetTime { get; set; }
        public double? nSystemAccuracy { get; set; }
        public Guid? nSystemAccuracyFormatUID { get; set; }
        public Guid? nSystemAccuracyUnitUID { get; set; }
        public Guid? nTemplateItemUID { get; set; }
        public double? nUUT { get; set; }
        public Guid? nUUTFormatUID { get; set; }
        public double? nUUTRange { get; set; }
        public Guid? nUUTRangeFormatUID { get; set; }
        public Guid? nUUTRangeUnitUID { get; set; }
        public Guid? nUUTUnitUID { get; set; }
        public DateTime? tPointDateTime { get; set; }
    }

    [DataServiceKey("nPointExNumericUID")]
    public partial class PointExNumeric
    {
        /// <summary>
        /// The key of the numeric extension row. Its point link, nPointUID, is declared last.
        /// </summary>
        public Guid nPointExNumericUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Sixty numbered numeric slots, three columns each: a nullable double with its own
        /// FormatUID and UnitUID, from nField001 with nField001FormatUID and nField001UnitUID up to
        /// nField060. Copy a slot's three columns together, or a value ends up paired with another
        /// slot's format or unit.
        /// </summary>
        public double? nField001 { get; set; }
        public Guid? nField001FormatUID { get; set; }
        public Guid? nField001UnitUID { get; set; }
        public double? nField002 { get; set; }
        public Guid? nField002FormatUID { get; set; }
        public Guid? nField002UnitUID { get; set; }
        public double? nField003 { get; set; }
        public Guid? nField003FormatUID { get; set; }
        public Guid? nField003UnitUID { get; set; }
        public double? nField004 { get; set; }
        public Guid? nField004FormatUID { get; set; }
        public Guid? nField004UnitUID { get; set; }
        public double? nField005 { get; set; }
        public Guid? nField005FormatUID { get; set; }
        public Guid? nField005UnitUID { get; set; }
        public double? nField006 { get; set; }
        public Guid? nField006FormatUID { get; set; }
        public Guid? nField006UnitUID { get; set; }
        public double? nField007 { get; set; }
        public Guid? nField007FormatUID { get; set; }
        public Guid? nField007UnitUID { get; set; }
        public double? nField008 { get; set; }
        public Guid? nField008FormatUID { get; set; }
        public Guid? nField008UnitUID { get; set; }
        public double? nField009 { get; set; }
        public Guid? nField009FormatUID { get; set; }
        public Guid? nField009UnitUID { get; set; }
        public double? nField010 { get; set; }
        public Guid? nField010FormatUID { get; set; }
        public Guid? nField010UnitUID { get; set; }
        public double? nField011 { get; set; }
        public Guid? nField011FormatUID { get; set; }
        public Guid? nField011UnitUID { get; set; }
        public double? nField012 { get; set; }
        public Guid? nField012FormatUID { get; set; }
        public Guid? nField012UnitUID { get; set; }
        public double? nField013 { get; set; }
        public Guid? nField013FormatUID { get; set; }
        public Guid? nField013UnitUID { get; set; }
        public double? nField014 { get; set; }
        public Guid? nField014FormatUID { get; set; }
        public Guid? nField014UnitUID { get; set; }
        public double? nField015 { get; set; }
        public Guid? nField015FormatUID { get; set; }
        public Guid? nField015UnitUID { get; set; }
        public double? nField016 { get; set; }
        public Guid? nField016FormatUID { get; set; }
        public Guid? nField016UnitUID { get; set; }
        public double? nField017 { get; set; }
        public Guid? nField017FormatUID { get; set; }
        public Guid? nField017UnitUID { get; set; }
        public double? nField018 { get; set; }
        public Guid? nField018FormatUID { get; set; }
        public Guid? nField018UnitUID { get; set; }
        public double? nField019 { get; set; }
        public Guid? nField019FormatUID { get; set; }
        public Guid? nField019UnitUID { get; set; }
        public double? nField020 { get; set; }
        public Guid? nField020FormatUID { get; set; }
        public Guid? nField020UnitUID { get; set; }
        public double? nField021 { get; set; }
        public Guid? nField021FormatUID { get; set; }
        public Guid? nField021UnitUID { get; set; }
        public double? nField022 { get; set; }
        public Guid? nField022FormatUID { get; set; }
        public Guid? nField022UnitUID { get; set; }
        public double? nField023 { get; set; }
        public Guid? nField023FormatUID { get; set; }
        public Guid? nField023UnitUID { get; set; }
        public double? nField024 { get; set; }
        public Guid? nField024FormatUID { get; set; }
        public Guid? nField024UnitUID { get; set; }
        public double? nField025 { get; set; }
        public Guid? nField025FormatUID { get; set; }
        public Guid? nField025UnitUID { get; set; }
        public double? nField026 { get; set; }
        public Guid? nField026FormatUID { get; set; }
        public Guid? nField026UnitUID { get; set; }
        public double? nField027 { get; set; }
        public Guid? nField027FormatUID { get; set; }
        public Guid? nField027UnitUID { get; set; }
        public double? nField028 { get; set; }
        public Guid? nField028FormatUID { get; set; }
        public Guid? nField028UnitUID { get; set; }
        public double? nField029 { get; set; }
        public Guid? nField029FormatUID { get; set; }
        public Guid? nField029UnitUID { get; set; }
        public double? nField030 { get; set; }
        public Guid? nField030FormatUID { get; set; }
        public Guid? nField030UnitUID { get; set; }
        /// <summary>
        /// udf_GetMETCAL_Results_FullData_Result declares only Field001 to Field030, so the slots
        /// from nField031 on have no column of that name in that row.
        /// </summary>
        public double? nField031 { get; set; }
        public Guid? nField031FormatUID { get; set; }
        public Guid? nField031UnitUID { get; set; }
        public double? nField032 { get; set; }
        public Guid? nField032FormatUID { get; set; }
        public Guid? nField032UnitUID { get; set; }
        public double? nField033 { get; set; }
        public Guid? nField033FormatUID { get; set; }
        public Guid? nField033UnitUID { get; set; }
        public double? nField034 { get; set; }
        public Guid? nField034FormatUID { get; set; }
        public Guid? nField034UnitUID { get; set; }
        public double? nField035 { get; set; }
        public Guid? nField035FormatUID { get; set; }
        public Guid? nField035UnitUID { get; set; }
        public double? nField036 { get; set; }
        public Guid? nField036FormatUID { get; set; }
        public Guid? nField036UnitUID { get; set; }
        public double? nField037 { get; set; }
        public Guid? nField037FormatUID { get; set; }
        public Guid? nField037UnitUID { get; set; }
        public double? nField038 { get; set; }
        public Guid? nField038FormatUID { get; set; }
        public Guid? nField038UnitUID { get; set; }
        public double? nField039 { get; set; }
        public Guid? nField039FormatUID { get; set; }
        public Guid? nField039UnitUID { get; set; }
        public double? nField040 { get; set; }
        public Guid? nField040FormatUID { get; set; }
        public Guid? nField040UnitUID { get; set; }
        public double? nField041 { get; set; }
        public Guid? nField041FormatUID { get; set; }
        public Guid? nField041UnitUID { get; set; }
        public double? nField042 { get; set; }
        public Guid? nField042FormatUID { get; set; }
        public Guid? nField042UnitUID { get; set; }
        public double? nField043 { get; set; }
        public Guid? nField043FormatUID { get; set; }
        public Guid? nField043UnitUID { get; set; }
        public double? nField044 { get; set; }
        public Guid? nField044FormatUID { get; set; }
        public Guid? nField044UnitUID { get; set; }
        public double? nField045 { get; set; }
        public Guid? nField045FormatUID { get; set; }
        public Guid? nField045UnitUID { get; set; }
        public double? nField046 { get; set; }
        public Guid? nField046FormatUID { get; set; }
        public Guid? nField046UnitUID { get; set; }
        public double? nField047 { get; set; }
        public Guid? nField047FormatUID { get; set; }
        public Guid? nField047UnitUID { get; set; }
        public double? nField048 { get; set; }
        public Guid? nField048FormatUID { get; set; }
        public Guid? nField048UnitUID { get; set; }
        public double? nField049 { get; set; }
        public Guid? nField049FormatUID { get; set; }
        public Guid? nField049UnitUID { get; set; }
        public double? nField050 { get; set; }
        public Guid? nField050FormatUID { get; set; }
        public Guid? nField050UnitUID { get; set; }
        public double? nField051 { get; set; }
        public Guid? nField051FormatUID { get; set; }
        public Guid? nField051UnitUID { get; set; }
        public double? nField052 { get; set; }
        public Guid? nField052FormatUID { get; set; }
        public Guid? nField052UnitUID { get; set; }
        public double? nField053 { get; set; }
        public Guid? nField053FormatUID { get; set; }
        public Guid? nField053UnitUID { get; set; }
        public double? nField054 { get; set; }
        public Guid? nField054FormatUID { get; set; }
        public Guid? nField054UnitUID { get; set; }
        public double? nField055 { get; set; }
        public Guid? nField055FormatUID { get; set; }
        public Guid? nField055UnitUID { get; set; }
        public double? nField056 { get; set; }
        public Guid? nField056FormatUID { get; set; }
        public Guid? nField056UnitUID { get; set; }
        public double? nField057 { get; set; }
        public Guid? nField057FormatUID { get; set; }
        public Guid? nField057UnitUID { get; set; }
        public double? nField058 { get; set; }
        public Guid? nField058FormatUID { get; set; }
        public Guid? nField058UnitUID { get; set; }
        public double? nField059 { get; set; }
        public Guid? nField059FormatUID { get; set; }
        public Guid? nField059UnitUID { get; set; }
        public double? nField060 { get; set; }
        public Guid? nField060FormatUID { get; set; }
        /// <summary>
        /// The link back to the point comes after slot 060 and is a non-nullable Guid.
        /// </summary>
        public Guid? nField060UnitUID { get; set; }
        public Guid nPointUID { get; set; }
    }

    [DataServiceKey("nPointExStringUID")]
    public partial class PointExString
    {
        public Guid nPointExStringUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Sixty numbered text slots, cField001 to cField060, with no format or unit columns,
        /// unlike PointExNumeric.
        /// </summary>
        public string cField001 { get; set; }
        public string cField002 { get; set; }
        public string cField003 { get; set; }
        public string cField004 { get; set; }
        public string cField005 { get; set; }
        public string cField006 { get; set; }
        public string cField007 { get; set; }
        public string cField008 { get; set; }
        public string cField009 { get; set; }
        public string cField010 { get; set; }
        public string cField011 { get; set; }
        public string cField012 { get; set; }
        public string cField013 { get; set; }
        public string cField014 { get; set; }
        /// <summary>
        /// udf_GetMETCAL_Results_FullData_Result declares only cField001 to cField014, so cField015
        /// onward has no column of that name in that row.
        /// </summary>
        public string cField015 { get; set; }
        public string cField016 { get; set; }
        public string cField017 { get; set; }
        public string cField018 { get; set; }
        public string cField019 { get; set; }
        public string cField020 { get; set; }
        public string cField021 { get; set; }
        public string cField022 { get; set; }
        public string cField023 { get; set; }
        public string cField024 { get; set; }
        public string cField025 { get; set; }
        public string cField026 { get; set; }
        public string cField027 { get; set; }
        public string cField028 { get; set; }
        public string cField029 { get; set; }
        public string cField030 { get; set; }
        public string cField031 { get; set; }
        public string cField032 { get; set; }
        public string cField033 { get; set; }
        public string cField034 { get; set; }
        public string cField035 { get; set; }
        public string cField036 { get; set; }
        public string cField037 { get; set; }
        public string cField038 { get; set; }
        public string cField039 { get; set; }
        public string cField040 { get; set; }
        public string cField041 { get; set; }
        public string cField042 { get; set; }
        public string cField043 { get; set; }
        public string cField044 { get; set; }
        public string cField045 { get; set; }
        public string cField046 { get; set; }
        public string cField047 { get; set; }
        public string cField048 { get; set; }
        public string cField049 { get; set; }
        public string cField050 { get; set; }
        public string cField051 { get; set; }
        public string cField052 { get; set; }
        public string cField053 { get; set; }
        public string cField054 { get; set; }
        public string cField055 { get; set; }
        public string cField056 { get; set; }
        public string cField057 { get; set; }
        public string cField058 { get; set; }
        public string cField059 { get; set; }
        public string cField060 { get; set; }
        public Guid nPointUID { get; set; }
    }

    [DataServiceKey("nPointReadingUID")]
    public partial class PointReading
    {
        public Guid nPointReadingUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// A reading's label, type and unit are text. The unit is also given as nReadingUnitUID, so
        /// the two can disagree unless a writer sets them together.
        /// </summary>
        public string cReadingLabel { get; set; }
        public string cReadingType { get; set; }
        public string cReadingUnit { get; set; }
        /// <summary>
        /// Non-nullable links to both an asset and the point.
        /// </summary>
        public Guid nAssetUID { get; set; }
        public Guid nPointUID { get; set; }
        /// <summary>
        /// A nullable double value with format and unit uids, like Point's measured values.
        /// </summary>
        public Nullable<double> nReading { get; set; }
        public Guid? nReadingFormatUID { get; set; }
        /// <summary>
        /// A nullable int, so an ascending sort on it puts unnumbered readings first.
        /// </summary>
        public Nullable<int> nReadingOrdinal { get; set; }
        public Guid? nReadingUnitUID { get; set; }
        public DateTime? tReadingDateTime { get; set; }
    }

    [DataServiceKey("nPointReadingImageUrlUID")]
    public partial class PointReadingImageUrls
    {
        public Guid nPointReadingImageUrlUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// One url per row, tied to a reading by the non-nullable nPointReadingUID. Nothing in the
        /// class stops several rows from naming the same reading.
        /// </summary>
        public string cImageUrl { get; set; }
        public Guid nPointReadingUID { get; set; }
    }

    [DataServiceKey("nPointStatisticUID")]
    public partial class PointStatistic
    {
        public Guid nPointStatisticUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        public int lNoisy { get; set; }
        public int lReliable { get; set; }
        /// <summary>
        /// nChiSquared has no format or unit uid, while each minimum and maximum value below has
        /// both.
        /// </summary>
        public double? nChiSquared { get; set; }
        public double? nMaximumReference { get; set; }
        public Guid? nMaximumReferenceFormatUID { get; set; }
        public Guid? nMaximumReferenceUnitUID { get; set; }
        public double? nMaximumUUT { get; set; }
        public Guid? nMaximumUUTFormatUID { get; set; }
        public Guid? nMaximumUUTUnitUID { get; set; }
        public double? nMinimumReference { get; set; }
        public Guid? nMinimumReferenceFormatUID { get; set; }
        public Guid? nMinimumReferenceUnitUID { get; set; }
        public double? nMinimumUUT { get; set; }
        public Guid? nMinimumUUTFormatUID { get; set; }
        public Guid? nMinimumUUTUnitUID { get; set; }
        /// <summary>
        /// The discarded and UUT sample counts are non-nullable ints and the reference count is a
        /// nullable int. udf_GetMETCAL_Results_FullData_Result returns all three as nullable
        /// doubles, so reading them back as counts needs an explicit cast, and that cast truncates:
        /// 2.9 becomes 2.
        /// </summary>
        public int nNumberOfSamplesDiscarded { get; set; }
        public int? nNumberOfSamplesReference { get; set; }
        public int nNumberOfSamplesUUT { get; set; }
        public Guid nPointUID { get; set; }
        /// <summary>
        /// Each deviation comes as a value, a FormatUID and a UnitUID, the same triple pattern as
        /// in PointExNumeric.
        /// </summary>
        public double? nReference2StandardDeviation { get; set; }
        public Guid? nReference2StandardDeviationFormatUID { get; set; }
        public Guid? nReference2StandardDeviationUnitUID { get; set; }
        public double? nReferenceRaw2StandardDeviation { get; set; }
        public Guid? nReferenceRaw2StandardDeviationFormatUID { get; set; }
        public Guid? nReferenceRaw2StandardDeviationUnitUID { get; set; }
        public double? nReferenceRawStandardDeviation { get; set; }
        public Guid? nReferenceRawStandardDeviationFormatUID { get; set; }
        public Guid? nReferenceRawStandardDeviationUnitUID { get; set; }
        public double? nReferenceStandardDeviation { get; set; }
        public Guid? nReferenceStandardDeviationFormatUID { get; set; }
        public Guid? nReferenceStandardDeviationUnitUID { get; set; }
        /// <summary>
        /// nSampleRate has its own format and unit uids, so its unit is a Unit row rather than
        /// fixed by the column.
        /// </summary>
        public double? nSampleRate { get; set; }
        public Guid? nSampleRateFormatUID { get; set; }
        public Guid? nSampleRateUnitUID { get; set; }
        public double? nUUTRawStandardDeviation { get; set; }
        public Guid? nUUTRawStandardDeviationFormatUID { get; set; }
        public Guid? nUUTRawStandardDeviationUnitUID { get; set; }
        public double? nUUTStandardDeviation { get; set; }
        public Guid? nUUTStandardDeviationFormatUID { get; set; }
        public Guid? nUUTStandardDeviationUnitUID { get; set; }
    }

    [DataServiceKey("nPointToleranceUID")]
    public partial class PointTolerance
    {
        public Guid nPointToleranceUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        public string cToleranceReference { get; set; }
        public double? nError { get; set; }
        public Guid? nErrorFormatUID { get; set; }
        public Guid? nErrorUnitUID { get; set; }
        /// <summary>
        /// The columns ending in Percent (nFullScaleErrorPercent, nFullScaleErrorReferencePercent,
        /// nReadingErrorPercent, nReadingErrorReferencePercent, nSetErrorPercent,
        /// nSetFullScaleErrorPercent and nToleranceErrorPercent) have no format or unit uid.
        /// </summary>
        public double? nFullScaleErrorPercent { get; set; }
        public double? nFullScaleErrorReferencePercent { get; set; }
        public Guid nPointUID { get; set; }
        public double? nReadingErrorPercent { get; set; }
        public double? nReadingErrorReferencePercent { get; set; }
        public double? nReferenceTolerance { get; set; }
        public Guid? nReferenceToleranceFormatUID { get; set; }
        public Guid? nReferenceToleranceUnitUID { get; set; }
        public double? nSetErrorPercent { get; set; }
        public double? nSetFullScaleErrorPercent { get; set; }
        /// <summary>
        /// nTolerance's format and unit uids are declared apart from it, as nToleranceFormatUID and
        /// nToleranceUnitUID further down, because members follow name order. Pair them by name,
        /// not by position.
        /// </summary>
        public double? nTolerance { get; set; }
        public double? nToleranceError { get; set; }
        public Guid? nToleranceErrorFormatUID { get; set; }
        public double? nToleranceErrorPercent { get; set; }
        public Guid? nToleranceErrorUnitUID { get; set; }
        public Guid? nToleranceFormatUID { get; set; }
        /// <summary>
        /// The negative and positive tolerances are separate values, each with its own format and
        /// unit, so the two sides of a band can differ.
        /// </summary>
        public double? nToleranceNegative { get; set; }
        public Guid? nToleranceNegativeFormatUID { get; set; }
        public Guid? nToleranceNegativeUnitUID { get; set; }
        public double? nTolerancePositive { get; set; }
        public Guid? nTolerancePositiveFormatUID { get; set; }
        public Guid? nTolerancePositiveUnitUID { get; set; }
        public Guid? nToleranceUnitUID { get; set; }
    }

    [DataServiceKey("nPointUncertaintyUID")]
    public partial class PointUncertainty
    {
        public Guid nPointUncertaintyUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Members follow the text order of their names, so cDegreesOfFreedom10 comes right after
        /// cDegreesOfFreedom1. Match the ten slots by name, not by position.
        /// </summary>
        public string cDegreesOfFreedom1 { get; set; }
        public string cDegreesOfFreedom10 { get; set; }
        public string cDegreesOfFreedom2 { get; set; }
        public string cDegreesOfFreedom3 { get; set; }
        public string cDegreesOfFreedom4 { get; set; }
        public string cDegreesOfFreedom5 { get; set; }
        public string cDegreesOfFreedom6 { get; set; }
        public string cDegreesOfFreedom7 { get; set; }
        public string cDegreesOfFreedom8 { get; set; }
        public string cDegreesOfFreedom9 { get; set; }
        public string cEquilibrationParameters { get; set; }
        public string cGuardBandMethod { get; set; }
        /// <summary>
        /// The sensitivities are text, in the same 1, 10, 2 order.
        /// </summary>
        public string cSensitivity1 { get; set; }
        public string cSensitivity10 { get; set; }
        public string cSensitivity2 { get; set; }
        public string cSensitivity3 { get; set; }
        public string cSensitivity4 { get; set; }
        public string cSensitivity5 { get; set; }
        public string cSensitivity6 { get; set; }
        public string cSensitivity7 { get; set; }
        public string cSensitivity8 { get; set; }
        public string cSensitivity9 { get; set; }
        public string cStudentsT { get; set; }
        public string cUncertaintyMethod { get; set; }
        /// <summary>
        /// Three flag columns. They are non-nullable ints, so an unset one reads 0.
        /// </summary>
        public int lDominant { get; set; }
        public int lStudentsT { get; set; }
        public int lWelchSatterthwaite { get; set; }
        /// <summary>
        /// nConfidenceLevel, nCoverageFactor and nSystemCoverageFactor have no format or unit
        /// columns.
        /// </summary>
        public double? nConfidenceLevel { get; set; }
        public double? nCoverageFactor { get; set; }
        /// <summary>
        /// The guard band and limit values each have a format uid and a unit uid declared right
        /// after them.
        /// </summary>
        public double? nGuardBandLower { get; set; }
        public Guid? nGuardBandLowerFormatUID { get; set; }
        public Guid? nGuardBandLowerUnitUID { get; set; }
        public double? nGuardBandUpper { get; set; }
        public Guid? nGuardBandUpperFormatUID { get; set; }
        public Guid? nGuardBandUpperUnitUID { get; set; }
        public double? nLowerLimit { get; set; }
        public Guid? nLowerLimitFormatUID { get; set; }
        public Guid? nLowerLimitUnitUID { get; set; }
        public double? nModifier1 { get; set; }
        public Guid? nModifier1FormatUID { get; set; }
        public Guid? nModifier1UnitUID { get; set; }
        public double? nModifier2 { get; set; }
        public Guid? nModifier2FormatUID { get; set; }
        public Guid? nModifier2UnitUID { get; set; }
        public Guid nPointUID { get; set; }
        public double? nS1 { get; set; }
        public Guid? nS1FormatUID { get; set; }
        public Guid? nS1UnitUID { get; set; }
        public double? nS2 { get; set; }
        public Guid? nS2FormatUID { get; set; }
        public Guid? nS2UnitUID { get; set; }
        public double? nSystemCoverageFactor { get; set; }
        /// <summary>
        /// nUncertainty's format and unit columns come later, as nUncertaintyFormatUID and
        /// nUncertaintyUnitUID, after the Dominant and Expanded triples whose names sort before
        /// them.
        /// </summary>
        public double? nUncertainty { get; set; }
        public double? nUncertaintyDominant { get; set; }
        public Guid? nUncertaintyDominantFormatUID { get; set; }
        public Guid? nUncertaintyDominantUnitUID { get; set; }
        public double? nUncertaintyExpanded { get; set; }
        public Guid? nUncertaintyExpandedFormatUID { get; set; }
        public Guid? nUncertaintyExpandedUnitUID { get; set; }
        public Guid? nUncertaintyFormatUID { get; set; }
        /// <summary>
        /// Parameter1's format and unit come after Parameter10 and its pair, because in the names
        /// the character 0 sorts before F.
        /// </summary>
        public double? nUncertaintyParameter1 { get; set; }
        public double? nUncertaintyParameter10 { get; set; }
        public Guid? nUncertaintyParameter10FormatUID { get; set; }
        public Guid? nUncertaintyParameter10UnitUID { get; set; }
        public Guid? nUncertaintyParameter1FormatUID { get; set; }
        public Guid? nUncertaintyParameter1UnitUID { get; set; }
        public double? nUncertaintyParameter2 { get; set; }
        public Guid? nUncertaintyParameter2FormatUID { get; set; }
        public Guid? nUncertaintyParameter2UnitUID { get; set; }
        public double? nUncertaintyParameter3 { get; set; }
        public Guid? nUncertaintyParameter3FormatUID { get; set; }
        public Guid? nUncertaintyParameter3UnitUID { get; set; }
        public double? nUncertaintyParameter4 { get; set; }
        public Guid? nUncertaintyParameter4FormatUID { get; set; }
        public Guid? nUncertaintyParameter4UnitUID { get; set; }
        public double? nUncertaintyParameter5 { get; set; }
        public Guid? nUncertaintyParameter5FormatUID { get; set; }
        public Guid? nUncertaintyParameter5UnitUID { get; set; }
        public double? nUncertaintyParameter6 { get; set; }
        public Guid? nUncertaintyParameter6FormatUID { get; set; }
        public Guid? nUncertaintyParameter6UnitUID { get; set; }
        public double? nUncertaintyParameter7 { get; set; }
        public Guid? nUncertaintyParameter7FormatUID { get; set; }
        public Guid? nUncertaintyParameter7UnitUID { get; set; }
        public double? nUncertaintyParameter8 { get; set; }
        public Guid? nUncertaintyParameter8FormatUID { get; set; }
        public Guid? nUncertaintyParameter8UnitUID { get; set; }
        public double? nUncertaintyParameter9 { get; set; }
        public Guid? nUncertaintyParameter9FormatUID { get; set; }
        public Guid? nUncertaintyParameter9UnitUID { get; set; }
        /// <summary>
        /// nUncertaintyStandard closes the parameter run with its own format and unit. The
        /// nUncertaintyUnitUID that follows belongs to nUncertainty.
        /// </summary>
        public double? nUncertaintyStandard { get; set; }
        public Guid? nUncertaintyStandardFormatUID { get; set; }
        public Guid? nUncertaintyStandardUnitUID { get; set; }
        public Guid? nUncertaintyUnitUID { get; set; }
        public double? nUpperLimit { get; set; }
        public Guid? nUpperLimitFormatUID { get; set; }
        public Guid? nUpperLimitUnitUID { get; set; }
    }

    [DataServiceKey("nProcedureUID")]
    public partial class Procedure
    {
        /// <summary>
        /// The key of a procedure. CallSheet.nProcedureUID, CallSheetResult.nProcedureUID and
        /// TypeProcedureDefault.nProcedureUID are nullable uids of this kind.
        /// </summary>
        public Guid nProcedureUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// cRevision is text and tRevisionDate is a nullable date, while ICalibration keeps Rev and
        /// RevDate both as strings. Copying between them means formatting or parsing the date.
        /// </summary>
        public string cProcedureName { get; set; }
        public string cProcedureType { get; set; }
        public string cRevision { get; set; }
        public Guid? nAttTemplateUID { get; set; }
        public Guid? nCategoryUID { get; set; }
        /// <summary>
        /// Points at a File row, whose iFile holds the bytes.
        /// </summary>
        public Guid? nFileUID { get; set; }
        public DateTime? tProcedureDate { get; set; }
        public DateTime? tRevisionDate { get; set; }
    }

    [DataServiceKey("nSecurityGroupUID")]
    public partial class SecurityGroup
    {
        public Guid nSecurityGroupUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// ISecurityStorage.AddSecurityGroup takes a name and a Guid, the same two facts this class
        /// names and keys a group by.
        /// </summary>
        public string cGroupName { get; set; }
        public int lSystemGroup { get; set; }
    }

    [DataServiceKey("nSecurityGroupFieldLinkUID")]
    public partial class SecurityGroupFieldLinks
    {
        public Guid nSecurityGroupFieldLinkUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Links a group to an nUCIDataUID row. Both uids are nullable, so a link row need not have
        /// both.
        /// </summary>
        public Guid? nSecurityGroupUID { get; set; }
        public Guid? nUCIDataUID { get; set; }
    }

    [DataServiceKey("nSecurityGroupMemberUID")]
    public partial class SecurityGroupMember
    {
        public Guid nSecurityGroupMemberUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Membership is a row of its own that pairs nullable group and user uids. Nothing in the
        /// class stops the same pair from appearing twice.
        /// </summary>
        public Guid? nSecurityGroupUID { get; set; }
        public Guid? nUserUID { get; set; }
    }

    [DataServiceKey("nServerUID")]
    public partial class Server
    {
        public Guid nServerUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// The export action, export location and reference number are free text, and mNotes is
        /// note text. Nothing here restricts their values.
        /// </summary>
        public string cExportAction { get; set; }
        public string cExportLocation { get; set; }
        public string cReferenceNumber { get; set; }
        public string mNotes { get; set; }
    }

    [DataServiceKey("nServiceTypeUID")]
    public partial class ServiceType
    {
        public Guid nServiceTypeUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// The name and type are text. AssetService points here through nServiceTypeUID.
        /// </summary>
        public string cServiceName { get; set; }
        public string cServiceType { get; set; }
    }

    [DataServiceKey("nSystemDefaultUID")]
    public partial class SystemDefault
    {
        public Guid nSystemDefaultUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// A property name and its value, both text. Nothing here keeps cProperty unique, so code
        /// that builds a dictionary from these rows, like the one GetSystemDefaults returns, has to
        /// decide what a repeated name means, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        public string cProperty { get; set; }
        public string cValue { get; set; }
        public string mNotes { get; set; }
    }

    [DataServiceKey("nTypeProcedureDefaultUID")]
    public partial class TypeProcedureDefault
    {
        public Guid nTypeProcedureDefaultUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Besides the bookkeeping columns, only a nullable procedure uid.
        /// CallSheet.nTypeProcedureDefaultUID and ICalibration.TPDUid name rows of this kind.
        /// </summary>
        public Guid? nProcedureUID { get; set; }
    }

    [DataServiceKey("nUnitUID")]
    public partial class Unit
    {
        /// <summary>
        /// The key the *UnitUID columns point to.
        /// </summary>
        public Guid nUnitUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// cPrefix and cUnitSymbol are stored apart, as ResultValue keeps UnitPrefix apart from
        /// Unit.
        /// </summary>
        public string cBaseUnit { get; set; }
        public string cPrefix { get; set; }
        public string cUnitSymbol { get; set; }
        public double? nCode { get; set; }
        /// <summary>
        /// nConversionFactor is a nullable decimal while nCode is a nullable double, so using the
        /// factor in double arithmetic needs an explicit cast.
        /// </summary>
        public decimal? nConversionFactor { get; set; }
    }

    [DataServiceKey("nUserUID")]
    public partial class User
    {
        /// <summary>
        /// The key that nUserUID columns (on Labor and SecurityGroupMember) and the add and update
        /// user uids name.
        /// </summary>
        public Guid nUserUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// The name parts are separate text columns, so a full name is built by the reader.
        /// </summary>
        public string cFirstName { get; set; }
        public string cInitials { get; set; }
        public string cLastName { get; set; }
        public string cPassword { get; set; }
        public string cUsername { get; set; }
        /// <summary>
        /// Nullable, so a user for whom it was never set reads null.
        /// </summary>
        public DateTime? tLastLogin { get; set; }
    }

    [DataServiceKey("nWorkstationUID")]
    public partial class Workstation
    {
        public Guid nWorkstationUID { get; set; }
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
        /// <summary>
        /// Besides the bookkeeping columns, only the name. PackageHistory.nWorkstationUID points at
        /// rows of this class.
        /// </summary>
        public string cWorkstationName { get; set; }
    }

    [DataServiceKey("PointKey")]
    public partial class vw_METCONNECT_RESULTS
    {
        /// <summary>
        /// Keyed by a string, PointKey, unlike every other keyed class here, which uses a Guid.
        /// </summary>
        public string PointKey { get; set; }
        /// <summary>
        /// Every value is text, with its unit as separate text (CardinalPoint with
        /// CardinalPointUnit, for example). Numbers need parsing, which
        /// IMetcalStorage.ConvertToDouble and ConvertToDecimal offer.
        /// </summary>
        public string CardinalPoint { get; set; }
        public string CardinalPointUnit { get; set; }
        public string Condition { get; set; }
        public string Description { get; set; }
        public string Dut { get; set; }
        public string DutResolution { get; set; }
        public string DutResolutionUnit { get; set; }
        public string DutUnit { get; set; }
        public string Error { get; set; }
        public string ErrorUnit { get; set; }
        public string ExpandedUncertainty { get; set; }
        public string ExpandedUncertaintyUnit { get; set; }
        public string FSC { get; set; }
        public string FixedQuantity { get; set; }
        public string FixedQuantityUnit { get; set; }
        public string GuardbandLowerLimit { get; set; }
        public string GuardbandLowerLimitUnit { get; set; }
        public string GuardbandUpperLimit { get; set; }
        public string GuardbandUpperLimitUnit { get; set; }
        public string LowerLimit { get; set; }
        public string LowerLimitUnit { get; set; }
        /// <summary>
        /// Ordinal and ProcedureTagOrdinal are text too, so sorting them as strings puts "10"
        /// before "2". Parse them first to get numeric order.
        /// </summary>
        public string Ordinal { get; set; }
        public string PointPassFail { get; set; }
        public string ProcedureRunId { get; set; }
        public string ProcedureTagOrdinal { get; set; }
        public string Reference { get; set; }
        public string ReferenceUnit { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// ResultKey is the one Guid column in this row.
        /// </summary>
        public Guid ResultKey { get; set; }
        public string TUR { get; set; }
        public string TestStep { get; set; }
        public string UpperLimit { get; set; }
        public string UpperLimitUnit { get; set; }
        public string VariableQuantity { get; set; }
        public string VariableQuantityUnit { get; set; }
    }

    public partial class GetAssetIntervals_Result
    {
        public string cBarcode { get; set; }
        /// <summary>
        /// The interval is text, as on AssetService, while IAsset.RecallInterval is an int.
        /// int.Parse("12") gives 12, but text that is not a whole number makes it throw.
        /// </summary>
        public string cInterval { get; set; }
        public string cIntervalUOM { get; set; }
        /// <summary>
        /// nAssetUID and cBarcode identify the asset both ways in each row.
        /// </summary>
        public Guid nAssetUID { get; set; }
    }

    public partial class GetSecurityGroups_Result
    {
        /// <summary>
        /// A nullable int, so treat null as its own case rather than as zero.
        /// </summary>
        public int? Count { get; set; }
        public string cGroupName { get; set; }
        public Guid nSecurityGroupUID { get; set; }
    }

    public partial class GetSecurityMembersForGroup_Result
    {
        public string cFirstName { get; set; }
        public string cLastName { get; set; }
        /// <summary>
        /// Spelled cUserName here but cUsername on User. C# names are case-sensitive, so copying
        /// between the two needs the exact spelling of each.
        /// </summary>
        public string cUserName { get; set; }
        public Guid nUserUID { get; set; }
    }

    public partial class GetSecuritySettingsForUser_Result
    {
        /// <summary>
        /// One text column per row, with no user or group uid, so a row says only which field it
        /// names.
        /// </summary>
        public string cField { get; set; }
    }

    public partial class GetWorkOrderSummary_Result
    {
        public string cAssetNumber { get; set; }
        public string cProcedureName { get; set; }
        /// <summary>
        /// Text, so ordering by it as a string puts "10" before "2". Parse it to sort numerically.
        /// </summary>
        public string cProcedureSectionOrdinal { get; set; }
        public string cResultGroupId { get; set; }
        public string cWorkOrderNumber { get; set; }
        public string cWorkOrderResultPassFail { get; set; }
        public string cWorkOrderResultSection { get; set; }
        /// <summary>
        /// A nullable int flag, unlike the non-nullable l columns of the entity classes.
        /// </summary>
        public int? lLaunchedFromCalStudio { get; set; }
        public Guid nAssetUID { get; set; }
        /// <summary>
        /// The three uids are non-nullable. nWorkOrderResultUID is the kind of Guid that
        /// IMetcalStorage.GetWorkOrderFullResults takes.
        /// </summary>
        public Guid nWorkOrderResultUID { get; set; }
        public Guid nWorkOrderUID { get; set; }
        /// <summary>
        /// Nullable, so a summary row may carry no time.
        /// </summary>
        public DateTime? tWorkOrderResultDateTime { get; set; }
    }

    public partial class splt_GetDatabaseInfo1_Result
    {
        /// <summary>
        /// The properties keep the columns' lower-case spelling, name and service_broker_guid,
        /// because properties are matched to result columns by name.
        /// </summary>
        public string name { get; set; }
        public Guid service_broker_guid { get; set; }
    }

    public partial class udf_GetMETCAL_Results_FullData_Result
    {
        /// <summary>
        /// One flattened point row with every value column as text. Values that are doubles on
        /// Point and its related tables come back here as strings and need parsing.
        /// </summary>
        public string CardinalPoint { get; set; }
        public string Correction { get; set; }
        public string Error { get; set; }
        /// <summary>
        /// Field001 to Field030 and cField001 to cField014 are two separate runs of numbered text
        /// columns.
        /// </summary>
        public string Field001 { get; set; }
        public string Field002 { get; set; }
        public string Field003 { get; set; }
        public string Field004 { get; set; }
        public string Field005 { get; set; }
        public string Field006 { get; set; }
        public string Field007 { get; set; }
        public string Field008 { get; set; }
        public string Field009 { get; set; }
        public string Field010 { get; set; }
        public string Field011 { get; set; }
        public string Field012 { get; set; }
        public string Field013 { get; set; }
        public string Field014 { get; set; }
        public string Field015 { get; set; }
        public string Field016 { get; set; }
        public string Field017 { get; set; }
        public string Field018 { get; set; }
        public string Field019 { get; set; }
        public string Field020 { get; set; }
        public string Field021 { get; set; }
        public string Field022 { get; set; }
        public string Field023 { get; set; }
        public string Field024 { get; set; }
        public string Field025 { get; set; }
        public string Field026 { get; set; }
        public string Field027 { get; set; }
        public string Field028 { get; set; }
        public string Field029 { get; set; }
        public string Field030 { get; set; }
        public string FullScaleErrorPercent { get; set; }
        public string FullScaleErrorReferencePercent { get; set; }
        public string GuardBandLower { get; set; }
        public string GuardBandUpper { get; set; }
        /// <summary>
        /// LOWER_LIMIT and UPPER_LIMIT are the only upper-case names here, and each property must
        /// match its column name exactly.
        /// </summary>
        public string LOWER_LIMIT { get; set; }
        public string MaximumReference { get; set; }
        public string MaximumUUT { get; set; }
        public string MinimumReference { get; set; }
        public string MinimumUUT { get; set; }
        public string Modifier1 { get; set; }
        public string Modifier2 { get; set; }
        public string ReadingErrorPercent { get; set; }
        public string ReadingErrorReferencePercent { get; set; }
        public string Reference { get; set; }
        public string Reference2StandardDeviation { get; set; }
        public string ReferenceRaw2StandardDeviation { get; set; }
        public string ReferenceRawStandardDeviation { get; set; }
        public string ReferenceStandardDeviation { get; set; }
        public string ReferenceTolerance { get; set; }
        public string S1 { get; set; }
        public string S2 { get; set; }
        public string SampleRate { get; set; }
        public string SetErrorPercent { get; set; }
        public string SetFullScaleErrorPercent { get; set; }
        public string SystemAccuracy { get; set; }
        public string Tolerance { get; set; }
        public string ToleranceError { get; set; }
        public string ToleranceErrorPercent { get; set; }
        public string ToleranceNegative { get; set; }
        public string TolerancePositive { get; set; }
        public string UPPER_LIMIT { get; set; }
        public string UUT { get; set; }
        public string UUTRange { get; set; }
        public string UUTRawStandardDeviation { get; set; }
        public string UUTStandardDeviation { get; set; }
        public string Uncertainty { get; set; }
        public string UncertaintyDominant { get; set; }
        public string UncertaintyExpanded { get; set; }
        public string UncertaintyParameter1 { get; set; }
        public string UncertaintyParameter10 { get; set; }
        public string UncertaintyParameter2 { get; set; }
        public string UncertaintyParameter3 { get; set; }
        public string UncertaintyParameter4 { get; set; }
        public string UncertaintyParameter5 { get; set; }
        public string UncertaintyParameter6 { get; set; }
        public string UncertaintyParameter7 { get; set; }
        public string UncertaintyParameter8 { get; set; }
        public string UncertaintyParameter9 { get; set; }
        public string UncertaintyStandard { get; set; }
        public string cCondition { get; set; }
        public string cDegreesOfFreedom1 { get; set; }
        public string cDegreesOfFreedom10 { get; set; }
        public string cDegreesOfFreedom2 { get; set; }
        public string cDegreesOfFreedom3 { get; set; }
        public string cDegreesOfFreedom4 { get; set; }
        public string cDegreesOfFreedom5 { get; set; }
        public string cDegreesOfFreedom6 { get; set; }
        public string cDegreesOfFreedom7 { get; set; }
        public string cDegreesOfFreedom8 { get; set; }
        public string cDegreesOfFreedom9 { get; set; }
        public string cDesignation { get; set; }
        public string cEquilibrationParameters { get; set; }
        public string cField001 { get; set; }
        public string cField002 { get; set; }
        public string cField003 { get; set; }
        public string cField004 { get; set; }
        public string cField005 { get; set; }
        public string cField006 { get; set; }
        public string cField007 { get; set; }
        public string cField008 { get; set; }
        public string cField009 { get; set; }
        public string cField010 { get; set; }
        public string cField011 { get; set; }
        public string cField012 { get; set; }
        public string cField013 { get; set; }
        public string cField014 { get; set; }
        public string cFunctionSelectCode { get; set; }
        public string cGuardBandMethod { get; set; }
        public string cOverrideRemarks { get; set; }
        public string cPointDescription { get; set; }
        public string cPointLabel { get; set; }
        public string cPointPassFailStatus { get; set; }
        public string cPointStatusFlags { get; set; }
        public string cRemarks { get; set; }
        public string cSensitivity1 { get; set; }
        public string cSensitivity10 { get; set; }
        public string cSensitivity2 { get; set; }
        public string cSensitivity3 { get; set; }
        public string cSensitivity4 { get; set; }
        public string cSensitivity5 { get; set; }
        public string cSensitivity6 { get; set; }
        public string cSensitivity7 { get; set; }
        public string cSensitivity8 { get; set; }
        public string cSensitivity9 { get; set; }
        public string cStudentsT { get; set; }
        public string cTagId { get; set; }
        public string cToleranceReference { get; set; }
        public string cUncertaintyMethod { get; set; }
        /// <summary>
        /// Flags are nullable ints here, unlike on the entity classes, so a missing value reads
        /// null, not 0.
        /// </summary>
        public int? lAccredited { get; set; }
        public int? lDominant { get; set; }
        public int? lField001 { get; set; }
        public int? lField002 { get; set; }
        public int? lField003 { get; set; }
        public int? lHeader { get; set; }
        public int? lNoisy { get; set; }
        public int? lOverride { get; set; }
        public int? lPrinted { get; set; }
        public int? lReliable { get; set; }
        public int? lStudentsT { get; set; }
        public int? lUUTIsFixed { get; set; }
        public int? lWelchSatterthwaite { get; set; }
        public double? nChiSquared { get; set; }
        public double? nClaim { get; set; }
        public double? nConfidenceLevel { get; set; }
        public double? nCoverageFactor { get; set; }
        /// <summary>
        /// The sample counts are nullable doubles here but ints on PointStatistic, so reading them
        /// back needs the cast described there.
        /// </summary>
        public double? nNumberOfSamplesDiscarded { get; set; }
        public double? nNumberOfSamplesReference { get; set; }
        public double? nNumberOfSamplesUUT { get; set; }
        public int? nPointOrdinal { get; set; }
        /// <summary>
        /// Nullable here, so a row need not name a point.
        /// </summary>
        public Guid? nPointUID { get; set; }
        public double? nSetTime { get; set; }
        public double? nSystemCoverageFactor { get; set; }
        public DateTime? tPointDateTime { get; set; }
    }

    public partial class udf_GetPointReadings_Result
    {
        /// <summary>
        /// The reading as text, whereas PointReading keeps a nullable double with format and unit
        /// uids.
        /// </summary>
        public string Measurement { get; set; }
        public string cImageUrl { get; set; }
        public string cReadingLabel { get; set; }
        public string cReadingUnit { get; set; }
        /// <summary>
        /// A non-nullable reading uid, with the ordinal and time nullable as on PointReading.
        /// </summary>
        public Guid nPointReadingUID { get; set; }
        public int? nReadingOrdinal { get; set; }
        public DateTime? tReadingDateTime { get; set; }
    }

}

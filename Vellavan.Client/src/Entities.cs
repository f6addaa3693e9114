// Entity classes of the asset-management data service that the generated client files refer to:
// only the columns the client and the storage use (plus the audit columns).
namespace Vellavan.Client
{
    using System;
    using System.Data.Services.Common;

    /// <summary>A facility (site, department, lab, manufacturer or subcontractor).</summary>
    [DataServiceKey("nFacilityUID")]
    public class Facility
    {
        /// <summary>
        /// Plain data classes that the WCF Data Services client maps to and from the
        /// asset-management service, matching each property to a service column by its name. None
        /// of them holds any logic, so every rule about their values lives in the service or in the
        /// calling code. Each class names its key through DataServiceKey, and every key is a
        /// non-nullable Guid that the client uses to address the row and to track one object per
        /// key. Link rows carry both the foreign-key Guids and navigation properties, and a
        /// navigation stays null unless a query expands or loads it. Every class carries the same
        /// four int flags and seven audit fields.
        /// </summary>
        public Guid nFacilityUID { get; set; }
        /// <summary>
        /// The name is a nullable string, and nothing in this class requires it or keeps it unique.
        /// A manufacturer reached through Asset.Manufacturer is a row of this same type.
        /// </summary>
        public string cFacilityName { get; set; }
        /// <summary>
        /// Nullable decimal: null means no rate is stored, which callers must keep apart from a
        /// rate of 0 when they add or compare rates.
        /// </summary>
        public decimal? nRate1 { get; set; }
        /// <summary>
        /// The four l-flags are plain ints, not bools, so the client round-trips whatever integer
        /// the service stores. This class does not limit them to 0 and 1, so tests on them
        /// elsewhere compare integers.
        /// </summary>
        public int lActive { get; set; }
        public int lDeleted { get; set; }
        public int lApproved { get; set; }
        public int lAdded { get; set; }
        /// <summary>
        /// The audit Guids and times are non-nullable. An object built with new Facility() holds
        /// default(Guid) and DateTime.MinValue here until the caller assigns values, and the client
        /// sends those defaults on insert instead of leaving the fields out.
        /// </summary>
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        /// <summary>
        /// Like the other audit times, tMobileTime cannot record "not set" except as
        /// DateTime.MinValue, because it is not a DateTime?.
        /// </summary>
        public DateTime tMobileTime { get; set; }
    }

    /// <summary>A user of the service.</summary>
    [DataServiceKey("nUserUID")]
    public class User
    {
        /// <summary>
        /// Under the client's default merge option, two query results with the same nUserUID
        /// resolve to one tracked User object. A second read therefore does not overwrite local
        /// edits to that object.
        /// </summary>
        public Guid nUserUID { get; set; }
        /// <summary>
        /// The username and the two name parts are separate nullable strings. Any display name is
        /// put together by callers, and nothing here keeps cUsername unique.
        /// </summary>
        public string cUsername { get; set; }
        public string cFirstName { get; set; }
        public string cLastName { get; set; }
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
    }

    /// <summary>A security group.</summary>
    [DataServiceKey("nSecurityGroupUID")]
    public class SecurityGroup
    {
        public Guid nSecurityGroupUID { get; set; }
        /// <summary>
        /// The group name is a free string; this class neither requires it nor keeps it unique.
        /// </summary>
        public string cGroupName { get; set; }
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
    }

    /// <summary>Membership of a user in a security group.</summary>
    [DataServiceKey("nSecurityGroupMemberUID")]
    public class SecurityGroupMember
    {
        public Guid nSecurityGroupMemberUID { get; set; }
        /// <summary>
        /// Nothing in this class stops two member rows from pairing the same group and user. A
        /// membership check by group and user can therefore see more than one row, including rows
        /// whose lDeleted or lActive flags differ.
        /// </summary>
        public Guid nSecurityGroupUID { get; set; }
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
        /// <summary>
        /// Assigning this navigation object does not change nSecurityGroupUID, and assigning User
        /// does not change nUserUID. The stored link changes only through the Guid or through the
        /// context's SetLink, so edits have to keep the Guid and the object in step.
        /// </summary>
        public SecurityGroup SecurityGroup { get; set; }
        public User User { get; set; }
    }

    /// <summary>A category (of labor, procedures, types ...).</summary>
    [DataServiceKey("nCategoryUID")]
    public class Category
    {
        public Guid nCategoryUID { get; set; }
        /// <summary>
        /// cType is a free string that sets apart the kinds of category held in this one class.
        /// Filters by kind compare against this string, and the class does not constrain its
        /// values.
        /// </summary>
        public string cType { get; set; }
        public string cDescription { get; set; }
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
    }

    /// <summary>An asset (instrument) of the inventory.</summary>
    [DataServiceKey("nAssetUID")]
    public class Asset
    {
        /// <summary>
        /// The client type lists only part of the service's columns. An update sent as a merge
        /// leaves the unlisted columns unchanged on the server, while
        /// SaveChangesOptions.ReplaceOnUpdate sends a full replacement built from these properties
        /// alone.
        /// </summary>
        public Guid nAssetUID { get; set; }
        /// <summary>
        /// nTypeUID is a non-nullable Guid, so every asset serializes some type key. The facility,
        /// department, manufacturer and inventory keys below are Guid? and may be absent.
        /// </summary>
        public Guid nTypeUID { get; set; }
        /// <summary>
        /// Barcode, serial, model and the other identifiers are independent nullable strings. No
        /// uniqueness of any of them is kept by this class.
        /// </summary>
        public string cBarcode { get; set; }
        public string cSerialNumber { get; set; }
        public string cModelNumber { get; set; }
        public string cDescription { get; set; }
        public string cPhysicalLocation { get; set; }
        /// <summary>
        /// The status text and tStatusDate are separate properties. Nothing here updates
        /// tStatusDate when cStatus changes, so code that sets one has to set the other itself.
        /// </summary>
        public string cStatus { get; set; }
        public string cDisposition { get; set; }
        public string cAssignedContact { get; set; }
        public string cAssignedGroup { get; set; }
        public string cClass { get; set; }
        public string cDimension { get; set; }
        public string cFamily { get; set; }
        public string cGroup { get; set; }
        public string cID { get; set; }
        public string cOptional1 { get; set; }
        public string cPartNumber { get; set; }
        public string cStandardType { get; set; }
        public string cStockNumber { get; set; }
        /// <summary>
        /// The weight is held as text with its unit in cWeightUOM. Any arithmetic on it needs the
        /// caller to parse the string first and to handle text that does not parse.
        /// </summary>
        public string cWeight { get; set; }
        public string cWeightUOM { get; set; }
        public string mNotes { get; set; }
        /// <summary>
        /// The costs are nullable decimals, so a null cost differs from a cost of 0. A sum over
        /// assets has to decide whether null counts as zero or is skipped.
        /// </summary>
        public decimal? nItemCost { get; set; }
        public decimal? nReplacementCost { get; set; }
        /// <summary>
        /// The counts and the interval are int?, so null stays apart from 0 when they are read back
        /// from the service.
        /// </summary>
        public int? nQuantity { get; set; }
        public int? nUseCount { get; set; }
        public int? nAbeyanceInterval { get; set; }
        /// <summary>
        /// Unlike the audit flags, these l-flags are int?, so null, 0 and any other integer are
        /// distinct states that the client round-trips.
        /// </summary>
        public int? lInAbeyance { get; set; }
        public int? lNonTracked { get; set; }
        public int? lOnSite { get; set; }
        public int? lOptional { get; set; }
        public int? lRecallMaintenanceType { get; set; }
        public int? lStandard { get; set; }
        /// <summary>
        /// Only nManufacturerUID has a matching navigation property (Manufacturer, a Facility). The
        /// other facility-type keys here have none, so turning them into Facility rows takes a
        /// separate query by key.
        /// </summary>
        public Guid? nFacilityUID { get; set; }
        public Guid? nDepartmentUID { get; set; }
        public Guid? nManufacturerUID { get; set; }
        public Guid? nAssignedFacUID { get; set; }
        public Guid? nAuthorizedFacUID { get; set; }
        public Guid? nMaintenanceFacUID { get; set; }
        public Guid? nInventoryByUID { get; set; }
        /// <summary>
        /// A null date means no date is stored. DateTime? keeps that apart from DateTime.MinValue,
        /// which is what the non-nullable audit times fall back to.
        /// </summary>
        public DateTime? tPurchaseDate { get; set; }
        public DateTime? tInServiceDate { get; set; }
        public DateTime? tInventoryDate { get; set; }
        public DateTime? tStatusDate { get; set; }
        public DateTime? tWarrantyDate { get; set; }
        public DateTime? tAssignedGroupDate { get; set; }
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
        /// <summary>
        /// Type pairs with nTypeUID and Manufacturer with nManufacturerUID. Both stay null after a
        /// plain query of assets, and Manufacturer also stays null when nManufacturerUID is null,
        /// even if the query expands it.
        /// </summary>
        public Type Type { get; set; }
        public Facility Manufacturer { get; set; }
    }

    /// <summary>User-defined extension columns of an asset.</summary>
    [DataServiceKey("nAssetExUID")]
    public class AssetEx
    {
        public Guid nAssetExUID { get; set; }
        /// <summary>
        /// nAssetUID ties the extension row to its Asset. Nothing here limits an asset to one
        /// extension row, so a lookup by nAssetUID can return several rows.
        /// </summary>
        public Guid nAssetUID { get; set; }
        /// <summary>
        /// The numbered slots are 35 strings, one m-field, and ten each of int?, decimal? and
        /// DateTime?. What each slot holds is decided outside this class. Because the client maps
        /// by property name, renaming a slot cuts it off from its service column.
        /// </summary>
        public string cField1 { get; set; }
        public string cField2 { get; set; }
        public string cField3 { get; set; }
        public string cField4 { get; set; }
        public string cField5 { get; set; }
        public string cField6 { get; set; }
        public string cField7 { get; set; }
        public string cField8 { get; set; }
        public string cField9 { get; set; }
        public string cField10 { get; set; }
        public string cField11 { get; set; }
        public string cField12 { get; set; }
        public string cField13 { get; set; }
        public string cField14 { get; set; }
        public string cField15 { get; set; }
        public string cField16 { get; set; }
        public string cField17 { get; set; }
        public string cField18 { get; set; }
        public string cField19 { get; set; }
        public string cField20 { get; set; }
        public string cField21 { get; set; }
        public string cField22 { get; set; }
        public string cField23 { get; set; }
        public string cField24 { get; set; }
        public string cField25 { get; set; }
        public string cField26 { get; set; }
        public string cField27 { get; set; }
        public string cField28 { get; set; }
        public string cField29 { get; set; }
        public string cField30 { get; set; }
        public string cField31 { get; set; }
        public string cField32 { get; set; }
        public string cField33 { get; set; }
        public string cField34 { get; set; }
        public string cField35 { get; set; }
        public string mField1 { get; set; }
        public int? lField1 { get; set; }
        public int? lField2 { get; set; }
        public int? lField3 { get; set; }
        public int? lField4 { get; set; }
        public int? lField5 { get; set; }
        public int? lField6 { get; set; }
        public int? lField7 { get; set; }
        public int? lField8 { get; set; }
        public int? lField9 { get; set; }
        public int? lField10 { get; set; }
        public decimal? nField1 { get; set; }
        public decimal? nField2 { get; set; }
        public decimal? nField3 { get; set; }
        public decimal? nField4 { get; set; }
        public decimal? nField5 { get; set; }
        public decimal? nField6 { get; set; }
        public decimal? nField7 { get; set; }
        public decimal? nField8 { get; set; }
        public decimal? nField9 { get; set; }
        public decimal? nField10 { get; set; }
        public DateTime? tField1 { get; set; }
        public DateTime? tField2 { get; set; }
        public DateTime? tField3 { get; set; }
        public DateTime? tField4 { get; set; }
        public DateTime? tField5 { get; set; }
        public DateTime? tField6 { get; set; }
        public DateTime? tField7 { get; set; }
        public DateTime? tField8 { get; set; }
        public DateTime? tField9 { get; set; }
        public DateTime? tField10 { get; set; }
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
        /// <summary>
        /// Setting Asset does not change nAssetUID; only the Guid, or SetLink on the context,
        /// changes which asset is stored.
        /// </summary>
        public Asset Asset { get; set; }
    }

    /// <summary>A kind of service event (e.g. Calibration).</summary>
    [DataServiceKey("nServiceTypeUID")]
    public class ServiceType
    {
        public Guid nServiceTypeUID { get; set; }
        /// <summary>
        /// cServiceType and cServiceName are two separate strings, and the class does not derive
        /// one from the other.
        /// </summary>
        public string cServiceType { get; set; }
        public string cServiceName { get; set; }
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
    }

    /// <summary>A calibration procedure; its procedure file is the attached template file.</summary>
    [DataServiceKey("nProcedureUID")]
    public class Procedure
    {
        public Guid nProcedureUID { get; set; }
        public string cProcedureName { get; set; }
        public string cProcedureType { get; set; }
        /// <summary>
        /// The revision text and the two dates are independent values. Nothing here keeps
        /// tRevisionDate in step with cRevision.
        /// </summary>
        public string cRevision { get; set; }
        public DateTime? tRevisionDate { get; set; }
        public DateTime? tProcedureDate { get; set; }
        public string mNotes { get; set; }
        /// <summary>
        /// nAttTemplateUID is the key of the File that holds the procedure. It is nullable, so a
        /// procedure may have no file, and AttTemplate then stays null even when a query expands
        /// it.
        /// </summary>
        public Guid? nAttTemplateUID { get; set; }
        /// <summary>
        /// The category key is nullable. The Category navigation is filled only when expanded and
        /// when this key has a value.
        /// </summary>
        public Guid? nCategoryUID { get; set; }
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
        /// <summary>
        /// Expanding AttTemplate materializes a File whose iFile byte array can hold the whole
        /// stored file. Such queries can therefore be far heavier than queries over Procedure
        /// alone.
        /// </summary>
        public File AttTemplate { get; set; }
        public Category Category { get; set; }
    }

    /// <summary>The default procedure of an asset type.</summary>
    [DataServiceKey("nTypeProcedureDefaultUID")]
    public class TypeProcedureDefault
    {
        public Guid nTypeProcedureDefaultUID { get; set; }
        /// <summary>
        /// The type and procedure keys are non-nullable and each has a navigation. The
        /// nAttTemplateUID below is a separate nullable file key with no navigation. It is not read
        /// through Procedure.AttTemplate, and nothing here makes the two match.
        /// </summary>
        public Guid nTypeUID { get; set; }
        public Guid nProcedureUID { get; set; }
        public Guid? nAttTemplateUID { get; set; }
        /// <summary>
        /// cMaintenanceType is a free string, and nothing here keeps one default per type and
        /// maintenance type.
        /// </summary>
        public string cMaintenanceType { get; set; }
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
        public Type Type { get; set; }
        public Procedure Procedure { get; set; }
    }

    /// <summary>A stored file (procedure file, tag map, attachment ...).</summary>
    [DataServiceKey("nFileUID")]
    public class File
    {
        public Guid nFileUID { get; set; }
        public string cFileName { get; set; }
        public string cFileType { get; set; }
        public string cFilePath { get; set; }
        /// <summary>
        /// cMd5 is a plain string. Nothing in this class computes it from iFile, so code that
        /// replaces iFile has to refresh cMd5 itself wherever it relies on that value.
        /// </summary>
        public string cMd5 { get; set; }
        /// <summary>
        /// The content travels inline with the entity as a binary property. Its whole length is
        /// carried on every query of this row and every save of it, even when only a name changes.
        /// </summary>
        public byte[] iFile { get; set; }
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
    }

    /// <summary>A file attached to a work order (call sheet).</summary>
    [DataServiceKey("nCallSheetFileUID")]
    public class CallSheetFile
    {
        public Guid nCallSheetFileUID { get; set; }
        /// <summary>
        /// Link row between a call sheet and a File. Nothing here stops the same file from being
        /// linked twice to one call sheet.
        /// </summary>
        public Guid nCallSheetUID { get; set; }
        public Guid nFileUID { get; set; }
        /// <summary>
        /// lCheckedOut is int?, so null, 0 and any nonzero value are distinct. This class records
        /// no user or time for a checkout.
        /// </summary>
        public int? lCheckedOut { get; set; }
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
        /// <summary>
        /// Both navigations stay null unless expanded. Setting them does not change nCallSheetUID
        /// or nFileUID.
        /// </summary>
        public CallSheet CallSheet { get; set; }
        public File File { get; set; }
    }

    /// <summary>A workstation configuration file kept on the server.</summary>
    [DataServiceKey("nConfigFileUID")]
    public class ConfigFile
    {
        public Guid nConfigFileUID { get; set; }
        /// <summary>
        /// The computer and workstation names are separate strings. Nothing here makes that pair
        /// unique, so a lookup by them can return more than one ConfigFile.
        /// </summary>
        public string cComputerName { get; set; }
        public string cWorkstationName { get; set; }
        public string cFileName { get; set; }
        public string mNotes { get; set; }
        /// <summary>
        /// Like File.iFile, this byte array is sent whole with each query or save of the row.
        /// </summary>
        public byte[] iFile { get; set; }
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
    }

    /// <summary>A unit of measure (prefix + base unit).</summary>
    [DataServiceKey("nUnitUID")]
    public class Unit
    {
        public Guid nUnitUID { get; set; }
        /// <summary>
        /// The prefix, the base unit and cUnitSymbol are stored side by side. The class does not
        /// build the symbol from the other two, so editing one leaves the others unchanged.
        /// </summary>
        public string cPrefix { get; set; }
        public string cBaseUnit { get; set; }
        public string cUnitSymbol { get; set; }
        /// <summary>
        /// nCode is a non-nullable int, so a Unit whose code was never set is sent as 0.
        /// </summary>
        public int nCode { get; set; }
        /// <summary>
        /// The conversion factor is nullable. This class supplies no default when it is null, so
        /// callers must handle the missing factor before they multiply.
        /// </summary>
        public decimal? nConversionFactor { get; set; }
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
    }

    /// <summary>A number format (decimal places).</summary>
    [DataServiceKey("nFormatUID")]
    public class Format
    {
        public Guid nFormatUID { get; set; }
        /// <summary>
        /// nScale is a non-nullable int, so it is 0 on a new Format until set. cFormatUI is a
        /// separate string that is not derived from nScale here.
        /// </summary>
        public int nScale { get; set; }
        public string cFormatUI { get; set; }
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
    }

    /// <summary>A result record of a work order (one per run or procedure section).</summary>
    [DataServiceKey("nCallSheetResultUID")]
    public class CallSheetResult
    {
        public Guid nCallSheetResultUID { get; set; }
        public Guid nCallSheetUID { get; set; }
        /// <summary>
        /// The procedure and template keys are nullable, so a result row can exist without either
        /// of them. Only nProcedureUID has a navigation (Procedure).
        /// </summary>
        public Guid? nProcedureUID { get; set; }
        public Guid? nAttTemplateUID { get; set; }
        public string cDescription { get; set; }
        public string cCallSheetResultType { get; set; }
        public string cStatus { get; set; }
        public string mNotes { get; set; }
        /// <summary>
        /// The ordinal is a non-nullable decimal used to order results within a call sheet. A
        /// result never given one is sent as 0 and sorts with any others left at 0.
        /// </summary>
        public decimal nCallSheetResultOrdinal { get; set; }
        public int? lRun { get; set; }
        /// <summary>
        /// The start and end times are independent nullable values. Nothing here checks that
        /// tEndTime falls after tStartTime.
        /// </summary>
        public DateTime? tStartTime { get; set; }
        public DateTime? tEndTime { get; set; }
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
        public CallSheet CallSheet { get; set; }
        public Procedure Procedure { get; set; }
    }

    /// <summary>Extension columns of a call sheet result.</summary>
    [DataServiceKey("nCallSheetResultExUID")]
    public class CallSheetResultEx
    {
        public Guid nCallSheetResultExUID { get; set; }
        public Guid nCallSheetResultUID { get; set; }
        /// <summary>
        /// Only two slots are present, and they keep the service's own names (cField049 and
        /// cField050) because the client maps by property name.
        /// </summary>
        public string cField049 { get; set; }
        public string cField050 { get; set; }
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
        public CallSheetResult CallSheetResult { get; set; }
    }

    /// <summary>User-defined extension columns of a work order.</summary>
    [DataServiceKey("nCallSheetExUID")]
    public class CallSheetEx
    {
        public Guid nCallSheetExUID { get; set; }
        /// <summary>
        /// nCallSheetUID ties this row to its call sheet, and nothing here limits a call sheet to a
        /// single extension row.
        /// </summary>
        public Guid nCallSheetUID { get; set; }
        /// <summary>
        /// The slots here are 26 strings, one m-field, ten int?, 35 decimal? and ten DateTime?.
        /// That mix differs from AssetEx, so code that copies between the two cannot pair every
        /// slot by number: cField27 exists only in AssetEx, and nField11 exists only here.
        /// </summary>
        public string cField1 { get; set; }
        public string cField2 { get; set; }
        public string cField3 { get; set; }
        public string cField4 { get; set; }
        public string cField5 { get; set; }
        public string cField6 { get; set; }
        public string cField7 { get; set; }
        public string cField8 { get; set; }
        public string cField9 { get; set; }
        public string cField10 { get; set; }
        public string cField11 { get; set; }
        public string cField12 { get; set; }
        public string cField13 { get; set; }
        public string cField14 { get; set; }
        public string cField15 { get; set; }
        public string cField16 { get; set; }
        public string cField17 { get; set; }
        public string cField18 { get; set; }
        public string cField19 { get; set; }
        public string cField20 { get; set; }
        public string cField21 { get; set; }
        public string cField22 { get; set; }
        public string cField23 { get; set; }
        public string cField24 { get; set; }
        public string cField25 { get; set; }
        public string cField26 { get; set; }
        public string mField1 { get; set; }
        public int? lField1 { get; set; }
        public int? lField2 { get; set; }
        public int? lField3 { get; set; }
        public int? lField4 { get; set; }
        public int? lField5 { get; set; }
        public int? lField6 { get; set; }
        public int? lField7 { get; set; }
        public int? lField8 { get; set; }
        public int? lField9 { get; set; }
        public int? lField10 { get; set; }
        public decimal? nField1 { get; set; }
        public decimal? nField2 { get; set; }
        public decimal? nField3 { get; set; }
        public decimal? nField4 { get; set; }
        public decimal? nField5 { get; set; }
        public decimal? nField6 { get; set; }
        public decimal? nField7 { get; set; }
        public decimal? nField8 { get; set; }
        public decimal? nField9 { get; set; }
        public decimal? nField10 { get; set; }
        public decimal? nField11 { get; set; }
        public decimal? nField12 { get; set; }
        public decimal? nField13 { get; set; }
        public decimal? nField14 { get; set; }
        public decimal? nField15 { get; set; }
        public decimal? nField16 { get; set; }
        public decimal? nField17 { get; set; }
        public decimal? nField18 { get; set; }
        public decimal? nField19 { get; set; }
        public decimal? nField20 { get; set; }
        public decimal? nField21 { get; set; }
        public decimal? nField22 { get; set; }
        public decimal? nField23 { get; set; }
        public decimal? nField24 { get; set; }
        public decimal? nField25 { get; set; }
        public decimal? nField26 { get; set; }
        public decimal? nField27 { get; set; }
        public decimal? nField28 { get; set; }
        public decimal? nField29 { get; set; }
        public decimal? nField30 { get; set; }
        public decimal? nField31 { get; set; }
        public decimal? nField32 { get; set; }
        public decimal? nField33 { get; set; }
        public decimal? nField34 { get; set; }
        public decimal? nField35 { get; set; }
        public DateTime? tField1 { get; set; }
        public DateTime? tField2 { get; set; }
        public DateTime? tField3 { get; set; }
        public DateTime? tField4 { get; set; }
        public DateTime? tField5 { get; set; }
        public DateTime? tField6 { get; set; }
        public DateTime? tField7 { get; set; }
        public DateTime? tField8 { get; set; }
        public DateTime? tField9 { get; set; }
        public DateTime? tField10 { get; set; }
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
        public CallSheet CallSheet { get; set; }
    }

    /// <summary>A standard used on a work order.</summary>
    [DataServiceKey("nCallSheetStandardLinkUID")]
    public class CallSheetStandardLink
    {
        public Guid nCallSheetStandardLinkUID { get; set; }
        public Guid nCallSheetUID { get; set; }
        /// <summary>
        /// nAssetUID names the Asset used as a standard on the call sheet. Nothing here checks that
        /// asset's lStandard value or stops the same asset from being linked twice.
        /// </summary>
        public Guid nAssetUID { get; set; }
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
        public CallSheet CallSheet { get; set; }
        public Asset Asset { get; set; }
    }

    /// <summary>A calendar.</summary>
    [DataServiceKey("nCalendarUID")]
    public class Calendar
    {
        public Guid nCalendarUID { get; set; }
        /// <summary>
        /// Only a description and the common audit block are held here; no entries or dates belong
        /// to this class.
        /// </summary>
        public string cDescription { get; set; }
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
    }

    /// <summary>An attribute of work orders.</summary>
    [DataServiceKey("nCallSheetAttributeUID")]
    public class CallSheetAttribute
    {
        public Guid nCallSheetAttributeUID { get; set; }
        /// <summary>
        /// The attribute is just a description string, and nothing here keeps descriptions unique.
        /// </summary>
        public string cDescription { get; set; }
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
    }

    /// <summary>An invoice.</summary>
    [DataServiceKey("nInvoiceUID")]
    public class Invoice
    {
        public Guid nInvoiceUID { get; set; }
        /// <summary>
        /// The invoice number is a free string, and nothing in this class keeps it unique.
        /// </summary>
        public string cInvoiceNumber { get; set; }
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
    }

    /// <summary>A part.</summary>
    [DataServiceKey("nPartUID")]
    public class Part
    {
        public Guid nPartUID { get; set; }
        /// <summary>
        /// Part.cPartNumber and Asset.cPartNumber are separate strings with no key link between
        /// them. Matching a part to an asset means comparing the text.
        /// </summary>
        public string cPartNumber { get; set; }
        public string cDescription { get; set; }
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
    }

    /// <summary>A column a configurable table may show.</summary>
    [DataServiceKey("nAvailableConfigTableColumnUID")]
    public class AvailableConfigTableColumn
    {
        public Guid nAvailableConfigTableColumnUID { get; set; }
        /// <summary>
        /// Each row names one column by cColumnName, and this class does not record which table the
        /// column belongs to.
        /// </summary>
        public string cColumnName { get; set; }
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
    }

    /// <summary>A tool assigned to a user.</summary>
    [DataServiceKey("nToolAssignmentUID")]
    public class ToolAssignment
    {
        public Guid nToolAssignmentUID { get; set; }
        /// <summary>
        /// Both the asset key and the user key are nullable and have no navigations. An assignment
        /// row may name only one side, and reading the Asset or User takes separate queries by key.
        /// </summary>
        public Guid? nAssetUID { get; set; }
        public Guid? nUserUID { get; set; }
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
    }

}

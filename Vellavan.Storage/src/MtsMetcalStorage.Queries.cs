/*
 * Private query and factory helpers that the storage class uses to read call sheet files, call
 * sheet results, files, units, procedures and number formats through the data service context in
 * dataContext. Most read methods keep only rows with lDeleted == 0 and lActive != 0, log their
 * inputs, and on failure pass the exception to LogException and rethrow it. Units are looked up in
 * two places: GetCachedUnitUID searches only the in-memory Units collection and returns
 * GuidNewRecord on a miss. UpsertUnit searches the Units table, reactivates or creates the row,
 * saves it and only then adds it to that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.Services.Client;
using System.Globalization;

using Metcal.Storage;
using Vellavan.Client;

using Selmetra.Calibration.Metcal.Helpers;

namespace Vellavan.Storage
{
	/// <summary>
	/// This is a specific reusable class for moving methods from the storage layer and still 
	/// make them do what they did even if they are in the cal app
	/// </summary>
	public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
	{
		/// <summary>
		/// Returns the call sheet file whose nFileUID matches a TagMap file named procedureName;
		/// the join runs in memory over the two lists loaded below, not on the service.
		/// </summary>
		private CallSheetFile GetCallSheetFileForTagMap(Guid nCallSheetUID, string procedureName)
		{
			StorageLogger.Log("GetCallSheetFileForTagMap", LogVerbosity.Detail);
			StorageLogger.Log(string.Format("  ID: {0}", nCallSheetUID), LogVerbosity.Normal);
			StorageLogger.Log("  Procedure: " + procedureName, LogVerbosity.Normal);

			try
			{
				var collection1 = (from csf in dataContext.CallSheetFiles
								   where csf.nCallSheetUID == nCallSheetUID
								   && csf.lDeleted == 0
								   && csf.lActive != 0
								   select csf).ToList();

				var collection2 = (from file in dataContext.Files
								   where file.cFileName == procedureName
								   && file.cFileType == "TagMap"
								   && file.lDeleted == 0
								   && file.lActive != 0
								   select file).ToList();

				// The join to the TagMap files keeps only call sheet files that match a TagMap
				// file named procedureName, so this returns the first active, non-deleted match,
				// or null when the work order has none.
				return (from csf in collection1
						join ftm in collection2
						on csf.nFileUID equals ftm.nFileUID into FilesWithTagMap
						from a in FilesWithTagMap
						select csf).FirstOrDefault();
			}
			catch (Exception ex)
			{
				LogException(ex, "GetCallSheetFileForTagMap");
				throw;
			}
		}

		/// <summary>
		/// Ordinals continue from the highest one stored for the work order: with no rows the
		/// result is 1, and if the highest is 7 the result is 8.
		/// </summary>
		private decimal GetNextCallSheetResultOrdinal(Guid nCallSheetUID)
		{
			StorageLogger.Log("GetNextCallSheetResultOrdinal", LogVerbosity.Detail);
			StorageLogger.Log(string.Format("  ID: {0}", nCallSheetUID), LogVerbosity.Normal);

			try
			{
				decimal ordinal = 1m;

				StorageLogger.Log(string.Format("Querying all CallSheetResults records for Work Order ID {0}...", nCallSheetUID), LogVerbosity.Normal);

				// No lDeleted or lActive filter is applied here, so ordinals of deleted and
				// inactive results still count toward the maximum.
				var c = (from w in dataContext.CallSheetResults
						 where w.nCallSheetUID == nCallSheetUID
						 orderby w.nCallSheetResultOrdinal descending
						 select w).FirstOrDefault();

				if (c != null)
				{
					ordinal = c.nCallSheetResultOrdinal + 1;
				}

				StorageLogger.Log(string.Format("Next ordinal: {0}", ordinal), LogVerbosity.Normal);

				return ordinal;
			}
			catch (Exception ex)
			{
				LogException(ex, "GetNextCallSheetResultOrdinal");
				throw;
			}
		}

		/// <summary>
		/// Collects every active, non-deleted result for the work order across all pages that the
		/// data service returns, not just the first page.
		/// </summary>
		private IList<CallSheetResult> GetCallSheetResults(Guid nCallSheetUID)
		{
			StorageLogger.Log("GetCallSheetResults", LogVerbosity.Detail);
			StorageLogger.Log(string.Format("  ID: {0}", nCallSheetUID), LogVerbosity.Normal);

			try
			{
				var set = new List<CallSheetResult>();
				StorageLogger.Log(string.Format("Querying all active/non-deleted CallSheetResults records for Work Order ID {0}...", nCallSheetUID), LogVerbosity.Normal);
				DataServiceQueryContinuation<CallSheetResult> token = null;

				// The casts are needed because Execute is defined on DataServiceQuery, and only
				// QueryOperationResponse exposes GetContinuation for paging.
				QueryOperationResponse<CallSheetResult> response =
					(QueryOperationResponse<CallSheetResult>)((DataServiceQuery<CallSheetResult>)this.dataContext.CallSheetResults.
						Where(x => x.nCallSheetUID == nCallSheetUID
						&& x.lDeleted == 0
						&& x.lActive != 0)).Execute();

				// Iterate while we get results, fetching more when we run out of results
				while (response != null)
				{
					foreach (var result in response)
						set.Add(result);

					// Get the continuation token
					token = response.GetContinuation();
					// A null continuation means the last page has been read; otherwise the token
					// fetches the next page, and the loop repeats until no token remains.
					if (token == null)
						break;

					// Read the next set of results
					response = dataContext.Execute<CallSheetResult>(token);
				}

				return set;
			}
			catch (Exception ex)
			{
				LogException(ex, "GetCallSheetResults");
				throw;
			}
		}

		private IList<CallSheetFile> GetCallSheetFiles(Guid nCallSheetUID)
		{
			StorageLogger.Log("GetCallSheetFiles", LogVerbosity.Detail);
			StorageLogger.Log(string.Format("  ID: {0}", nCallSheetUID), LogVerbosity.Normal);

			try
			{
				return (from x in dataContext.CallSheetFiles
						where x.nCallSheetUID == nCallSheetUID
						&& x.lDeleted == 0
						&& x.lActive != 0
						select x).ToList();
			}
			catch (Exception ex)
			{
				LogException(ex, "GetCallSheetFiles");
				throw;
			}
		}

		/// <summary>
		/// Returns null for a null or empty list; otherwise it runs one Files query per call sheet
		/// file and concatenates the active, non-deleted matches, which can leave an empty list. No
		/// cFileType filter is applied.
		/// </summary>
		private IList<File> GetTagMapFiles(IList<CallSheetFile> csfs)
		{
			StorageLogger.Log("GetTagMapFiles", LogVerbosity.Detail);

			try
			{
				if (csfs == null)
					return null;

				if (csfs.Count == 0)
					return null;

				List<File> fileCollection = null;

				foreach (var csf in csfs)
				{
					// The first call sheet file creates the list from its query results; each
					// later one appends its results to that list.
					if (fileCollection == null)
					{
						fileCollection = (from x in dataContext.Files
										  where x.nFileUID == csf.nFileUID
											&& x.lDeleted == 0
											&& x.lActive != 0
										  select x).ToList();
					}
					else
					{
						fileCollection.AddRange((from x in dataContext.Files
												 where x.nFileUID == csf.nFileUID
												   && x.lDeleted == 0
												   && x.lActive != 0
												 select x).ToList());
					}
				}

				return fileCollection;
			}
			catch (Exception ex)
			{
				LogException(ex, "GetTagMapFiles");
				throw;
			}
		}

		/// <summary>
		/// Resolves a unit UID from the Units cache only, never the table. A blank base unit gives
		/// GuidUnitsBlank, a cache hit gives that unit's nUnitUID, and a miss or a failed lookup
		/// gives GuidNewRecord.
		/// </summary>
		private Guid GetCachedUnitUID(string prefix, string baseUnit)
		{
			StorageLogger.Log("GetCachedUnitUID - Prefix: '" + (prefix ?? "null") + "' Base: '" + (baseUnit ?? "null") + "'", LogVerbosity.Normal);

			try
			{
				Guid ret = GuidHelper.KnownGuids.GuidNewRecord;

				if (string.IsNullOrWhiteSpace(baseUnit))
				{
					StorageLogger.Log("Base unit is null or whitespace - use the 'blank' unit UID", LogVerbosity.Normal);
					return GuidHelper.KnownGuids.GuidUnitsBlank;
				}

				baseUnit = baseUnit.Trim();

				if (string.IsNullOrWhiteSpace(baseUnit))
				{
					StorageLogger.Log("Trimmed base unit is null or empty - use the 'blank' unit UID", LogVerbosity.Normal);
					return GuidHelper.KnownGuids.GuidUnitsBlank;
				}

				if (prefix != null)
					prefix = prefix.Trim();

				decimal conversionFactorExponent = (decimal)Selmetra.Calibration.MigrationFunctions.VellaVan.GetConversionFactorExponentFromPrefix(prefix);
				// The code is the character value of the first character of the trimmed base unit,
				// e.g. base "V" gives 86, and a cached unit must store this same nCode to match.
				int code = (int)baseUnit[0];
				Unit unitFound = null;
				// A null prefix concatenates as empty, so prefix null with base "V" gives symbol
				// "V"; the symbol match below ignores case.
				string unitSymbol = prefix + baseUnit;

				// Errors from the cache search are logged and swallowed here, so the method then
				// falls through and returns GuidNewRecord as if nothing matched.
				try
				{
					StorageLogger.Log(string.Format("Checking Unit cache for: Unit symbol: '{0}'\tCode: '{1}'\tExponent: '{2}'",
						unitSymbol ?? "null",
						code,
						conversionFactorExponent),
						LogVerbosity.Normal);
					unitFound = (from u in Units
								 where string.Equals(u.cUnitSymbol, unitSymbol, StringComparison.InvariantCultureIgnoreCase)
								   && u.nCode == code
								   && u.nConversionFactor == conversionFactorExponent
								 select u).FirstOrDefault();
				}
				catch (Exception ex)
				{
					StorageLogger.Log(string.Format("GetCachedUnitUID (cache) Exception: {0} - Prefix: '{1}'\tBase: '{2}'\tSymbol: '{3}'\tCode: {4}\tExponent: {5}",
						ex.Message,
						prefix ?? "null",
						baseUnit ?? "null",
						unitSymbol ?? "null",
						code,
						conversionFactorExponent), LogVerbosity.Normal);
				}

				if (unitFound != null)
				{
					StorageLogger.Log(string.Format("Unit was found in cache - ID: {0}", unitFound.nUnitUID), LogVerbosity.Normal);
					ret = unitFound.nUnitUID;
				}
				else
				{
					StorageLogger.Log("Unit not found in cache - needs to be added to the cache and possibly the Units table", LogVerbosity.Normal);
				}

				return ret;
			}
			catch (Exception ex)
			{
				LogException(ex, "GetCachedUnitUID (Prefix: '" + (prefix ?? "null") + "'\tBase Unit: '" + (baseUnit ?? "null") + "')");
				throw;
			}
		}

		/// <summary>
		/// Ensures a Units row exists and is active for the prefix and base unit, saving only when
		/// something changed. It throws ApplicationException for a blank base unit or a failed
		/// save.
		/// </summary>
		private Unit UpsertUnit(string prefix, string baseUnit, Guid facilityUID, Guid userUID)
		{
			StorageLogger.Log("UpsertUnit - Prefix: '" + (prefix ?? "null") + "' Base Unit: '" + (baseUnit ?? "null") + "'", LogVerbosity.Normal);

			try
			{
				bool unitDirty = false;
				if (prefix != null)
					prefix = prefix.Trim();

				if (string.IsNullOrWhiteSpace(baseUnit))
				{
					throw new ApplicationException("Error creating unit - empty base unit is not allowed.");
				}

				baseUnit = baseUnit.Trim();

				// Both parts were already trimmed, so this matches the symbol built in
				// GetCachedUnitUID for the same inputs.
				string unitSymbol = (prefix + baseUnit).Trim();
				int code = Selmetra.Calibration.MigrationFunctions.VellaVan.GetUnitCode(baseUnit);
				decimal conversionFactorExponent = (decimal)Selmetra.Calibration.MigrationFunctions.VellaVan.GetConversionFactorExponentFromPrefix(prefix);

				StorageLogger.Log(string.Format("Looking for existing unit based on UnitSymbol: '{0}' Code: '{1}' Exponent: '{2}'", unitSymbol, code, conversionFactorExponent), LogVerbosity.Normal);

				var unitFound = (from u in dataContext.Units
								 where u.cUnitSymbol.Equals(unitSymbol, StringComparison.InvariantCultureIgnoreCase) &&
									   u.nCode == code &&
									   u.nConversionFactor == conversionFactorExponent
								 select u).FirstOrDefault();

				if (unitFound != null)
				{
					StorageLogger.Log(string.Format("Existing unit found - Prefix: '{0}'\tBase Unit: '{1}'\tCode: {2}\tExponent: {3}\tActive: {4}\tDeleted: {5}",
						unitFound.cPrefix,
						unitFound.cBaseUnit,
						unitFound.nCode,
						unitFound.nConversionFactor,
						unitFound.lActive,
						unitFound.lDeleted), LogVerbosity.Normal);
					// A matching row that is inactive or deleted is revived rather than
					// duplicated; lActive becomes -1, which the queries in this class treat as
					// active because they test lActive != 0.
					if (unitFound.lActive == 0 || unitFound.lDeleted != 0)
					{
						StorageLogger.Log("Updating Units table to activate/undelete the unit...", LogVerbosity.Normal);
						unitFound.lActive = -1;
						unitFound.lDeleted = 0;
						dataContext.UpdateObject(unitFound);
						unitDirty = true;
					}
				}
				else
				{
					StorageLogger.Log(string.Format("Unit not found in Units table; Creating a new Unit - Prefix: '{0}'\tBase Unit: '{1}'\tCode: {2}\tExponent: {3}", prefix ?? "null", baseUnit, code, conversionFactorExponent), LogVerbosity.Normal);
					unitFound = new Unit();
					unitFound.cUnitSymbol = unitSymbol;
					unitFound.cBaseUnit = baseUnit;
					unitFound.cPrefix = prefix;
					unitFound.nCode = code;
					unitFound.nConversionFactor = conversionFactorExponent;
					unitFound.nAddFacilityUID = facilityUID;
					unitFound.nAddUserUID = userUID;
					unitFound.nUpdateFacilityUID = facilityUID;
					unitFound.nUpdateUserUID = userUID;
					dataContext.AddToUnits(unitFound);
					unitDirty = true;
				}

				// An already active row found in the table is returned without being added to the
				// cache; only a saved new or revived row is added.
				if (unitDirty)
				{
					try
					{
						// A save failure is logged, wrapped with its message and rethrown, and the
						// outer catch logs it again; the cache is not touched on that path.
						SaveChanges("upsert unit");
					}
					catch (Exception ex)
					{
						LogException(ex, "UpsertUnit (save)");
						throw new ApplicationException("Error upserting unit - Could not save Unit. " + ex.Message);
					}

					StorageLogger.Log("Adding unit to Units cache...", LogVerbosity.Normal);
					Units.Add(unitFound);
				}

				return unitFound;
			}
			catch (Exception ex)
			{
				LogException(ex, "UpsertUnit");
				throw;
			}
		}

		/// <summary>
		/// Builds an unsaved Procedure that is not attached to dataContext; the caller must add it.
		/// The notes record the current UTC time.
		/// </summary>
		private Procedure CreateProcedure(string procName, string revision, DateTime revisionDate,
			Guid category)
		{
			StorageLogger.Log("CreateProcedure", LogVerbosity.Detail);
			StorageLogger.Log("  Procedure: " + procName, LogVerbosity.Normal);
			StorageLogger.Log("  Revision: " + revision, LogVerbosity.Normal);
			StorageLogger.Log(string.Format("  Revision date: {0}", revisionDate), LogVerbosity.Normal);
			StorageLogger.Log(string.Format("  Category: {0}", category), LogVerbosity.Normal);

			try
			{
				return new Procedure()
				{
					cProcedureName = procName,
					cProcedureType = CALIBRATION,
					cRevision = revision,
					nCategoryUID = category,
					tRevisionDate = revisionDate,
					mNotes = string.Format("Added by MET/CAL because .PXE was selected on {0} (UTC)", DateTime.UtcNow)
				};
			}
			catch (Exception ex)
			{
				LogException(ex, "CreateProcedure");
				throw;
			}
		}

		/// <summary>
		/// Procedures with the same name and revision come newest first by tAddTime, and
		/// includeNotActive drops the lActive filter. Without an MD5 the newest is returned. With
		/// one, the result is the newest whose nAttTemplateUID is an active, non-deleted file
		/// carrying that MD5, or null.
		/// </summary>
		private Procedure GetProcedure(string procName, string revision, string md5, bool includeNotActive)
		{
			StorageLogger.Log("GetProcedure", LogVerbosity.Detail);
			StorageLogger.Log("  Procedure: " + procName, LogVerbosity.Normal);
			StorageLogger.Log("  Revision: " + revision, LogVerbosity.Normal);
			StorageLogger.Log("  MD5: " + md5, LogVerbosity.Normal);

			try
			{
				List<Procedure> procs = null;

				if (includeNotActive)
				{
					procs = (from p in dataContext.Procedures
							 where p.cProcedureName == procName &&
								   p.cRevision == revision &&
								   p.lDeleted == 0
							 orderby p.tAddTime descending
							 select p).ToList();
				}
				else
				{
					procs = (from p in dataContext.Procedures
							 where p.cProcedureName == procName &&
								   p.cRevision == revision &&
								   p.lDeleted == 0 &&
								   p.lActive != 0
							 orderby p.tAddTime descending
							 select p).ToList();
				}

				if (String.IsNullOrWhiteSpace(md5))
				{
					return procs.FirstOrDefault();
				}

				var files = (from f in dataContext.Files
							 where f.cMd5 == md5 &&
								f.lActive != 0 &&
								f.lDeleted == 0
							 select f).ToList();

				// The outer loop runs over procs, so their newest-first order decides which match
				// FirstOrDefault returns.
				return (from p in procs
						from f in files
						where p.nAttTemplateUID == f.nFileUID
						select p).FirstOrDefault();
			}
			catch (Exception ex)
			{
				LogException(ex, "GetProcedure");
				throw;
			}
		}

		private CallSheetFile CreateCallSheetFile()
		{
			StorageLogger.Log("CreateCallSheetFile", LogVerbosity.Detail);

			try
			{
				return new CallSheetFile();
			}
			catch (Exception ex)
			{
				LogException(ex, "CreateCallSheetFile");
				throw;
			}
		}

		/// <summary>
		/// Unlike the other file queries, this one ignores lActive and lDeleted; it returns null
		/// when no row has the UID.
		/// </summary>
		private File GetFileObject(Guid nFileUID)
		{
			StorageLogger.Log("GetFileObject", LogVerbosity.Detail);
			StorageLogger.Log(string.Format("  ID: {0}", nFileUID), LogVerbosity.Normal);

			try
			{
				return (from x in dataContext.Files
						where x.nFileUID == nFileUID
						select x).FirstOrDefault();
			}
			catch (Exception ex)
			{
				LogException(ex, "GetFileObject");
				throw;
			}
		}

		/// <summary>
		/// Maps a number string to a format UID through the Formats dictionary, keyed by the scale
		/// that GetScaleFromNumberString reports. A blank string keeps the key at -1, and a key
		/// missing from the dictionary yields GuidFormatsMax with a warning.
		/// </summary>
		internal Guid GetFormatUID(string data)
		{
			try
			{
				int scale = -1;
				Guid formatUid = GuidHelper.KnownGuids.GuidFormatsBlank;

				if (!string.IsNullOrWhiteSpace(data))
				{
					// Commas become dots so that "1,25" and "1.25" are scaled alike, since the
					// helper is told "." is the separator.
					if (data.Contains(','))
					{
						data = data.Replace(',', '.');
					}
				}

				if (!string.IsNullOrWhiteSpace(data))
				{
					scale = Selmetra.Calibration.MigrationFunctions.VellaVan.GetScaleFromNumberString(data, ".", false);
				}

				// TryGetValue overwrites formatUid on both outcomes, so the blank-format initial
				// value is never returned from here.
				if (Formats.TryGetValue(scale, out formatUid))
				{
					return formatUid;
				}

				StorageLogger.Log(string.Format("Unable to locate a format for scale value {0} (original value: {1}). Using maximum supported format ({2})", scale, data, GuidHelper.KnownGuids.GuidFormatsMax), LogVerbosity.Warning);

				return GuidHelper.KnownGuids.GuidFormatsMax;
			}
			catch (Exception ex)
			{
				LogException(ex, "GetFormatUID (Data: " + data + ")");
				throw;
			}
		}

		/// <summary>
		/// Parses with the invariant culture and NumberStyles.Float, which accepts a sign, a dot
		/// decimal point, an exponent and surrounding whitespace but not thousands separators. For
		/// example, "1.5E-3" gives 0.0015, while "1,5", whitespace-only and null or empty input
		/// give null.
		/// </summary>
		public decimal? ConvertToDecimal(string number)
		{
			if (number == null || number.Length == 0)
			{
				return null;
			}
			else
			{
				try
				{
					decimal decNumber;

					// Both TryParse calls use the same style and culture, so a string with an
					// exponent that fails the first parse also fails the second and falls through
					// to null.
					if (number.Contains("e") || number.Contains("E"))
					{
						if (decimal.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out decNumber))
						{
							return decNumber;
						}
					}

					if (decimal.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out decNumber))
					{
						return decNumber;
					}
				}
				catch (Exception)
				{
					return null;
				}

				return null;
			}
		}
	}
}

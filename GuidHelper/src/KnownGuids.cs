/*
 * Gathers fixed GUIDs that carry a set meaning for the application, each kept twice: as a const
 * string and as a Guid property parsed from that string on every read. Because the constants are
 * compile-time values, their text is copied into any assembly that uses them, so editing one
 * requires rebuilding those callers, while the properties are looked up at run time. GuidHandler
 * reads GuidNewRecord to tell new records from existing ones.
 */
using System;

namespace GuidHelper
{
    /// <summary>
    /// A few GUIDs are defined as having specific meanings within the application.  These are
    /// all defined in this class, and using this class avoids defining the GUID again
    /// everywhere it is used.
    /// 
    /// Add to this list any GUIDs that are used within code rather than being only in SQL or
    /// other places where it can't be referenced.
    /// </summary>
    public static class KnownGuids
    {
        /// <summary>
        /// Indicates that the current record is new rather than an existing record.
        /// </summary>
        public const string GuidStringNewRecord = "4CA22A04-0079-4033-84A5-E5968C7F3F17";
        /// <summary>
        /// Compared, alongside Guid.Empty, by GuidHandler.IsNewRecord(Guid); a Guid equal to this
        /// value, or a string that Guid.TryParse turns into it in any letter case or accepted
        /// format, counts as a new record and so not as an existing one.
        /// </summary>
        public static Guid GuidNewRecord
        {
            get
            {
                // Guid.Parse runs on each read and yields an equal value every time; a malformed
                // constant would throw FormatException here, on first read, rather than when the
                // class loads.
                return Guid.Parse(GuidStringNewRecord);
            }
        }


        /// <summary>
        /// Wraps the uppercase constant text in single quotes, whereas GuidHandler.QuoteGuid
        /// formats through Guid.ToString and so writes lowercase hex; the two strings name the same
        /// GUID but are not equal as text.
        /// </summary>
        public static string GuidStringNewRecordQuoted
        {
            get
            {
                return "'" + GuidStringNewRecord + "'";
            }
        }

        /// <summary>
        /// Each further entry follows the same pair shape: the constant for places needing text,
        /// the property for places needing a Guid; the property's value equals the constant parsed,
        /// so either side can be compared once converted to the other's type.
        /// </summary>
        public const string GuidStringUsersAdmin = "915F9722-3175-4E4D-A571-4A478E8E5172";
        public static Guid GuidUsersAdmin
        {
            get
            {
                return Guid.Parse(GuidStringUsersAdmin);
            }
        }

        public const string GuidStringFacilitiesDefault = "DBA97ADF-F868-459D-8343-DE1DF0FFB398";
        public static Guid GuidFacilitiesDefault
        {
            get
            {
                return Guid.Parse(GuidStringFacilitiesDefault);
            }
        }

        public const string GuidStringUnitsBlank = "5F8106E3-CC5A-47D0-8DB9-2A0724B56530";
        public static Guid GuidUnitsBlank
        {
            get
            {
                return Guid.Parse(GuidStringUnitsBlank);
            }
        }

        public const string GuidStringTypesDefault = "7462E2F3-8250-462C-AD64-2FFEEBEBE5FC";
        public static Guid GuidTypesDefault
        {
            get
            {
                return Guid.Parse(GuidStringTypesDefault);
            }
        }

        public const string GuidStringFormatsBlank = "7A66899D-0C17-44BD-9BB0-035864EB3028";
        public static Guid GuidFormatsBlank
        {
            get
            {
                return Guid.Parse(GuidStringFormatsBlank);
            }
        }

        public const string GuidStringFormatsMax = "2D394981-BF76-4DA2-9042-C61B367895E4";
        public static Guid GuidFormatsMax
        {
            get
            {
                return Guid.Parse(GuidStringFormatsMax);
            }
        }

        public const string GuidStringUserPreferencesDecimalSeparator = "50EE46EA-7F8D-4853-A8DD-E024DC389E61";
        public static Guid GuidUserPreferencesDecimalSeparator
        {
            get
            {
                return Guid.Parse(GuidStringUserPreferencesDecimalSeparator);
            }
        }

        public const string GuidStringUserPreferencesManualPointEntryFlag = "908BFFD0-F754-4E89-BA44-97DF94C54C9D";
        public static Guid GuidUserPreferencesManualPointEntryFlag
        {
            get
            {
                return Guid.Parse(GuidStringUserPreferencesManualPointEntryFlag);
            }
        }

        public const string GuidStringCompassImportProcedure = "F5301E0D-BED9-42AA-9AFC-357EC287082D";
        public static Guid GuidCompassImportProcedure
        {
            get
            {
                return Guid.Parse(GuidStringCompassImportProcedure);
            }
        }

        public const string GuidStringServiceTypesCalibrationCalibration = "DD793896-F451-4A7A-81F3-49E0791224E1";
        public static Guid GuidServiceTypesCalibrationCalibration
        {
            get
            {
                return Guid.Parse(GuidStringServiceTypesCalibrationCalibration);
            }
        }

        public const string GuidStringContextElementsFieldList = "F159955F-DEA8-48C0-A3E1-0B3AECB1FABC";
        public static Guid GuidContextElementsFieldList
        {
            get
            {
                return Guid.Parse(GuidStringContextElementsFieldList);
            }
        }

        public const string GuidStringCategoryProcedureMetcal = "03D30256-B643-4735-A42A-E65601DCF9CF";
        public static Guid GuidCategoryProcedureMetcal
        {
            get
            {
                return Guid.Parse(GuidStringCategoryProcedureMetcal);
            }
        }


        public const string GuidStringCategoryProcedureAutomated = "29D2A132-DC72-4B09-A030-07ABB31CFFFF";
        public static Guid GuidCategoryProcedureAutomated
        {
            get
            {
                return Guid.Parse(GuidStringCategoryProcedureAutomated);
            }
        }
	
        /// <summary>
        /// These two constants are declared together, with their properties following below in the
        /// opposite order; declaration order has no effect on constants or static properties.
        /// </summary>
        public const string GuidStringAlertEngineConfig = "DA0927BA-5CC0-4BDA-9121-4B3B3E1CCFD1";
        public const string GuidStringMETTEMPIIImportProcedure = "71A1D49C-2EB8-4F06-B214-4CC16ADAE775";


		public static Guid GuidMETTEMPIIImportProcedure
        {
            get
            {
                return Guid.Parse(GuidStringMETTEMPIIImportProcedure);
            }
        }
		
        public static Guid GuidAlertEngineConfig
        {
            get
            {
                return Guid.Parse(GuidStringAlertEngineConfig);
            }
        }

        public const string GuidStringMobileConfig = "B4934890-7950-41B3-B093-4BFC6D4B4A51";
        public static Guid GuidMobileConfig
        {
			get
			{
				return Guid.Parse(GuidStringMobileConfig);
			}
        }

        /// <summary>
        /// The last entry; a new known GUID is added by declaring its constant and a matching
        /// property that parses it, as here.
        /// </summary>
        public const string GuidStringCubytImportProcedure = "A61FFE41-DFC2-45EF-AD04-E57B642A3FE2";
        public static Guid GuidCubytImportProcedure
        {
			get
			{
				return Guid.Parse(GuidStringCubytImportProcedure);
			}
        }
    }
}

/*
 * Converts calibration result rows into pipe-separated text lines, with a matching header line,
 * and into PdfData records for PDF output. It also builds new security group, group member, field
 * link and user entities, and maps user and license records to UserAccount and LicenseInUse. Each
 * new entity takes one UTC timestamp plus the default facility and user IDs from DefaultRecords,
 * and stores -1 for true and 0 for false in its flag fields. ToFileLine and ToPdfData apply the
 * same marginal-pass rule, and ToFileLine must write its columns in the same order as ToHeaders.
 */
using Selmetra.Calibration.Metcal;
using Metcal.i18n;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace MetConnect.Storage
{
	public static class ConExtensions
	{
		/// <summary>
		/// Separator between columns in ToFileLine. ToHeaders hard-codes the same character, so
		/// changing it here alone would make the header and data lines disagree.
		/// </summary>
		private const string sep = "|";

		/// <summary>
		/// Returns the C# Description for a Name
		/// </summary>
		public static string GetDescription(this Enum e)
		{
			// Looks up the member by its ToString name. A flags combination ("A, B") or an
			// undefined value ("5") matches no member, so the array is empty and the method falls
			// back to ToString.
			var member = e.GetType().GetMember(e.ToString());
			
			if (member != null && member.Length > 0)
			{
				// Reads only the first matching member and its first DescriptionAttribute,
				// ignoring inherited attributes.
				var attributes = member[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
				if (attributes != null && attributes.Count() > 0)
				{
					return ((DescriptionAttribute)attributes.ElementAt(0)).Description;
				}
			}

			return e.ToString();
		}

		/// <summary>
		/// Generates a line for a text file from a vw_METCONNECT_RESULTS data row.
		/// </summary>
		public static string ToFileLine(this RaldeNor.vw_METCONNECT_RESULTS result)
		{
			// Appends 35 columns in the order of ToHeaders: 26 here, the pass/fail column, then 8
			// more. A null field leaves an empty column between separators.
			var b = new StringBuilder();
			b.Append(result.ResultKey); b.Append(sep);
			b.Append(result.PointKey); b.Append(sep);
			b.Append(result.Ordinal); b.Append(sep);
			b.Append(result.Description); b.Append(sep);
			b.Append(result.FSC); b.Append(sep);
			b.Append(result.Remarks); b.Append(sep);
			b.Append(result.CardinalPoint); b.Append(sep);
			b.Append(result.CardinalPointUnit); b.Append(sep);
			b.Append(result.Reference); b.Append(sep);
			b.Append(result.ReferenceUnit); b.Append(sep);
			b.Append(result.Dut); b.Append(sep);
			b.Append(result.DutUnit); b.Append(sep);
			b.Append(result.FixedQuantity); b.Append(sep);
			b.Append(result.FixedQuantityUnit); b.Append(sep);
			b.Append(result.VariableQuantity); b.Append(sep);
			b.Append(result.VariableQuantityUnit); b.Append(sep);
			b.Append(result.Error); b.Append(sep);
			b.Append(result.ErrorUnit); b.Append(sep);
			b.Append(result.LowerLimit); b.Append(sep);
			b.Append(result.LowerLimitUnit); b.Append(sep);
			b.Append(result.UpperLimit); b.Append(sep);
			b.Append(result.UpperLimitUnit); b.Append(sep);
			b.Append(result.GuardbandLowerLimit); b.Append(sep);
			b.Append(result.GuardbandLowerLimitUnit); b.Append(sep);
			b.Append(result.GuardbandUpperLimit); b.Append(sep);
			b.Append(result.GuardbandUpperLimitUnit); b.Append(sep);

			// The marginal-pass case needs a trimmed PointPassFail of "Pass" in any case, a
			// trimmed Condition of exactly "Marginal" (case-sensitive), and both guardband limits
			// blank. For example, " pass " with "Marginal" and no guardbands prints the
			// Pass_Marginal text; adding a GuardbandLowerLimit of "1.0" prints the raw
			// PointPassFail instead.
			if (string.Compare(result.PointPassFail.Trim(), "Pass", StringComparison.InvariantCultureIgnoreCase) == 0 &&
				result.Condition.Trim().Equals("Marginal") &&
				string.IsNullOrWhiteSpace(result.GuardbandLowerLimit) && string.IsNullOrWhiteSpace(result.GuardbandUpperLimit))
			{
				// Looked up through EN__, while ToPdfData uses __ for the same key.
				b.Append(L.Instance.EN__("Pass_Marginal"));
			}
			else
			{
				// Written untrimmed, exactly as stored.
				b.Append(result.PointPassFail);
			}
			b.Append(sep);

			b.Append(result.ExpandedUncertainty); b.Append(sep);
			b.Append(result.ExpandedUncertaintyUnit); b.Append(sep);
			b.Append(result.TestStep); b.Append(sep);
			b.Append(result.ProcedureTagOrdinal); b.Append(sep);
			b.Append(result.ProcedureRunId); b.Append(sep);
			b.Append(result.DutResolution); b.Append(sep);
			b.Append(result.DutResolutionUnit); b.Append(sep);
			// The last column has no trailing separator, so splitting on "|" yields exactly 35
			// fields.
			b.Append(result.TUR);

			return b.ToString();
		}

		/// <summary>
		/// Generates the headers line for a text file.
		/// </summary>
		public static string ToHeaders(this RaldeNor.vw_METCONNECT_RESULTS result)
		{
			// The result argument is not read, so the header is the same for every row. The
			// PointPassFail column holds the possibly substituted marginal text.
			return "ResultKey|PointKey|Ordinal|Description|FSC|Remarks|CardinalPoint|CardinalPointUnit|Reference|ReferenceUnit|Dut|DutUnit|FixedQuantity|FixedQuantityUnit|VariableQuantity|VariableQuantityUnit|" +
				"Error|ErrorUnit|LowerLimit|LowerLimitUnit|UpperLimit|UpperLimitUnit|GuardbandLowerLimit|GuardbandLowerLimitUnit|GuardbandUpperLimit|GuardbandUpperLimitUnit|PointPassFail|ExpandedUncertainty|ExpandedUncertaintyUnit|TestStep|ProcedureTagOrdinal|ProcedureRunId|DutResolution|DutResolutionUnit|TUR";
		}

		/// <summary>
		/// A plain static call, not an extension. Each call creates a new link UID, so calling it
		/// twice for the same group and data record gives two distinct rows.
		/// </summary>
		public static RaldeNor.SecurityGroupFieldLinks ToSecurityGroupFieldLinks(Guid groupID, Guid uciDataUID)
		{
			// Read once so that the add, update and mobile times are all equal.
			DateTime now = DateTime.UtcNow;

			return new RaldeNor.SecurityGroupFieldLinks()
			{
				nUCIDataUID = uciDataUID,
				nSecurityGroupUID = groupID,
				nSecurityGroupFieldLinkUID = Guid.NewGuid(),
				lActive = -1,
				lDeleted = 0,
				lApproved = 0,
				lAdded = 0,
				nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
				nAddUserUID = DefaultRecords.GetDefaultUserUID(),
				tAddTime = now,
				nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
				nUpdateUserUID = DefaultRecords.GetDefaultUserUID(),
				tUpdateTime = now,
				tMobileTime = now,
				tSystemUpdateTime = null,
				nImportUID = null
			};
		}

		/// <summary>
		/// A null or empty name returns null instead of an entity. lSystemGroup is set to -1, the
		/// true value.
		/// </summary>
		public static RaldeNor.SecurityGroup ToSecurityGroup(this string groupName, Guid groupID)
		{
			if (string.IsNullOrEmpty(groupName))
			{
				return null;
			}

			DateTime now = DateTime.UtcNow;

			return new RaldeNor.SecurityGroup()
			{
				cGroupName = groupName,
				nSecurityGroupUID = groupID,
				lSystemGroup = -1,
				lActive = -1,
				lDeleted = 0,
				lApproved = 0,
				lAdded = 0,
				nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
				nAddUserUID = DefaultRecords.GetDefaultUserUID(),
				tAddTime = now,
				nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
				nUpdateUserUID = DefaultRecords.GetDefaultUserUID(),
				tUpdateTime = now,
				tMobileTime = now,
				tSystemUpdateTime = null,
				nImportUID = null
			};
		}

		/// <summary>
		/// Each call gets a fresh member UID, so repeated calls for the same group and user produce
		/// separate membership rows.
		/// </summary>
		public static RaldeNor.SecurityGroupMember ToSecurityGroupMember(Guid groupID, Guid userID)
		{
			DateTime now = DateTime.UtcNow;

			return new RaldeNor.SecurityGroupMember()
			{
				nSecurityGroupMemberUID = Guid.NewGuid(),
				nSecurityGroupUID = groupID,
				nUserUID = userID,
				lActive = -1,
				lDeleted = 0,
				lApproved = 0,
				lAdded = 0,
				nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
				nAddUserUID = DefaultRecords.GetDefaultUserUID(),
				tAddTime = now,
				nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
				nUpdateUserUID = DefaultRecords.GetDefaultUserUID(),
				tUpdateTime = now,
				tMobileTime = now,
				tSystemUpdateTime = null,
				nImportUID = null
			};
		}

		/// <summary>
		/// Active is true only when lActive is exactly -1; a value such as 1 maps to false. Null
		/// names become empty strings, and a missing last login becomes DateTime.MinValue.
		/// </summary>
		public static UserAccount ToUserAccount(this RaldeNor.User user)
		{
			if (user == null)
			{
				return null;
			}

			return new UserAccount()
			{
				ID = user.nUserUID,
				Active = (user.lActive == -1),
				FirstName = user.cFirstName ?? string.Empty,
				LastName = user.cLastName ?? string.Empty,
				UserName = user.cUsername,
				PasswordHash = user.cPassword,
				LastLoginUTC = user.tLastLogin.HasValue ? user.tLastLogin.Value : DateTime.MinValue
			};
		}

		/// <summary>
		/// Copies only the ID and names. Active, PasswordHash and LastLoginUTC keep their
		/// UserAccount defaults.
		/// </summary>
		public static UserAccount ToUserAccount(this RaldeNor.GetSecurityMembersForGroup_Result member)
		{
			if (member == null)
			{
				return null;
			}

			return new UserAccount()
			{
				ID = member.nUserUID,
				FirstName = member.cFirstName ?? string.Empty,
				LastName = member.cLastName ?? string.Empty,
				UserName = member.cUserName
			};
		}

		/// <summary>
		/// Creates a new row with the account's own ID. Unlike the update overload, empty names are
		/// stored as empty strings, not null.
		/// </summary>
		public static RaldeNor.User ToUser(this UserAccount user)
		{
			if (user == null)
			{
				return null;
			}

			DateTime now = DateTime.UtcNow;

			return new RaldeNor.User()
			{
				nUserUID = user.ID,
				lActive = (user.Active) ? -1 : 0,
				cFirstName = user.FirstName,
				cLastName = user.LastName,
				cInitials = user.Initials,
				cUsername = user.UserName,
				cPassword = user.PasswordHash,
				lDeleted = 0,
				lApproved = 0,
				lAdded = 0,
				nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
				nAddUserUID = DefaultRecords.GetDefaultUserUID(),
				tAddTime = now,
				nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
				nUpdateUserUID = DefaultRecords.GetDefaultUserUID(),
				tUpdateTime = now,
				tMobileTime = now,
				tSystemUpdateTime = null,
				nImportUID = null
			};
		}

		/// <summary>
		/// Updates currentUser in place and returns it. A null user returns currentUser unchanged,
		/// and currentUser must be non-null whenever user is. The ID and the add stamps stay
		/// untouched, and only tUpdateTime is refreshed.
		/// </summary>
		public static RaldeNor.User ToUser(this UserAccount user, RaldeNor.User currentUser)
		{
			if (user != null)
			{
				currentUser.lActive = (user.Active) ? -1 : 0;
				// Empty names are stored as null, mirroring the null-to-empty mapping in
				// ToUserAccount.
				currentUser.cFirstName = string.IsNullOrEmpty(user.FirstName) ? null : user.FirstName;
				currentUser.cLastName = string.IsNullOrEmpty(user.LastName) ? null : user.LastName;
				currentUser.cInitials = user.Initials;
				currentUser.cUsername = user.UserName;
				currentUser.cPassword = user.PasswordHash;
				currentUser.tUpdateTime = DateTime.UtcNow;
			}

			return currentUser;
		}

		/// <summary>
		/// int.MinValue marks "no count passed": omitting useCount uses the stored nUseCount, while
		/// passing 3 gives 3. IsReserved compares the raw, untranslated status with a
		/// case-sensitive match. The login time is shown in local time with the current culture's
		/// "G" format.
		/// </summary>
		public static LicenseInUse ToLicenseInUse(this RaldeNor.LicenseDetail license, int useCount = int.MinValue)
		{
			if (license != null)
			{
				return new LicenseInUse()
				{
					ID = license.nLicenseDetailUID,
					Application = license.cApplication,
					Module = license.cModule,
					Workstation = license.cWorkstation,
					UseCount = (useCount == int.MinValue) ? license.nUseCount : useCount,
					Status = L.Instance.__(license.cStatus),
					IsReserved = license.cStatus.Equals("LICENSE_RESERVED"),
					LastLoginString = license.tLoginTime.ToLocalTime().ToString("G")
				};
			}

			return null;
		}

		/// <summary>
		/// Returns the list of PdfData items to print to PDF
		/// </summary>
		public static List<PdfData> ToPdfDataList(this List<RaldeNor.vw_METCONNECT_RESULTS> results)
		{
			// Sorts by Ordinal in ascending order, and OrderBy keeps rows with equal Ordinal in
			// their input order. A null list gives an empty list.
			if (results != null)
			{
				return results.OrderBy(o => o.Ordinal).Select(x => ToPdfData(x)).ToList();
			}

			return new List<PdfData>();
		}

		public static PdfData ToPdfData(this RaldeNor.vw_METCONNECT_RESULTS result)
		{
			if (result == null)
			{
				// A null row yields a PdfData with default values rather than null.
				return new PdfData();
			}

			// Each value-plus-unit field is empty when the value is blank; otherwise it is the
			// trimmed value, a space, and the trimmed unit, so "5.0" with a null unit gives "5.0
			// ". DUT is the exception: a null DutUnit empties it. Status uses the same marginal
			// rule as ToFileLine; any other result is mapped to a key with GetKey and then
			// translated.
			return new PdfData()
			{
				Description = result.Description?.Trim() ?? string.Empty,
				Remarks = result.Remarks?.Trim() ?? string.Empty,
				Reference = string.IsNullOrWhiteSpace(result.Reference) ? string.Empty : result.Reference.Trim() + " " + result.ReferenceUnit?.Trim(),
				DUT = (string.IsNullOrWhiteSpace(result.Dut) || result.DutUnit == null) ? string.Empty : result.Dut.Trim() + " " + result.DutUnit?.Trim(),
				LowerLimit = string.IsNullOrWhiteSpace(result.LowerLimit) ? string.Empty : result.LowerLimit.Trim() + " " + result.LowerLimitUnit?.Trim(),
				UpperLimit = string.IsNullOrWhiteSpace(result.UpperLimit) ? string.Empty : result.UpperLimit.Trim() + " " + result.UpperLimitUnit?.Trim(),
				Uncertainty = string.IsNullOrWhiteSpace(result.ExpandedUncertainty) ? string.Empty : result.ExpandedUncertainty.Trim() + " " + result.ExpandedUncertaintyUnit?.Trim(),
				TUR = result.TUR?.Trim() ?? string.Empty,
				GuardbandLowerLimit = string.IsNullOrWhiteSpace(result.GuardbandLowerLimit) ? string.Empty : result.GuardbandLowerLimit.Trim() + " " + result.GuardbandLowerLimitUnit?.Trim(),
				GuardbandUpperLimit = string.IsNullOrWhiteSpace(result.GuardbandUpperLimit) ? string.Empty : result.GuardbandUpperLimit.Trim() + " " + result.GuardbandUpperLimitUnit?.Trim(),
				FixedQuantity = string.IsNullOrWhiteSpace(result.FixedQuantity) ? string.Empty : result.FixedQuantity.Trim() + " " + result.FixedQuantityUnit?.Trim(),
				VariableQuantity = string.IsNullOrWhiteSpace(result.VariableQuantity) ? string.Empty : result.VariableQuantity.Trim() + " " + result.VariableQuantityUnit?.Trim(),
				Status =
				(string.Compare(result.PointPassFail.Trim(), "Pass", StringComparison.InvariantCultureIgnoreCase) == 0 &&
				result.Condition.Trim().Equals("Marginal") &&
				string.IsNullOrWhiteSpace(result.GuardbandLowerLimit) && string.IsNullOrWhiteSpace(result.GuardbandUpperLimit)) ?
				L.Instance.__("Pass_Marginal") : L.Instance.__(L.Instance.GetKey(result.PointPassFail.Trim()))
			};
		}
	}
}

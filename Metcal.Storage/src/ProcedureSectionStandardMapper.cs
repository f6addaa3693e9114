using System;
using System.Collections.Generic;
using System.Linq;
using Selmetra.Calibration.DataTransfer;

namespace Metcal.Storage
{
    /// <summary>
    /// Collects, for one calibration run, which standards (asset uids) were used in which procedure section
    /// (call sheet result uid). Sections are named by their call sheet result description; a standard used in
    /// the run counts for every section of it.
    /// </summary>
    public sealed class ProcedureSectionStandardMapper
    {
        private readonly Dictionary<string, SectionStandardsDto> _sections = new Dictionary<string, SectionStandardsDto>();
        private readonly Dictionary<string, Guid> _standards = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);

        private ProcedureSectionStandardMapper()
        {
        }

        public static ProcedureSectionStandardMapper Instance { get; } = new ProcedureSectionStandardMapper();

        /// <summary>Records the server uid of the section (call sheet result) with this description.</summary>
        public void UpdateCallSheetResultUid(string sectionName, Guid callSheetResultUid)
        {
            var key = sectionName ?? string.Empty;
            if (!_sections.TryGetValue(key, out var link))
            {
                link = new SectionStandardsDto();
                link.AssetUids.AddRange(_standards.Values.Distinct());
                _sections.Add(key, link);
            }
            link.CallSheetResultUid = callSheetResultUid;
        }

        /// <summary>Records the asset uid of a standard (by its asset number) for every section.</summary>
        public void UpdateAssetUid(string standardNumber, Guid assetUid)
        {
            _standards[standardNumber ?? string.Empty] = assetUid;
            foreach (var link in _sections.Values.Where(l => !l.AssetUids.Contains(assetUid)))
            {
                link.AssetUids.Add(assetUid);
            }
        }

        public SectionStandardsMapperDto GetMappingTransferObject()
        {
            var dto = new SectionStandardsMapperDto();
            dto.Links.AddRange(_sections.Values);
            return dto;
        }
    }
}

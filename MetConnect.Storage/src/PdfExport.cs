/*
 * Reads and writes the export settings JSON and turns a results report into a PDF file. ExportPDF
 * checks its arguments, then builds plain text lines: the title, an asset and work order line, a
 * column header, one line per data row and an optional block of prompt answers. WritePdf cuts
 * those lines into pages and assembles a PDF 1.4 file by hand. It writes the catalog, the page
 * tree, a Courier font and one page plus one content stream per page. It then adds the
 * cross-reference table of byte offsets that readers use to find each object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace MetConnect.Storage
{
    /// <summary>The formats results are exported in.</summary>
    public enum ExportOption
    {
        NONE,
        CSV,
        PDF,
        BOTH
    }

    /// <summary>The export settings the service keeps (as JSON) for all workstations.</summary>
    public class ExportSettings
    {
        /// <summary>
        /// Newtonsoft only sets the properties that are present in the JSON, so missing ones keep
        /// these initial values, and a missing format means no export.
        /// </summary>
        public ExportOption ExportFormat { get; set; } = ExportOption.NONE;
        public bool IncludePromptData { get; set; }
        public string DocumentTitle { get; set; } = string.Empty;
        /// <summary>The stylesheet of the PDF report; empty for none.</summary>
        public string CSSFile { get; set; } = string.Empty;
        /// <summary>The header image of the PDF report; empty for none.</summary>
        public string ImageFile { get; set; } = string.Empty;
    }

    /// <summary>Reads and writes the export settings JSON.</summary>
    public static class ExportHelper
    {
        /// <summary>The settings of the JSON; default settings (no export) for empty or unreadable JSON.</summary>
        public static ExportSettings DeserializeExportSettings(string json)
        {
            // Blank JSON returns the defaults without calling the parser.
            if (string.IsNullOrWhiteSpace(json))
                return new ExportSettings();
            try
            {
                // The JSON text "null" deserializes to null, which is why the defaults are used as
                // a fallback.
                return JsonConvert.DeserializeObject<ExportSettings>(json) ?? new ExportSettings();
            }
            catch (JsonException)
            {
                return new ExportSettings();
            }
        }

        public static string SerializeExportSettings(ExportSettings settings) => JsonConvert.SerializeObject(settings);
    }

    /// <summary>One row of a results PDF: each column as the text printed.</summary>
    public class PdfData
    {
        public string Description { get; set; } = string.Empty;
        public string Remarks { get; set; } = string.Empty;
        public string Reference { get; set; } = string.Empty;
        public string DUT { get; set; } = string.Empty;
        public string LowerLimit { get; set; } = string.Empty;
        public string UpperLimit { get; set; } = string.Empty;
        public string Uncertainty { get; set; } = string.Empty;
        public string TUR { get; set; } = string.Empty;
        public string GuardbandLowerLimit { get; set; } = string.Empty;
        public string GuardbandUpperLimit { get; set; } = string.Empty;
        public string FixedQuantity { get; set; } = string.Empty;
        public string VariableQuantity { get; set; } = string.Empty;
        public string Status { get; set; } = string.Empty;
    }

    /// <summary>One prompt answer printed with the results.</summary>
    public class PromptData
    {
        public string Field { get; set; }
        public string Value { get; set; }
    }

    /// <summary>What a results PDF shows: the rows and, optionally, the prompt answers.</summary>
    public class PdfDTO
    {
        public List<PdfData> Data { get; set; }
        public List<PromptData> Prompt { get; set; }
    }

    public class ExportException : Exception
    {
        public ExportException(string message) : base(message) { }
    }

    /// <summary>
    /// ExportPDF throws this with the missing path as the message.
    /// </summary>
    public class StyleSheetMissingException : Exception
    {
        public StyleSheetMissingException(string message) : base(message) { }
    }

    public class ImageFileMissingException : Exception
    {
        public ImageFileMissingException(string message) : base(message) { }
    }

    /// <summary>Writes a results report as a PDF document (text pages in a monospaced font).</summary>
    public static class PdfExport
    {
        /// <summary>
        /// At a leading of 11 points from y=810, the 60th line sits at 810-59*11 = 161, which is
        /// still inside the 842-point page.
        /// </summary>
        private const int LinesPerPage = 60;

        public static void ExportPDF(PdfDTO dto, string pdfFile, ExportSettings settings, string assetNumber, string workOrderNumber)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            // An empty path means none, but a non-empty path must name an existing file before any
            // output is written.
            if (!string.IsNullOrWhiteSpace(settings.CSSFile) && !File.Exists(settings.CSSFile))
                throw new StyleSheetMissingException(settings.CSSFile);
            if (!string.IsNullOrWhiteSpace(settings.ImageFile) && !File.Exists(settings.ImageFile))
                throw new ImageFileMissingException(settings.ImageFile);

            // Every column is padded on the left to width 30 or 16; a longer value is not cut and
            // pushes the later columns to the right.
            var lines = new List<string>
            {
                settings.DocumentTitle ?? string.Empty,
                $"Asset: {assetNumber}    Work order: {workOrderNumber}",
                string.Empty,
                string.Format(CultureInfo.InvariantCulture, "{0,-30} {1,-16} {2,-16} {3,-16} {4,-16} {5}", "Description", "Reference", "DUT", "Lower limit", "Upper limit", "Status")
            };
            // Only Description, Reference, DUT, the two limits and Status are printed from each
            // row.
            foreach (var row in dto.Data ?? new List<PdfData>())
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0,-30} {1,-16} {2,-16} {3,-16} {4,-16} {5}",
                    row.Description, row.Reference, row.DUT, row.LowerLimit, row.UpperLimit, row.Status));
            // An empty, non-null prompt list still adds the blank separator line.
            if (dto.Prompt != null)
            {
                lines.Add(string.Empty);
                lines.AddRange(dto.Prompt.Select(p => $"{p.Field}: {p.Value}"));
            }

            WritePdf(pdfFile, lines);
        }

        private static void WritePdf(string path, List<string> lines)
        {
            var pages = new List<List<string>>();
            // For example, 125 lines give i = 0, 60 and 120, which makes pages of 60, 60 and 5
            // lines.
            for (int i = 0; i < Math.Max(lines.Count, 1); i += LinesPerPage)
                pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());

            // Objects: 1 catalog, 2 pages, 3 font, then one page + one content object per page.
            var objects = new List<string> { null, null, "<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>" };
            var kids = new List<string>();
            foreach (var page in pages)
            {
                // Selects font F1 at 8 points, starts at (30,810) and sets the leading so that T*
                // after each Tj moves down one line.
                var content = new StringBuilder("BT /F1 8 Tf 30 810 Td 11 TL\n");
                foreach (var line in page)
                    content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
                content.Append("ET");
                // Objects are numbered from 1, so the next object added gets Count+1, and its
                // content stream takes the number after it. On the first page, Count is 3, so the
                // page is object 4 and its contents object 5.
                int pageObj = objects.Count + 1;
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {pageObj + 1} 0 R >>");
                // The Length equals the character count because Escape leaves only ASCII in the
                // text.
                objects.Add($"<< /Length {Encoding.ASCII.GetByteCount(content.ToString())} >>\nstream\n{content}\nendstream");
                kids.Add($"{pageObj} 0 R");
            }
            // Slots 1 and 2 were held by nulls so their numbers were fixed; they are filled now
            // because the Kids list is only complete after the loop.
            objects[0] = "<< /Type /Catalog /Pages 2 0 R >>";
            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids)}] /Count {pages.Count} >>";

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                // The offset is taken before the object is appended, so it points at the object's
                // "n 0 obj" header, as the xref table requires.
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            // Entry 0 heads the free list with generation 65535, and each entry after it is one
            // object in order. The D10 offset and the 5-digit generation keep every entry at the
            // fixed 20-byte width.
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            // startxref gives the byte position of the xref table that was measured just before it
            // was written.
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes(pdf.ToString()));
        }

        private static string Escape(string text)
        {
            // Characters outside 32 to 126 become '?', so "µV" prints as "?V". Backslashes are
            // doubled first so that the backslashes added before parentheses are not doubled
            // again.
            var ascii = new string((text ?? string.Empty).Select(c => c < 32 || c > 126 ? '?' : c).ToArray());
            return ascii.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}

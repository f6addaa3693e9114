/*
 * Calls the static VellaVan migration functions with the values a storage hands them and checks
 * the results. Unit prefixes map to powers of ten and symbols to unit codes; number texts yield a
 * scale, a validated string or a formatted one. The last test sets a French thread culture to show
 * that validation follows the culture passed in.
 */
using System.Globalization;
using Selmetra.Calibration.MigrationFunctions;
using Xunit;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.Vellavan
{
    /// <summary>The migration functions on the values the storages pass them (unit prefix/base unit, number texts).</summary>
    public class MigrationFunctionTests
    {
        [Fact]
        public void UnitPrefixesAndSymbols_GiveTheExponentAndCodeAUnitIsStoredUnder()
        {
            // "m" is -3 and "M" is 6: case matters.
            Assert.Equal(-3, VellaVan.GetConversionFactorExponentFromPrefix("m"));
            Assert.Equal(6, VellaVan.GetConversionFactorExponentFromPrefix("M"));
            // The micro sign U+00B5 gives -6, but the Greek mu U+03BC gives 0, the same as an
            // unknown or empty prefix.
            Assert.Equal(-6, VellaVan.GetConversionFactorExponentFromPrefix("\u00B5"));
            Assert.Equal(1, VellaVan.GetConversionFactorExponentFromPrefix("D"));
            Assert.Equal(0, VellaVan.GetConversionFactorExponentFromPrefix("\u03BC"));
            Assert.Equal(0, VellaVan.GetConversionFactorExponentFromPrefix(""));
            // The code is the symbol's character; a null symbol gives 0 rather than throwing.
            Assert.Equal('V', VellaVan.GetUnitCode("V"));
            Assert.Equal(0, VellaVan.GetUnitCode(null));
        }

        [Fact]
        public void NumberTexts_GiveTheirScaleAndAreValidatedAndFormatted()
        {
            // The scale counts the digits after the separator: "10.002" gives 3, and a whole
            // number gives 0.
            Assert.Equal(3, VellaVan.GetScaleFromNumberString("10.002", ".", false));
            Assert.Equal(0, VellaVan.GetScaleFromNumberString("42", ".", false));
            Assert.Equal(1001, VellaVan.GetScaleFromNumberString("1.5E+03", ".", false));
            Assert.Equal(-1, VellaVan.GetScaleFromNumberString("-9999", ".", true));
            // Text that is blank, or "-9999" with the last argument true, gives -1.
            Assert.Equal(-1, VellaVan.GetScaleFromNumberString(" ", ".", false));

            Assert.Equal("12.5", VellaVan.ValidateNumberString("12.5", CultureInfo.InvariantCulture));
            // In the invariant culture a thousands separator or a second decimal point makes the
            // text invalid.
            Assert.Equal(VellaVan.InvalidNumberString, VellaVan.ValidateNumberString("1,234.5", CultureInfo.InvariantCulture));
            Assert.Equal(VellaVan.InvalidNumberString, VellaVan.ValidateNumberString("1.2.3", CultureInfo.InvariantCulture));
            // Six significant digits round 5.1234581 to 5.12346, with a three-digit exponent.
            Assert.Equal("5.12346E+000", VellaVan.GetFormattedValueBySignificantDigits(5.1234581, 6, CultureInfo.InvariantCulture));
            Assert.Equal(string.Empty, VellaVan.GetFormattedValueBySignificantDigits(null, 6, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void NumberText_IsValidatedInTheRequestedCulture_NotTheThreadCulture()
        {
            // The French thread culture uses a comma as its decimal separator; the result shows
            // the invariant culture passed in is the one applied.
            InCulture(new CultureInfo("fr-FR"), () =>
                Assert.Equal("12.5", VellaVan.ValidateNumberString("12.5", CultureInfo.InvariantCulture)));
        }
    }
}

/*
 * Numeric display settings with Length defaulting to 32; the type has no behavior of its own.
 */
namespace Selmetra.Calibration.Metcal.Prompts
{
    public class NumericFormat : IFormat
    {
        public int Precision    { get; set; }
        public int Scope        { get; set; }
        public int Length       { get; set; } = Constants.DEFAULT_FIELD_LENGTH;
        public bool IsExponential  { get; set; }

        public NumericFormat() : base()
        {
        }
    }
}

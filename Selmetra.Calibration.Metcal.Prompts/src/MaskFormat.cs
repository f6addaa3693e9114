/*
 * Holds an entry mask as plain text and has no behavior of its own.
 */
namespace Selmetra.Calibration.Metcal.Prompts
{
    public class MaskFormat : IFormat
    {
        public string EntryMask  { get; set; }

        public MaskFormat() : base()
        {
        }
    }
}

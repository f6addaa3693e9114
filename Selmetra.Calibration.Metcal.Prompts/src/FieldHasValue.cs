namespace Selmetra.Calibration.Metcal.Prompts
{
    // HasValue of IField for the field kinds whose answer is a nullable value: null means
    // no answer yet (see the Value comments of each class).
    public partial class BooleanField
    {
        public bool HasValue()
        {
            return this.Value.HasValue;
        }
    }

    public partial class DateField
    {
        public bool HasValue()
        {
            return this.Value.HasValue;
        }
    }

    public partial class NumericField
    {
        public bool HasValue()
        {
            return this.Value.HasValue;
        }
    }

    public partial class NumericRangeField
    {
        public bool HasValue()
        {
            return this.Value.HasValue;
        }
    }
}

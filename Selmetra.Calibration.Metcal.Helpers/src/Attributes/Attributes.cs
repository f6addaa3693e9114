namespace Selmetra.Calibration.Metcal.Attributes
{
    using System;

    /// <summary>
    /// Used to hide a column in the PointEx result datagrids if not used globally by the entire Run or WorkOrder.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HideColumnAttribute : Attribute
    {
    }

    /// <summary>
    /// Used for serialization and deserialization purpose as part of PEx Result Persistence
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NullableDoubleAttribute : Attribute
    {
    }

    /// <summary>
    /// Used for serialization and deserialization purpose as part of PEx Result Persistence
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PointExLogicalsTableAttribute : Attribute
    {
    }

    /// <summary>
    /// Used for serialization and deserialization purpose as part of PEx Result Persistence
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PointExNumericsTableAttribute : Attribute
    {
    }

    /// <summary>
    /// Used for serialization and deserialization purpose as part of PEx Result Persistence
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PointExStringsTableAttribute : Attribute
    {
    }
}

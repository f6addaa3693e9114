namespace Selmetra.Calibration.Metcal.Attributes
{
    using System;

    /// <summary>
    /// Shows the column in the result datagrids but does not let the user edit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ReadOnlyColumnAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a result column stored in the points table (PEx Result Persistence).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PointsTableAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a result column stored in the point statistics table (PEx Result Persistence).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PointStatisticsTableAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a result column stored in the point tolerances table (PEx Result Persistence).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PointTolerancesTableAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a result column stored in the point uncertainties table (PEx Result Persistence).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PointUncertaintiesTableAttribute : Attribute
    {
    }
}

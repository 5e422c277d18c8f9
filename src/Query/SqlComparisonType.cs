using System;
namespace Utility.Query
{
    /// <summary>
    /// Comparison Types used in building Query based on Parameters
    /// </summary>
    public enum SqlComparisonType
    {
        /// <summary>
        /// Ordinal values follow declaration order, so inserting members shifts later values.
        /// </summary>
        Equals,
        StartsWith,
        EndsWith,
        Contains,
        Like
    }
}

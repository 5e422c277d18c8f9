using System;

namespace Utility.Query
{
    /// <summary>
    /// Expression constants to be used with the various extension methods added
    /// to the StringBuilder Extension class.  Includes in, not in, equals, not equals
    /// and many other methods for conditional logic and simple code saving
    /// </summary>
    [CLSCompliant(true)]
    public enum StringBuilderExpression
    {
        /// <summary>
        /// Values are explicit and start at one, so zero matches no member; keep existing numbers
        /// when adding expressions.
        /// </summary>
        Append = 1,
        AppendEquals = 2,
        AppendNotEquals = 3,
        AppendIn = 4,
        AppendNotIn = 5,
        AppendInQuery = 6,
        AppendNotInQuery = 7,
        /// <summary>
        /// Range takes two bounds, unlike the single-value comparisons that follow.
        /// </summary>
        AppendRange = 8,
        /// <summary>
        /// The null tests take no value operand.
        /// </summary>
        AppendIsNull = 9,
        AppendIsNotNull = 10,
        AppendGreaterThan = 11,
        AppendGreaterThanOrEqual = 12,
        AppendLessThan = 13,
        AppendLessThanOrEqual = 14
    }
}

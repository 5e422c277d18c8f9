namespace Utility.Query
{
    /// <summary>
    /// Interface that defines what an object has to be to be used as a filter parameter collection.
    /// </summary>
    public interface IFilterParameterCollection 
    {
        /// <summary>
        /// Returns the parameters an implementing object contributes when a query filter is built.
        /// </summary>
        SqlFilterParameterCollection GetParameters();
	}
}

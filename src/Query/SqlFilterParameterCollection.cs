using System.Collections.Generic;
using System.Data.SqlClient;

namespace Utility.Query
{
    /// <summary>
    /// The collection of parameters that an IFilterParameterCollection hands back when a query filter is built.
    /// </summary>
    public class SqlFilterParameterCollection : List<SqlParameter>
    {
    }
}

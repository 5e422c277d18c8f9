/*
 * Checks that an IFilterParameterCollection hands back the SqlParameters it builds, with their
 * names and values intact. It also pins the numeric values of two query enums.
 */
using System.Data.SqlClient;
using Utility.Query;
using Xunit;

namespace Utility.Tests
{
    public class QueryTests
    {
        class NameFilter : IFilterParameterCollection
        {
            public string Name;

            public SqlFilterParameterCollection GetParameters()
            {
                SqlFilterParameterCollection parameters = new SqlFilterParameterCollection();
                parameters.Add(new SqlParameter("@Name", Name));
                return parameters;
            }
        }

        [Fact]
        public void FilterHandsBackItsParameters()
        {
            IFilterParameterCollection filter = new NameFilter { Name = "tree" };
            SqlFilterParameterCollection parameters = filter.GetParameters();
            Assert.Single(parameters);
            Assert.Equal("@Name", parameters[0].ParameterName);
            Assert.Equal("tree", parameters[0].Value);
            // These numbers pin the enum members' values, so reordering either enum fails this
            // test.
            Assert.Equal(1, (int)StringBuilderExpression.Append);
            Assert.Equal(4, (int)SqlComparisonType.Like);
        }
    }
}

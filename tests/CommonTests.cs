/*
 * Checks the Common helpers that turn a flat parent/child category table into an indented tree and
 * that copy the rows a filter selects. One small table feeds every test. The expected outputs fix
 * the visit order and the prefix each depth gets.
 */
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using Utility;
using Xunit;

namespace Utility.Tests
{
    public class CommonTests
    {
        // Two roots (1, 4); 1 has child 2, which has child 3.
        static DataTable Categories()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("ParentID", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            // Rows go in as 1, 4, 2, 3, so a result ordered 1, 2, 3, 4 can only come from a
            // depth-first walk, not from row order.
            dt.Rows.Add(1, 0, "A");
            dt.Rows.Add(4, 0, "D");
            dt.Rows.Add(2, 1, "B");
            dt.Rows.Add(3, 2, "C");
            return dt;
        }

        [Fact]
        public void MakeTreeFillsDropDownListDepthFirst()
        {
            DropDownList list = new DropDownList();
            // Depth 0 puts one full-width space before the symbol and each level down adds one
            // more, so C, two levels below A, gets three.
            Common.MakeTree(Categories(), "ParentID", "0", "ID", "Name", list, "+", 0);
            Assert.Equal(new[] { "　+A", "　　+B", "　　　+C", "　+D" }, list.Items.Cast<ListItem>().Select(x => x.Text));
            Assert.Equal(new[] { "1", "2", "3", "4" }, list.Items.Cast<ListItem>().Select(x => x.Value));

            list = new DropDownList();
            Common.MakeTree(Categories(), "ParentID", "2", "ID", "Name", list, "", 0);
            // Starting from parent 2 lists only C, at depth 0, and an empty symbol is expected to
            // come out as ├.
            Assert.Equal("　├C", list.Items[0].Text);
        }

        [Fact]
        public void MakeTreeFillsDataTableDepthFirst()
        {
            DataTable source = Categories();
            // Clone supplies an empty table with the source's columns; Name receives the prefixed
            // text while ID keeps the original value.
            DataTable tree = Common.MakeTree(source, "ParentID", "0", "ID", "Name", source.Clone(), "", 0);
            Assert.Equal(new[] { "　├A", "　　├B", "　　　├C", "　├D" }, tree.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
            Assert.Equal(new[] { 1, 2, 3, 4 }, tree.Rows.Cast<DataRow>().Select(r => (int)r["ID"]));
        }

        [Fact]
        public void GetNewDataTableCopiesMatchingRows()
        {
            DataTable dt = Categories();
            DataTable children = Common.GetNewDataTable(dt, "ParentID > 0");
            Assert.Equal(new[] { "B", "C" }, children.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
            // The source row still reads B after the copy is changed, so the result holds copies
            // rather than the source rows.
            children.Rows[0]["Name"] = "changed";
            Assert.Equal("B", dt.Rows[2]["Name"]);
            // An empty filter selects all four rows.
            Assert.Equal(4, Common.GetNewDataTable(dt, "").Rows.Count);
        }
    }
}

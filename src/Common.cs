/*
 * Turns a flat DataTable in which each row names its parent by key into an indented list ordered
 * depth-first. One overload adds ListItems to a DropDownList; the other copies the rows into a
 * second DataTable. Both start from the rows whose parent column equals a given value and then
 * recurse on each row's key, so every child directly follows its parent. A separate helper copies
 * the rows matching a filter expression into a new table with the same schema.
 */
using System.Web.UI.WebControls;
using System.Data;

namespace Utility
{
    public class Common
    {
        /// <summary>
        /// 给DropDownList绑定层级结构的数据
        /// </summary>
        /// <param name="dtNodeSets">数据源</param>
        /// <param name="strParentColumn">父节点的字段名</param>
        /// <param name="strRootValue">根节点的值,这个根节点指的是在Combbox中第一个显示的节点，1.0.0.2改为"=''"</param>
        /// <param name="strIndexColumn">主键列名(CategoryID)</param>
        /// <param name="strTextColumn">TextField要显示的字段(CategoryName)</param>
        /// <param name="drpBind">需要绑定的</param>
        /// <param name="strSep">前缀符号(╋)</param>
        /// <param name="i">缩计(从0开始)</param>
        public static void MakeTree(
            DataTable dtNodeSets,
            string strParentColumn,
            string strRootValue,
            string strIndexColumn,
            string strTextColumn,
            DropDownList drpBind, string strSep,
            int i)
        {
            // Depth grows by one per level, so a caller passing 0 indents top rows by one
            // full-width space, their children by two, and so on.
            i += 1;
            strSep = strSep == string.Empty ? "├" : strSep;
            DataView dv = new DataView(dtNodeSets);
            // The filter is raw expression text with the value inserted as written, so parent
            // column ParentID and value 3 give "ParentID=3". Parent links must not form a cycle,
            // or the recursion never ends.
            dv.RowFilter = strParentColumn + "=" + strRootValue;

            string strInitSpace = "";
            for (int j = 0; j < i; j++)
                strInitSpace += "　";

            foreach (DataRowView drv in dv)
            {
                ListItem item = new ListItem(strInitSpace + strSep + drv[strTextColumn].ToString(), drv[strIndexColumn].ToString());
                drpBind.Items.Add(item);
                // Recursing before moving to the next sibling places each subtree directly below
                // its parent item.
                MakeTree(dtNodeSets, strParentColumn, drv[strIndexColumn].ToString(), strIndexColumn,
                strTextColumn, drpBind, strSep, i);
            }
            i -= 1;
        }



        /// <summary>
        /// 给DataTable绑定层级结构的数据
        /// </summary>
        /// <param name="dtNodeSets">数据源</param>
        /// <param name="strParentColumn">父节点的字段名</param>
        /// <param name="strRootValue">根节点的值,这个根节点指的是在Combbox中第一个显示的节点，1.0.0.2改为"=''"</param>
        /// <param name="strIndexColumn">主键列名(CategoryID)</param>
        /// <param name="strTextColumn">TextField要显示的字段(CategoryName)</param>
        /// <param name="drpBind">需要绑定的</param>
        /// <param name="strSep">前缀符号(╋)</param>
        /// <param name="i">缩计(从0开始)</param>
        public static DataTable MakeTree(
            DataTable dtNodeSets,
            string strParentColumn,
            string strRootValue,
            string strIndexColumn,
            string strTextColumn,
            DataTable drpBind, string strSep,
            int i)
        {
            i += 1;
            strSep = strSep == string.Empty ? "├" : strSep;
            DataView dv = new DataView(dtNodeSets);
            dv.RowFilter = strParentColumn + "=" + strRootValue;

            string strInitSpace = "";
            for (int j = 0; j < i; j++)
                strInitSpace += "　";

            foreach (DataRowView drv in dv)
            {
                // The prefixed text is written into the source row through the view, so dtNodeSets
                // itself is changed, and the import then copies that prefixed value.
                drv[strTextColumn] = strInitSpace + strSep + drv[strTextColumn].ToString();
                // ImportRow matches columns by name, so drpBind needs the source's column layout;
                // the same table object is returned so calls can be chained.
                drpBind.ImportRow(drv.Row);
                MakeTree(dtNodeSets, strParentColumn, drv[strIndexColumn].ToString(), strIndexColumn,
                strTextColumn, drpBind, strSep, i);
            }
            i -= 1;
            return drpBind;
        }


        #region dataTable筛选方法

        /// <summary>
        /// 获取符合指定条件的DataTable。
        /// </summary>
        /// <param name="dt">需要筛选的DataTable</param>
        /// <param name="condition">sql语句的where条件</param>
        public static DataTable GetNewDataTable(DataTable dt, string condition)
        {
            // Clone copies only the schema, so the result starts empty and shares no rows with dt;
            // ImportRow then copies each matched row's values and row state.
            DataTable newdt = dt.Clone();
            DataRow[] rows = dt.Select(condition);
            for (int i = 0; i < rows.Length; i++)
            {
                newdt.ImportRow(rows[i]);
            }
            return newdt;
        }
        #endregion

    }



}

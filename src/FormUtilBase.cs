/*
 * Attaches handlers to a FormView that turn empty field values into null just before an insert or
 * an update reaches its data source. Each call adds one more handler and nothing removes it, so
 * calling twice registers the handler twice, which only repeats the same conversion.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Utility
{
    /// <summary>
    /// Web用户控件共用的routines
    /// </summary>
    [CLSCompliant(true)]
    public class FormUtilBase
    {

        #region 静态成员

        /// <summary>
        /// 控件缓存键
        /// </summary>
        private static readonly string ControlCacheKey = "ControlCache";


        #endregion 静态成员

        #region 静态方法

        #region FormView
        /// <summary>
        /// 为formView增加ItemInserting事件
        /// </summary>
        /// <param name="formView"></param>
        public static void GetDefaultValueItemInserting(FormView formView)
        {
            formView.ItemInserting += new FormViewInsertEventHandler(
                (sender, e) =>
                {
                    // The keys are copied into a list first because assigning to e.Values while
                    // enumerating its own Keys would invalidate the enumerator and throw.
                    foreach (object key in new System.Collections.ArrayList(e.Values.Keys))
                    {
                        // Only null and "" are cleared: a blank text box value "" becomes null,
                        // while " " is kept as it is.
                        if (e.Values[key] == null || string.IsNullOrEmpty(e.Values[key].ToString()))
                        {
                            e.Values[key] = null;
                        }
                    }
                }
                );
        }

        /// <summary>
        /// 为formView增加ItemUpdating事件
        /// </summary>
        /// <param name="formView"></param>
        public static void GetDefaultValueItemUpdating(FormView formView)
        {
            formView.ItemUpdating += new FormViewUpdateEventHandler(
                (sender, e) =>
                {
                    // Only NewValues is rewritten; OldValues and Keys reach the data source
                    // unchanged.
                    foreach (object key in new System.Collections.ArrayList(e.NewValues.Keys))
                    {
                        if (e.NewValues[key] == null || string.IsNullOrEmpty(e.NewValues[key].ToString()))
                        {
                            e.NewValues[key] = null;
                        }
                    }
                }
                );
        }

        #endregion FormView


        #endregion 静态方法

    }

}

/*
 * Produces opening and closing div tags as strings for a page layout laid out by data-options
 * regions (north for search and edit headers, center for lists and edit bodies). The opening
 * methods return only "<div ...>", so each one needs a matching QPEnd or DivEnd. QPSeach, QPEdit
 * and QPEditMain also store a panelType in TempData under "panelType", replacing any earlier
 * value, for other code to read later in the request. QPEditFor puts these together: the QPEdit
 * opener, a table of label and input cells built by reflection over the model, QPEnd, and then the
 * hidden inputs after the closed div.
 */
using System.Linq;
using System.Text;
using ObnoTo.WebUI;
using ObnoTo.WebUI.Attribute;
using ObnoTo.Common.MLanguage;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 整体layout
    /// </summary>
    public static class QPanel
    {
        /// <summary>
        /// Last fallback title, used when neither the caller nor the language lookup supplies one.
        /// </summary>
        private static string SeachTitle = "查询条件";

        /// <summary>
        /// 查询条件，搜索
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <param name="height">元素默认高度</param>
        /// <returns></returns> 
        public static string QPSeach(this HtmlHelper htmlHelper, int height, bool split)
        {
            // An empty title here is resolved later to the localized title or the built-in
            // fallback.
            return QPSeach(htmlHelper, height, split, "");
        }

        /// <summary>
        /// 查询条件，搜索
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <param name="height">元素默认高度</param>
        /// <returns></returns> 
        public static string QPSeach(this HtmlHelper htmlHelper, int height, bool split, string title)
        {
            try
            {
                //先移除原有的值 
                if (0 < htmlHelper.ViewContext.TempData.Where(p => p.Key == "panelType").Count())
                {
                    htmlHelper.ViewContext.TempData.Remove("panelType");
                }
                htmlHelper.ViewContext.TempData.Add("panelType", panelType.Seach);

                StringBuilder sb = new StringBuilder("<div");

                // Title order: the caller's title, then the language item "SEARCHTITLE"
                // (GetLanguageLabel upper-cases the key), then SeachTitle.
                if (string.IsNullOrEmpty(title))
                {
                    title = GetLanguageLabel("SearchTitle");
                }
                if (string.IsNullOrEmpty(title))
                {
                    title = SeachTitle;
                }
                sb.AppendFormat(" title=\"{0}\"", title);

                // The search panel sits in the north region; the split attribute is written only
                // when split is true.
                sb.Append(" data-options=\"region:'north',border:false\"");
                if (split)
                {
                    sb.Append(" split=\"true\"");
                }
                // Height 120 gives style="height:120px;padding:10px". Zero or less leaves out the
                // whole style, padding included.
                if (height > 0)
                {
                    sb.AppendFormat(" style=\"height:{0}px;padding:10px\"", height.ToString());
                }
                sb.Append(">");
                return sb.ToString();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 默认布局
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <returns></returns> 
        public static string QPEmpty(this HtmlHelper htmlHelper, string Title)
        {
            try
            {

                // Unlike the edit and search openers, this center panel leaves TempData untouched.
                StringBuilder sb = new StringBuilder("<div");
                if (!string.IsNullOrEmpty(Title))
                {
                    sb.AppendFormat(" title=\"{0}\"", Title);
                }
                sb.Append(" data-options=\"region:'center',border:false\"");
                sb.Append(" >");
                return sb.ToString();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 编辑界面panel,panel区域是属于center
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <returns></returns>
        public static string QPEdit(this HtmlHelper htmlHelper)
        {
            // Passing null makes the stored panelType fall back to panelType.Empty.
            return QPEdit(htmlHelper, string.Empty, null);

        }

        /// <summary>
        /// 编辑界面panel,panel区域是属于center
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <returns></returns>
        public static string QPEdit(this HtmlHelper htmlHelper, panelType paneltype)
        {
            return QPEdit(htmlHelper, string.Empty, paneltype);

        }

        /// <summary>
        /// 编辑界面panel,panel区域是属于center
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <returns></returns>
        public static string QPEdit(this HtmlHelper htmlHelper, string Title, panelType? paneltype)
        {

            try
            {
                //先移除原有的值
                if (0 < htmlHelper.ViewContext.TempData.Where(p => p.Key == "panelType").Count())
                {
                    htmlHelper.ViewContext.TempData.Remove("panelType");
                }
                // A null paneltype is stored as panelType.Empty; otherwise the given value is
                // stored.
                htmlHelper.ViewContext.TempData.Add("panelType",
                    paneltype == null ? panelType.Empty : paneltype);
                StringBuilder sb = new StringBuilder("<div");
                // The id is fixed, so two edit panels on one page would share "EditPanel".
                sb.Append(" id=\"EditPanel\"");
                if (!string.IsNullOrEmpty(Title))
                {
                    sb.AppendFormat(" title=\"{0}\"", Title);
                }
                sb.Append(" data-options=\"region:'center',border:false\"");
                sb.Append(" >");
                return sb.ToString();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 编辑界面panel,panel区域是属于center
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <param name="height">元素默认高度</param>
        /// <returns></returns>
        public static string QPEditMain(this HtmlHelper htmlHelper, int height)
        {
            return QPEditMain(htmlHelper, string.Empty, height, null);

        }

        /// <summary>
        /// 编辑界面panel,panel区域是属于center
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <param name="height">元素默认高度</param>
        /// <returns></returns>
        public static string QPEditMain(this HtmlHelper htmlHelper, int height, panelType paneltype)
        {
            return QPEditMain(htmlHelper, string.Empty, height, paneltype);

        }

        /// <summary>
        /// 编辑界面panel,panel区域是属于center
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <param name="height">元素默认高度</param>
        /// <returns></returns>
        public static string QPEditMain(this HtmlHelper htmlHelper, string Title, int height, panelType? paneltype)
        {

            try
            {
                //先移除原有的值
                if (0 < htmlHelper.ViewContext.TempData.Where(p => p.Key == "panelType").Count())
                {
                    htmlHelper.ViewContext.TempData.Remove("panelType");
                }
                htmlHelper.ViewContext.TempData.Add("panelType",
                    paneltype == null ? panelType.Empty : paneltype);
                StringBuilder sb = new StringBuilder("<div");
                sb.Append(" id=\"EditMainPanel\"");
                // This panel takes the north region, with split written as false and its own fixed
                // id "EditMainPanel". Height follows the same rule as QPSeach.
                sb.Append(" split=\"false\"");
                if (!string.IsNullOrEmpty(Title))
                {
                    sb.AppendFormat(" title=\"{0}\"", Title);
                }
                sb.Append(" data-options=\"region:'north',border:false\"");
                if (height > 0)
                {
                    sb.AppendFormat(" style=\"height:{0}px;padding:10px\"", height.ToString());
                }
                sb.Append(" >");
                return sb.ToString();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 编辑界面,绑定model 
        /// </summary>
        /// <param name="htmlHelper">Html扩展对象</param>
        /// <param name="model">元素对象</param>
        /// <returns></returns>
        public static string QPEditFor<TModel>(this HtmlHelper<TModel> htmlHelper, TModel model, int columnCount, panelType paneltype)
        {

            // Opening through QPEdit also records paneltype in TempData before the table is built.
            StringBuilder panelSb = new StringBuilder(QPEdit(htmlHelper, paneltype));
            StringBuilder hiddenSb = new StringBuilder();
            panelSb.AppendLine();
            TagBuilder masterTable = new TagBuilder("table");
            masterTable.MergeAttribute("id", "editTable");
            StringBuilder userSb = new StringBuilder();

            Type thisTy = typeof(TModel);
            // icount is the 1-based cell position in the current row, and allcount counts every
            // property shown in the table. Because both are used with %, columnCount must be at
            // least 1.
            int icount = 1;
            int allcount = 0;
            StringBuilder blockSb = new StringBuilder();
            // Fields appear in the order GetProperties returns them.
            foreach (System.Reflection.PropertyInfo item in thisTy.GetProperties())
            {
                #region 反射获取数据  
                string name = item.Name;
                string value = string.Empty;

                // A null property value is rendered as an empty string.
                object obj = item.GetValue(model, null);
                if (obj != null)
                {
                    value = obj.ToString();
                }
                #endregion

                #region 反射输入属性
                // A property marked hidden goes into hiddenSb and skips the table through
                // continue, so it never counts toward a column even if it also has HTMLInput.
                object[] hiddenattrs = item.GetCustomAttributes(typeof(InputTypeAttribute), true);
                if (hiddenattrs.Length > 0)
                {
                    InputTypeAttribute typeAttribute = (InputTypeAttribute)hiddenattrs[0];
                    if (typeAttribute.DataType == inputType.hidden)
                    {
                        hiddenSb.AppendLine(QMHTMLInput.QC(htmlHelper, name, value));
                        continue;
                    }

                }

                // Only properties with an HTMLInput attribute get a th/td pair; properties with
                // neither attribute are left out.
                object[] userattrs = item.GetCustomAttributes(typeof(HTMLInput), true);
                if (userattrs.Length != 0)
                {
                    allcount = allcount + 1;
                    TagBuilder thTagBuilder = new TagBuilder("th");
                    TagBuilder tdTagBuilder = new TagBuilder("td");

                    thTagBuilder.InnerHtml = QMEncode.QV(htmlHelper, item);
                    tdTagBuilder.InnerHtml = QMHTMLInput.QC(htmlHelper, name, value);
                    blockSb.Append(thTagBuilder.ToString() + tdTagBuilder.ToString());
                    // With columnCount 2, the second field makes icount 2, so the row is closed.
                    // icount is reset to 0 and then raised to 1 for the next row.
                    if (icount % columnCount == 0)
                    {
                        TagBuilder trTagBuilder = new TagBuilder("tr");
                        trTagBuilder.InnerHtml = blockSb.ToString();
                        userSb.AppendLine(trTagBuilder.ToString());

                        //还原
                        blockSb = new StringBuilder();
                        icount = 0;
                    }
                    icount = icount + 1;
                }
                #endregion
            }

            // A partly filled last row is padded with empty pairs. With 5 fields and columnCount
            // 2, ilast is 1, so one "<th></th><td></td>" is added. blockSb is non-empty only when
            // allcount is not a multiple of columnCount, so ilast is never 0 here.
            if (!string.IsNullOrEmpty(blockSb.ToString()))
            {
                int ilast = allcount % columnCount;
                TagBuilder trTagBuilder = new TagBuilder("tr");
                trTagBuilder.InnerHtml = blockSb.ToString();
                string emptyDest = "<th></th><td></td>";
                for (int ic = 0; ic < columnCount - ilast; ic++)
                {
                    trTagBuilder.InnerHtml += emptyDest;
                }
                userSb.AppendLine(trTagBuilder.ToString());

                //还原
                blockSb = new StringBuilder();
            }

            masterTable.InnerHtml = userSb.ToString();
            panelSb.AppendLine(masterTable.ToString());
            // The panel div is closed before the hidden inputs are added, so they end up after the
            // panel rather than inside it.
            panelSb.AppendLine(QPEnd(htmlHelper));

            if (hiddenSb.Length > 0)
            {
                //单独处理hidden对象
                panelSb.AppendLine(hiddenSb.ToString());
            }

            return panelSb.ToString();
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="htmlHelper">html帮助工具对象</param>
        /// <returns></returns>
        public static string QPList(this HtmlHelper htmlHelper)
        {
            try
            {

                // A center panel with overflow hidden; it does not touch TempData.
                StringBuilder sb = new StringBuilder("<div ");
                sb.Append(" data-options=\"region:'center',border:false\"");
                sb.Append(" style=\"overflow:hidden;\"");
                sb.Append(" >");
                return sb.ToString();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// QP结束标识
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <returns></returns>
        public static string QPEnd(this HtmlHelper htmlHelper)
        {
            try
            {
                // QPEnd and DivEnd both return the same closing tag.
                return DivEnd(htmlHelper);
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// panel结束标志
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <returns></returns>
        public static string DivEnd(this HtmlHelper htmlHelper)
        {
            try
            {
                return "</div>";
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private static string GetLanguageLabel(string labelID)
        {
            // With no language instance this returns an empty string, which lets QPSeach fall back
            // to SeachTitle.
            if (LanguageHelper.Instance == null)
            {
                return "";
            }

            // The key is upper-cased first, so "SearchTitle" is looked up as "SEARCHTITLE".
            return LanguageHelper.Instance.Language.GetItem(labelID.ToUpper());
        }
    }
}

/*
 * Writes the opening and closing div tags of an EasyUI tab panel as plain strings. QTab or
 * QTabItem opens a panel with an encoded title and caching off, and QTabItemEnd closes it. Each
 * opening call must therefore be matched by one closing call.
 */
using System.Linq;
using System.Web.Mvc;
namespace System.Web.Mvc.Html
{
    public static class QTabUI
    {
        /// <summary>
        /// 使用Easyui中的Panket-tab控件
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="Title"></param>
        /// <returns></returns>
        public static string QTab(this HtmlHelper htmlHelper,string Title)
        {
            string template = @"<div title=""{0}"" cache=""false"" >";
            
            // HtmlAttributeEncode escapes quotes, so a title such as A"B becomes A&quot;B and
            // cannot end the attribute early.
            return string.Format(template, HttpUtility.HtmlAttributeEncode(Title));
        }
        public static string QTabItem(this HtmlHelper htmlHelper, string Title)
        {
            string template = @"<div title=""{0}"" cache=""false"" >";
            return string.Format(template, HttpUtility.HtmlAttributeEncode(Title));
        }
        /// <summary>
        ///easyui 的tapItem插件的结果，添加div的结束标签。
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="Title"></param>
        /// <returns></returns>
        public static string QTabItemEnd(this HtmlHelper htmlHelper, string Title)
        {
            // Razor encodes plain strings written with @, so these results must be written raw to
            // render as tags.
            return DivEnd(htmlHelper);
        }
        private static string DivEnd(this HtmlHelper htmlHelper)
        {
            try
            {
                return "</div>";
            }
            catch
            {
                throw;
            }
        }
    }
}

/*
 * Writes an empty table and a script that turns it into an EasyUI property grid loaded from a JSON
 * URL, grouped, with no header and no scrollbar space. It also defines a page function, named
 * getProGridID followed by the grid name, that reads the rows back as one string.
 */
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Web;
using System.Linq.Expressions;
using ObnoTo.WebUI.Util;
using ObnoTo.WebUI.Attribute;
namespace System.Web.Mvc.Html
{
    public static class QPropertyGrid
    {
        /// <summary>
        /// 系统配置专用（已废弃）
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="PropertyGridName"></param>
        /// <param name="josnUrl"></param>
        /// <returns></returns>
        public static string QPropertyGridView(this HtmlHelper htmlHelper, string PropertyGridName,string josnUrl)
        {
            StringBuilder sb = new StringBuilder();
            // PropertyGridName is inserted raw as the element id and into a function name, so it
            // must be valid in both places.
            sb.Append(string.Format("<table id=\"{0}\" style=\"width:380px;\"></table>", PropertyGridName));
            sb.AppendLine();
            sb.AppendLine("<script> ");
            sb.AppendLine("$(function(){ ");
            sb.AppendFormat("	$('#{0}').propertygrid( ", PropertyGridName);
            sb.AppendLine("{ ");
            sb.AppendLine(string.Format("url: '{0}' ,",josnUrl));
            sb.AppendLine("showGroup: true,");
            sb.AppendLine("scrollbarSize: 0,");
            sb.AppendLine("showHeader:false");
            sb.AppendLine("});");
            sb.AppendLine(" });");
            sb.AppendLine("  function getProGridID" + PropertyGridName + "(){ ");
            sb.AppendLine(string.Format("  var PGIds = $('#{0}').propertygrid('getRows'); ", PropertyGridName));
            sb.AppendLine("  var s = ''; ");
            sb.AppendLine("  for(var i=0; i<PGIds.length; i++){ ");
            // Rows are joined as PowerID;value with colons between them; rows 1/a and 2/b give
            // 1;a:2;b, and no rows give an empty string.
            sb.AppendLine("  	if (s != '') s += ':'; ");
            sb.AppendLine("  	s += PGIds[i].PowerID+';'+PGIds[i].value; ");
            sb.AppendLine("  } ");
            sb.AppendLine("  return s; ");
            sb.AppendLine("  } ");
            sb.AppendLine("</script>");
            return sb.ToString();
        }

    }
}

/*
 * Renders a group of checkbox inputs that share one form name, as HTML tables, from either a
 * dictionary or a SelectListItem sequence. The dictionary overloads convert their items to
 * SelectListItems, and every overload ends in the last one, which builds the markup by string
 * concatenation. strType picks the layout: 'S' gives each checkbox its own one-cell table, any
 * other value lays them out intColumns per row, and only 'H' adds a fixed-size scrolling box
 * around a single table.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// Checkbox列表
    /// </summary>
    public static class QCheckBoxList
    {
        public static MvcHtmlString CheckBoxList(this HtmlHelper helper, string name, IDictionary<string, string> items, string strType, int intColumns)
        {
            return CheckBoxList(helper, name, items, null, null,strType, intColumns);
        }

        public static MvcHtmlString CheckBoxList(this HtmlHelper helper, string name, IDictionary<string, string> items, IDictionary<string, object> checkboxHtmlAttributes, string strType, int intColumns)
        {
            return CheckBoxList(helper, name, items, null, checkboxHtmlAttributes, strType, intColumns);
        }

        public static MvcHtmlString CheckBoxList(this HtmlHelper helper, string name, IDictionary<string, string> items, IEnumerable<string> selectedValues, string strType, int intColumns)
        {
            return CheckBoxList(helper, name, items, selectedValues, null,strType, intColumns);
        }

        public static MvcHtmlString CheckBoxList(this HtmlHelper helper, string name, IDictionary<string, string> items, IEnumerable<string> selectedValues, IDictionary<string, object> checkboxHtmlAttributes,string strType, int intColumns)
        {
            // Each dictionary key becomes the visible text and its value the submitted value;
            // selection is matched against values, so a selectedValues entry equal only to a key
            // checks nothing.
            IEnumerable<SelectListItem> selectItems = items.Select(i => new SelectListItem() { Text = i.Key, Value = i.Value, Selected = (selectedValues != null && selectedValues.Contains(i.Value)) });
            return CheckBoxList(helper, name, selectItems, checkboxHtmlAttributes,strType, intColumns);
        }

        public static MvcHtmlString CheckBoxList(this HtmlHelper helper, string name, IEnumerable<SelectListItem> items, string strType, int intColumns)
        {
            return CheckBoxList(helper, name, items, null, strType, intColumns);
        }

        public static MvcHtmlString CheckBoxList(this HtmlHelper helper, string name, IEnumerable<SelectListItem> items, IDictionary<string, object> checkboxHtmlAttributes,string strType, int intColumns)
        {
            var sb = new System.Text.StringBuilder();

            if (strType == "H")
            {
                sb.Append("<div style=\"overflow-x: auto; overflow-y: auto; height: 100px; width: 300px;\">");
                sb.Append("<table><tbody><tr>");
            }
            
            var i = 0;
            foreach (SelectListItem item in items)
            {
                if (strType == "S")
                {
                    sb.Append("<table><tr align=\"left\"><td>");
                }
                else if (i == intColumns)
                {
                    sb.Append("</tr><tr align=\"left\"><td>");
                    i = 0;
                }
                else
                {
                    sb.Append("<td>");
                }

                var checkbox = new TagBuilder("input");
                checkbox.MergeAttribute("type", "checkbox");
                checkbox.MergeAttribute("name", name);
                checkbox.MergeAttribute("value", item.Value);
                if (item.Selected)
                {
                    checkbox.MergeAttribute("checked", "checked");
                }
                if (checkboxHtmlAttributes != null)
                {
                    // MergeAttributes does not replace existing keys, so extra attributes cannot
                    // override the type, name, value or checked set above.
                    checkbox.MergeAttributes(checkboxHtmlAttributes);
                }
                // Self-closing rendering drops this inner text, so the visible label is the
                // encoded text appended after the tag.
                checkbox.SetInnerText(item.Text);

                sb.Append(checkbox.ToString(TagRenderMode.SelfClosing));

                if (strType == "S")
                {
                    sb.Append("&nbsp;&nbsp;&nbsp; " + helper.Encode(item.Text) + "</td></tr></table>");
                }
                else
                {
                    sb.Append("&nbsp; " + helper.Encode(item.Text) + "</td>");
                    i++;
                }
            }

            // Only 'H' gets these closing tags, matching the wrapper opened for it at the start.
            if (strType == "H")
            {
                sb.Append("</tbody></table>");
                sb.Append("</div>");
            }
            
            return MvcHtmlString.Create(sb.ToString());
        }
    }
}

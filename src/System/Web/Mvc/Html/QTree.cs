/*
 * Emits EasyUI tree markup: an empty ul with the given id, followed by a script that on document
 * ready turns it into a lined tree loaded from a JSON URL. QSubMenuTree makes a node click copy
 * its id into a form field and reload #defaultUser from an action. The QTreeView overloads all
 * reach the bool overload, which controls checkboxes and adds script functions that read the
 * checked nodes. Results are plain strings, so a view has to write them out without HTML encoding.
 */
using System;
using System.Text;

namespace System.Web.Mvc.Html
{
    public static class QTree
    {
        /// <summary>
        /// On click, the element with id pap receives node.id, and #defaultUser is loaded from
        /// ActionName with pap: node.id as data. option is pasted verbatim after that entry inside
        /// the same object literal, so it must consist of further name: value members.
        /// </summary>
        public static string QSubMenuTree(this HtmlHelper htmlHelper, string MeunName, string jsonUrl, string ActionName, string pap, string option)
        {
            StringBuilder stringBuilder = new StringBuilder(string.Format("<ul id=\"{0}\"></ul>", MeunName));
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("<script> ");
            stringBuilder.AppendLine("$(function(){ ");
            stringBuilder.AppendFormat("\t\t$('#{0}').tree( ", MeunName);
            stringBuilder.AppendLine("{");
            stringBuilder.AppendLine(string.Format("url: '{0}', ", jsonUrl));
            stringBuilder.AppendLine("lines:true,");
            stringBuilder.AppendLine("onClick: function(node) { ");

            stringBuilder.AppendLine("       document.getElementById(\"" + pap + "\").value = node.id; ");
            stringBuilder.AppendLine("       $(\"#defaultUser\").load(\"" + ActionName + "\", { ");
            stringBuilder.AppendLine("                   " + pap + ": node.id, ");
            stringBuilder.AppendLine(option);
            stringBuilder.AppendLine("               });");


            stringBuilder.AppendLine("                } ");
            stringBuilder.AppendLine("          }); ");
            stringBuilder.AppendLine("      }); ");
            stringBuilder.AppendLine(" </script> ");

            return stringBuilder.ToString();
        }


        /// <summary>
        /// 树形结构
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="jsonUrl">树形结构的URL</param>
        /// <param name="treeName">生成树形结构的UL id</param>
        /// <param name="singletype">是否单选</param>
        /// <returns>返回生成树形结构的UL html</returns>
        public static string QTreeView(this HtmlHelper htmlHelper, string treeName, string jsonUrl, string singletype)
        {
            // Only the exact string "true" counts as single-select, which turns checkboxes off.
            // Any other text, including "True", shows them.
            bool isSingleType = singletype == "true";

            return QTreeView(htmlHelper, treeName, jsonUrl, !isSingleType);
        }
        /// <summary>
        /// 树形结构
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="jsonUrl">树形结构的URL</param>
        /// <param name="treeName">生成树形结构的UL id</param>
        /// <returns>返回生成树形结构的UL html</returns>
        public static string QTreeView(this HtmlHelper htmlHelper, string treeName, string jsonUrl)
        {
            // Without the flag, the tree always shows checkboxes.
            return QTreeView(htmlHelper, treeName, jsonUrl, true);
        }

        /// <summary>
        /// 树形结构
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="jsonUrl">树形结构的URL</param>
        /// <param name="treeName">生成树形结构的UL id</param>
        /// <param name="isCheckbox">是否显示复选框</param>
        /// <returns>返回生成树形结构的UL html</returns>
        public static string QTreeView(this HtmlHelper htmlHelper, string treeName, string jsonUrl, bool isCheckbox)
        {
            StringBuilder stringBuilder = new StringBuilder(string.Format("<ul id=\"{0}\"></ul>", treeName));
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("<script> ");
            stringBuilder.AppendLine("$(function(){ ");
            stringBuilder.AppendFormat("\t$('#{0}').tree( ", treeName);
            stringBuilder.AppendLine("{");
            // bool.ToString gives True or False, so it is lower-cased to form a JavaScript
            // literal.
            stringBuilder.AppendFormat("checkbox: {0},", isCheckbox.ToString().ToLower());
            stringBuilder.AppendLine(string.Format("url: '{0}', ", jsonUrl));
            stringBuilder.AppendLine("lines:true");
            stringBuilder.AppendLine("          }); ");
            stringBuilder.AppendLine("      }); ");

            // The function name ends with treeName, e.g. deptTree gives getTreeIDdeptTree. It
            // returns the checked node ids joined by ':', such as 3:7:12, or an empty string when
            // nothing is checked.
            stringBuilder.AppendLine("  function getTreeID" + treeName + "(){ ");
            stringBuilder.AppendLine(string.Format("  var nodes = $('#{0}').tree('getChecked'); ", treeName));
            stringBuilder.AppendLine("  var s = ''; ");
            stringBuilder.AppendLine("  for(var i=0; i<nodes.length; i++){ ");
            stringBuilder.AppendLine("  \tif (s != '') s += ':'; ");
            stringBuilder.AppendLine("  \ts += nodes[i].id; ");
            stringBuilder.AppendLine("  } ");
            stringBuilder.AppendLine("  return s; ");
            stringBuilder.AppendLine("  } ");


            // Returns the checked node texts joined by ':', in the same order as the ids above;
            // its name ends with treeName too, e.g. getTreeTextdeptTree.
            stringBuilder.AppendLine("  function getTreeText" + treeName + "(){ ");
            stringBuilder.AppendLine(string.Format("  var nodes = $('#{0}').tree('getChecked'); ", treeName));
            stringBuilder.AppendLine("  var s = ''; ");
            stringBuilder.AppendLine("  for(var i=0; i<nodes.length; i++){ ");
            stringBuilder.AppendLine("  \tif (s != '') s += ':'; ");
            stringBuilder.AppendLine("  \ts += nodes[i].text; ");
            stringBuilder.AppendLine("  } ");
            stringBuilder.AppendLine("  return s; ");
            stringBuilder.AppendLine("  } ");

            stringBuilder.AppendLine(" </script> ");
            return stringBuilder.ToString();
        }
    }
}

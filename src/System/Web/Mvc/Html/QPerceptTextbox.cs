/*
 * Renders MVC text inputs that are wired to client-side autocomplete scripts. Their data and popup
 * URLs come from the static MyDataGeter, which must be assigned before any call and is shared by
 * all requests. QPerceptTextboxFor builds a table holding the input and a search button, and
 * passes extra column names as a paramList query value. QMPerceptTextboxFor builds the input, an
 * optional hidden key field and the handlers chosen by a QPTextParam. Each public overload fills
 * in defaults and delegates to one full overload, and the page must already define
 * _setAutoComplete, _showAutoComplete and _isAutoComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Web.Mvc.Html;
using System.Web.Routing;
using System.Web.Mvc;
using ObnoTo.WebUI.DataSource;
using ObnoTo.Common.Extension;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 智能提示框+按钮模式
    /// </summary>
    public static class QPerceptTextbox
    {
        /// <summary>
        /// 数据源URL生成器
        /// </summary>
        public static IDataGeter MyDataGeter { get; set; }




        #region 智能提示框+按钮模式
        /// <summary>
        /// 智能提示框+按钮模式
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression">要配置的列名</param>
        /// <param name="kind">数据来源类型</param>
        /// <param name="ps">弹出窗口要传过去的参数的列名</param>
        /// <returns></returns>
        public static MvcHtmlString QPerceptTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string kind, string callBackFunc, params string[] ps)
        {
            // The null attributes literal binds to the private IDictionary overload rather than
            // the object one, and that overload replaces the null with an empty dictionary.
            return QPerceptTextboxFor<TModel, TProperty>(htmlHelper, expression, null, kind, callBackFunc, null, ps);
        }


        /// <summary>
        /// 智能提示框+按钮模式，
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression">要配置的列名</param>
        /// <param name="kind">数据来源类型</param>
        /// <param name="callBackFunc">回调函数</param>
        /// <param name="htmlAttributes">输入框自定义样式</param>
        /// <param name="ps">弹出窗口要传过去的参数的列名</param>
        /// <returns></returns>
        public static MvcHtmlString QPerceptTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string kind, string callBackFunc, object htmlAttributes, params string[] ps)
        {
            // htmlAttributes is typed object here, so the call goes through the overload that
            // converts it to a RouteValueDictionary.
            return QPerceptTextboxFor<TModel, TProperty>(htmlHelper, expression, null, kind, callBackFunc, htmlAttributes, ps);
        }


        /// <summary>
        /// 智能提示框+按钮模式，
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression">要配置的列名</param>
        /// <param name="expressionName">配置显示的列名</param>
        /// <param name="kind">数据来源类型</param>
        /// <param name="callBackFunc">回调函数</param>
        /// <param name="htmlAttributes">输入框自定义样式</param>
        /// <param name="ps">弹出窗口要传过去的参数的列名</param>
        /// <returns></returns>
        public static MvcHtmlString QPerceptTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Expression<Func<TModel, TProperty>> expressionName, string kind, string callBackFunc, object htmlAttributes, params string[] ps)
        {
            // RouteValueDictionary turns the anonymous object's properties into attribute names
            // and values, which the private overload can then add handlers to.
            return QPerceptTextboxFor<TModel, TProperty>(htmlHelper, expression, expressionName, kind, callBackFunc, new RouteValueDictionary(htmlAttributes), ps);
        }


        /// <summary>
        /// 智能提示框+按钮模式，
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression">要配置的列名</param>
        /// <param name="expressionName">配置显示的列名</param>
        /// <param name="kind">数据来源类型</param>
        /// <param name="callBackFunc">回调函数</param>
        /// <param name="htmlAttributes">输入框自定义样式</param>
        /// <param name="ps">弹出窗口要传过去的参数的列名</param>
        /// <returns></returns>
        private static MvcHtmlString QPerceptTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Expression<Func<TModel, TProperty>> expressionName, string kind, string callBackFunc, IDictionary<string, object> htmlAttributes, params string[] ps)
        {
            string smdataurl = "";//请求智能提示框
            string smshowurl = "";//弹出窗口URL

            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            // This text is the input id used in every generated script call and the prefix of the
            // button id, e.g. m => m.DeptCode gives DeptCode and DeptCodeBtn.
            string textBoxName = ExpressionHelper.GetExpressionText(expression);
            // 按钮id，嵌套属性的点号换成下划线
            string buttonId = TagBuilder.CreateSanitizedId(textBoxName + "Btn");

            // MyDataGeter is static state shared by every call, so rendering fails until it has
            // been assigned.
            if (MyDataGeter == null)
            {
                throw new Exception("为设置智能提示框数据源！");
            }
            smdataurl = MyDataGeter.GetDataUrl(kind);//智能提示框URL



            // The ps entries are joined with '|' into one paramList value. Empty entries become
            // "none" so positions are kept, and the replacement is written back into the caller's
            // array, e.g. {"DeptId", "", "Year"} gives DeptId|none|Year.
            string strparamlist = "";
            if (ps != null)
            {
                for (int i = 0; i < ps.Length; i++)
                {
                    if (ps[i] == "")
                        ps[i] = "none";
                    strparamlist += "|" + ps[i];

                }
            }
            // Every entry was added with a leading '|', so exactly one separator is dropped from
            // the front.
            if ((strparamlist != "") && (strparamlist.Substring(0, 1) == "|"))
            {
                strparamlist = strparamlist.Substring(1);
            }
            if (strparamlist != "")
            {
                // Uses '&' when the data URL already carries a query string, e.g.
                // GetPerceptData?kind=Dept becomes
                // GetPerceptData?kind=Dept&paramList=DeptId|none|Year.
                if (smdataurl.IndexOf("?") > 0)
                {
                    smdataurl = smdataurl + "&paramList=" + strparamlist;
                }
                else
                {
                    smdataurl = smdataurl + "?paramList=" + strparamlist;
                }
            }
            // The popup URL is the data URL with GetPerceptData swapped for ShowPerceptData, so it
            // keeps the same query string. A URL without that segment leaves both URLs identical.
            smshowurl = smdataurl.Replace("GetPerceptData", "ShowPerceptData");


            //JS代码
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"<script language=""javascript"" type=""text/javascript"">");
            sb.AppendLine(@"        $(function () {");

            string DataExpressionName = "";
            if (expressionName != null)
            {
                DataExpressionName = ExpressionHelper.GetExpressionText(expressionName);
            }

            // The callback name is wrapped so the client code always receives a function.
            // callBackFunc must name a function reachable from the page's global scope, and
            // without it the callback does nothing.
            string JsCallback = "function (data) {}";
            if (!string.IsNullOrEmpty(callBackFunc))
            {
                JsCallback = "function (data) {" + callBackFunc + "(data);}";
            }
            // On document ready the box is registered with _setAutoComplete, and a click on the
            // button calls _showAutoComplete with the popup URL. Both get the URL, the box id, the
            // display column name (empty when expressionName is null) and the callback.
            string showButtonClick = string.Format("_showAutoComplete('{0}','{1}','{2}',{3});", smshowurl, textBoxName, DataExpressionName, JsCallback);

            sb.AppendFormat("            _setAutoComplete('{0}','{1}','{2}',{3});", smdataurl, textBoxName, DataExpressionName, JsCallback);//自动提示
            sb.AppendLine();
            sb.AppendLine("$(\"#" + buttonId + "\").on(\"click\",function(){" + showButtonClick + "});"); //按钮事件


            sb.AppendLine(@"        }); ");
            sb.AppendLine(@"</script>");

            //添加自动完成处理事件
            string hiddenString;
            TagBuilder trb = QMHTMLInput.easyUIInput<TModel, TProperty>(htmlHelper, expression, QMHTMLInput.easyuiClass.validatebox, out hiddenString);

            // Callers that pass no attributes arrive with null, so a fresh dictionary is made
            // before the handler is added.
            if (htmlAttributes == null)
            {
                htmlAttributes = new RouteValueDictionary();
            }
            // Add throws if the caller already supplied an onChange key, and RouteValueDictionary
            // keys ignore case.
            htmlAttributes.Add("onChange", string.Format("_isAutoComplete('{0}','{1}','{2}',{3});", smdataurl, textBoxName, DataExpressionName, JsCallback));
            // MergeAttributes keeps values already on the tag, so caller attributes only add keys
            // the input does not yet have.
            trb.MergeAttributes(htmlAttributes);

            StringBuilder s = new StringBuilder();
            // The markup is a one-row table: the input cell, then a search-icon link whose id
            // matches the click binding, with the script placed after the table.
            s.Append("<table class='tblPtb' cellspacing=\"0\">" +
                "<tr><td>");
            s.Append(trb.ToString());
            s.Append("</td>");
            s.Append("<td><a " + "id=\"" + buttonId + "\"" + " href=\"#\" plain=\"true\" iconCls=\"icon-search\" style=\" margin-bottom:5px\"><img " + "src=../Content/themes/icons/search.png " + " style=\" margin-bottom:-3px;margin-left:5px;border:0; \"   /></a></td>");
            s.Append("</tr></table>" + sb.ToString());



            return MvcHtmlString.Create(s.ToString());
        }

        #endregion

        #region 智能提示框+按钮弹出框模式

        /// <summary>
        /// 智能提示框+按钮弹出框模式
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression">要配置的列名</param>
        /// <param name="kind">数据来源类型</param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static MvcHtmlString QMPerceptTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string kind, QPTextParam param)
        {
            // Passes no display expression. The null attributes bind to the IDictionary overload
            // below, which replaces them with an empty dictionary.
            return QMPerceptTextboxFor<TModel, TProperty>(htmlHelper, expression, null, kind, param, null);
        }

        /// <summary>
        /// 智能提示框+按钮弹出框模式
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression">要配置的列名</param>
        /// <param name="kind">数据来源类型</param>
        /// <param name="param"></param>
        /// <param name="htmlAttributes">输入框自定义样式</param>
        /// <returns></returns>
        public static MvcHtmlString QMPerceptTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string kind, QPTextParam param, object htmlAttributes)
        {
            return QMPerceptTextboxFor<TModel, TProperty>(htmlHelper, expression, null, kind, param, new RouteValueDictionary(htmlAttributes));
        }

        public static MvcHtmlString QMPerceptTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Expression<Func<TModel, TProperty>> expressionName, string kind, QPTextParam param, object htmlAttributes)
        {
            return QMPerceptTextboxFor<TModel, TProperty>(htmlHelper, expression, expressionName, kind, param, new RouteValueDictionary(htmlAttributes));
        }

        /// <summary>
        /// 智能提示框+按钮弹出框模式
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression">要配置的列名</param>
        /// <param name="kind">数据来源类型</param>
        /// <param name="param"></param>
        /// <param name="htmlAttributes">输入框自定义样式</param>
        /// <returns></returns>
        public static MvcHtmlString QMPerceptTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Expression<Func<TModel, TProperty>> expressionName, string kind, QPTextParam param, IDictionary<string, object> htmlAttributes)
        {
            string smdataurl = "";//请求智能提示框
            string smshowurl = "";//弹出窗口URL

            // param must not be null, because it is read before expression is checked.
            if (MyDataGeter == null)
            {
                throw new Exception("为设置智能提示框数据源！");
            }
            smdataurl = MyDataGeter.GetDataUrl(kind);

            // Appends the display and return modes by enum name, then each ps pair, always
            // prefixed with '&'. For example, defaults with ps {deptId = 5} give
            // &showContent=IDAndName&returnValue=ID&deptId=5.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("&{0}={1}", "showContent", param.showContent);
            sb.AppendFormat("&{0}={1}", "returnValue", param.returnValue);

            if (param.ps != null)
            {
                foreach (var p in param.ps)
                {
                    sb.AppendFormat("&{0}={1}", p.Key, Uri.EscapeDataString(Convert.ToString(p.Value)));
                }
            }

            smdataurl += sb.ToString();
            // The popup URL comes separately from GetSelectUrl and receives none of these
            // parameters.
            smshowurl = MyDataGeter.GetSelectUrl(kind);




            string textBoxName = "";

            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            textBoxName = ExpressionHelper.GetExpressionText(expression);

            TagBuilder trb = htmlHelper.QMeasyUIInputFor(expression, new Dictionary<string, object>());


            // When the bound property is the key field itself, the visible box is renamed to
            // _<KeyId>ForDisplay, e.g. DeptId becomes _DeptIdForDisplay. This way only the hidden
            // field below posts under the key's name.
            if (textBoxName == param.KeyId)
            {
                textBoxName = "_" + param.KeyId + "ForDisplay";

                trb.Attributes["id"] = textBoxName;
                trb.Attributes["name"] = textBoxName;
                if (trb.Attributes.ContainsKey("value") && kind == "ComYearMonth")
                {
                    trb.Attributes["value"] = trb.Attributes["value"].GetFormatedDate();
                }
            }

            //判断返回文本的列名
            string returnTextName = "";

            if (expressionName != null)
            {
                returnTextName = ExpressionHelper.GetExpressionText(expressionName);
            }

            if (htmlAttributes == null)
            {
                htmlAttributes = new RouteValueDictionary();
            }

            //JS代码
            string JsCallback = "function (data) {}";
            if (!string.IsNullOrEmpty(param.callBackFunc))
            {
                JsCallback = "function (data) {" + param.callBackFunc + "(data);}";
            }
            // With IsFullMatch, which is on by default, leaving the box re-checks its text through
            // _isAutoComplete, passing KeyId or an empty string.
            if (param.IsFullMatch)
            {
                htmlAttributes.Add("onBlur", string.Format("_isAutoComplete('{0}','{1}','{2}',{3}, '{4}');", smdataurl, textBoxName, returnTextName, JsCallback, param.KeyId ?? ""));
            }
            // Opening the popup by double-click is opt-in. Both Add calls throw if the caller's
            // attributes already hold the same handler key.
            if (param.IsOndblclick)
            {
                htmlAttributes.Add("ondblclick", string.Format("_showAutoComplete('{0}','{1}','{2}',{3});", smshowurl, textBoxName, returnTextName, JsCallback));
            }


            // For keys the input tag already has, the caller's value is written in front of the
            // tag's own value, joined by a space for class and a ';' for style. MergeAttributes
            // then keeps these combined values and only adds the caller's other keys.
            foreach (var attr in htmlAttributes)
            {
                if (trb.Attributes.Keys.Any(p => p == attr.Key))
                {
                    trb.Attributes[attr.Key] = attr.Value + (attr.Key == "class" ? " " : attr.Key == "style" ? ";" : "") + trb.Attributes[attr.Key];
                }
            }

            trb.MergeAttributes(htmlAttributes);

            StringBuilder mysb = new StringBuilder();
            mysb.AppendLine(@"<script language=""javascript"" type=""text/javascript"">");
            mysb.AppendLine(@"        $(function () {");
            // Registers the box on document ready with the same arguments the blur handler passes,
            // including KeyId.
            mysb.AppendFormat(" _setAutoComplete('{0}','{1}','{2}',{3}, '{4}');", smdataurl, textBoxName, returnTextName, JsCallback, param.KeyId ?? "");
            mysb.AppendLine(@"        }); ");
            mysb.AppendLine(@"</script>");

            string keyIDHiddenHtml = "";

            // A hidden field named KeyId, holding KeyValue, is emitted only when KeyId is not
            // blank, and it pairs with the renamed display box.
            if (!String.IsNullOrWhiteSpace(param.KeyId))
            {
                keyIDHiddenHtml = htmlHelper.Hidden(param.KeyId, param.KeyValue).ToHtmlString();
            }

            // The output is the input, then the optional hidden field, then the script; this mode
            // has no search button.
            return MvcHtmlString.Create(trb + keyIDHiddenHtml + mysb.ToString());
        }

        /// <summary>
        /// Holds the options for QMPerceptTextboxFor. The constructor defaults show both id and
        /// name, return the id, check the text on blur and leave double-click off.
        /// </summary>
        public class QPTextParam
        {
            public QPTextParam()
            {
                showContent = QPTextType.IDAndName;
                returnValue = QPTextType.ID;
                IsFullMatch = true;
                IsOndblclick = false;
            }
            public string callBackFunc { get; set; }
            public QPTextType showContent { get; set; }
            public QPTextType returnValue { get; set; }
            /// <summary>
            /// These extra query-string pairs are appended to the data URL only.
            /// </summary>
            public RouteValueDictionary ps { get; set; }

            /// <summary>
            /// KeyId names the hidden key field and is passed to the client scripts, while KeyValue
            /// is that field's initial value.
            /// </summary>
            public string KeyId { get; set; }
            public string KeyValue { get; set; }

            /// <summary>
            /// 失去鼠标焦点是否需要完全匹配
            /// </summary>
            public bool IsFullMatch { get; set; }

            /// <summary>
            /// 是否可以双击，打弹出框
            /// </summary>
            public bool IsOndblclick { get; set; }
        }
        /// <summary>
        /// Written into the data URL by name (IDAndName, ID, Name) as showContent and returnValue.
        /// </summary>
        public enum QPTextType
        {
            IDAndName,
            ID,
            Name
        }
        #endregion
    }
}

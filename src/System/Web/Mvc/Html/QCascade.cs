/*
 * Emits jQuery script that wires an EasyUI combobox so that picking an item updates something else
 * on the page. Each method turns the expression into a property name, which also serves as the
 * element id. It refuses a property whose QMInputTypeAttribute names another input type, then
 * builds a document-ready call that sets the combobox onSelect handler. The handler reloads a
 * second combobox, sets a value, fills a label or calls a named function with an AJAX reply. The
 * result is script text without a script element, so the caller places it inside one.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Linq.Expressions;
using System.Reflection;
using ObnoTo.WebUI;
using ObnoTo.WebUI.Attribute;
using ObnoTo.WebUI.Util;
using System.Web.Mvc.Html;
using ObnoTo.WebUI.Common;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 级联组件特性拓展类
    /// </summary>
    [Obsolete]
    public static class QCascade
    {
        /// <summary>
        /// 继续ComboBox下拉组合内容
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <param name="targetExpression"></param>
        /// <param name="Url"></param>
        /// <returns></returns>
        public static string QCascadeCombobox<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression,
            Expression<Func<TModel, TProperty>> targetExpression, string Url)
        {
            try
            {
                //如果被修饰的属性不是QMInputType则抛出系统异常
                Type type = typeof(TModel);
                // GetExpressionText gives a dotted path for a nested member such as m => m.A.B.
                // Type.GetProperty then returns null and the next call throws, so both expressions
                // must name direct properties of TModel.
                string firstName = ExpressionHelper.GetExpressionText(expression);
                string targetName = ExpressionHelper.GetExpressionText(targetExpression);
                PropertyInfo firstProperty = type.GetProperty(firstName);                         //被属性连接，发起方
                PropertyInfo targetProperty = type.GetProperty(targetName);                         //被属性连接，接受方
                object[] objs = firstProperty.GetCustomAttributes(typeof(QMInputTypeAttribute), true);
                // A property without QMInputTypeAttribute passes; only a property marked with a
                // type other than combobox throws.
                if (objs.Length > 0)
                {
                    QMInputTypeAttribute input = (QMInputTypeAttribute)objs[0];
                    if (input.DataType != QMinputType.combobox)
                    {
                        throw new Exception();
                    }
                }
                StringBuilder sb = new StringBuilder(@"$(function () {");
                sb.AppendFormat(@" $('#{0}').combobox(", firstName);
                sb.Append(@" { ");
                // A combobox target is reloaded. Any other marked target is set from an AJAX reply
                // when Url is given. In every other case, including an unmarked target, the
                // handler body is empty.
                sb.AppendLine(" onSelect: function (rec){ ");

                // The target's QMInputTypeAttribute decides the branch; TProperty ties both
                // expressions to the same property type.
                object[] targetObjs = targetProperty.GetCustomAttributes(typeof(QMInputTypeAttribute), true);
                if (targetObjs.Length > 0)
                {
                    QMInputTypeAttribute targetInput = (QMInputTypeAttribute)targetObjs[0];
                    object[] targetInputObjs = targetProperty.GetCustomAttributes(typeof(HTMLInput), true);
                    string jUrl = string.Empty;
                    // This branch uses the JsonUtl of the target's HTMLInput attribute; without that
                    // attribute the URL is empty and the reload goes to ?selectValue= alone.
                    if (targetInput.DataType == QMinputType.combobox)
                    {
                        if (targetInputObjs.Length > 0)
                        {
                            jUrl = ((HTMLInput)targetInputObjs[0]).JsonUtl;
                        }
                        // With JsonUtl U, choosing an item with value 5 reloads the target from
                        // U?selectValue=5.
                        sb.AppendLine(string.Format("var url = '{0}?selectValue=' + rec.value", jUrl));
                        sb.AppendLine(string.Format("$('#{0}').combobox('reload', url)", targetName));
                    }
                    else if (!string.IsNullOrEmpty(Url))
                    {
                        sb.AppendLine(" $.ajax({");
                        sb.AppendLine(" type: \"POST\",");
                        sb.AppendLine();
                        //Url格式化URL
                        sb.AppendFormat("url: \"{0}?{1}=\"+rec.value,", Url, firstName);
                        sb.AppendLine(" dataType: \"json\",");
                        sb.AppendLine(" data: {");
                        sb.AppendLine();
                        // With no arguments and no placeholders, AppendFormat appends the text
                        // unchanged; the posted body carries the record's id, value and text.
                        sb.AppendFormat(" selectID:  rec.id,");
                        sb.AppendFormat(" selectValue:  rec.value,");
                        sb.AppendFormat(" selectText:  rec.text");

                        sb.AppendLine(" },");
                        sb.AppendLine("     success: function(data) {");
                        sb.AppendLine("     if (data) {");

                        // Sets the target element's value attribute to the reply when the reply is
                        // truthy.
                        sb.AppendFormat("   $('#{0}').attr('value',data); ", targetName);

                        sb.AppendLine("    }");
                        sb.AppendLine(" }");
                        sb.AppendLine(" });");

                    }
                }
                // Closes onSelect, the options object and the combobox call, then the ready
                // function.
                sb.AppendLine("	} ");
                sb.AppendLine(" }); ");
                sb.AppendLine(" }) ");
                return sb.ToString();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// //创建Combobox的级联控件
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression">一个表达式</param>
        /// <param name="LabelId">带级联的Label控件的ID(不带#)</param>
        /// <param name="Url">访问失败后进行记录时，需要携带表达式名称*(不带URL前缀)</param>
        /// <returns></returns>
        public static string QCascadeComboboxForLabel<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression,
            string LabelId, string Url)
        {
            try
            {
                //如果被修饰的属性不是QMInputType则抛出系统异常
                Type type = typeof(TModel);
                string firstName = ExpressionHelper.GetExpressionText(expression);
                // Same lookup and check as QCascadeCombobox; the property must be a direct member
                // of TModel.
                PropertyInfo firstProperty = type.GetProperty(firstName);                         //被属性连接，发起方

                object[] objs = firstProperty.GetCustomAttributes(typeof(QMInputTypeAttribute), true);
                if (objs.Length > 0)
                {
                    QMInputTypeAttribute input = (QMInputTypeAttribute)objs[0];
                    if (input.DataType != QMinputType.combobox)
                    {
                        throw new Exception();
                    }
                }
                // Builds the same ready wrapper and onSelect handler as QCascadeCombobox, but
                // always posts to Url.
                StringBuilder sb = new StringBuilder(@"$(function () {");
                sb.AppendFormat(@" $('#{0}').combobox(", firstName);
                sb.Append(@" { ");
                sb.AppendLine(" onSelect: function (rec){ ");
                sb.AppendLine(" $.ajax({");
                sb.AppendLine(" type: \"POST\",");
                sb.AppendLine();
                sb.AppendFormat("url: \"{0}?{1}=\"+rec.value,", Url, firstName);
                sb.AppendLine(" dataType: \"json\",");
                sb.AppendLine(" data: {");
                sb.AppendLine();
                sb.AppendFormat(" selectID:  rec.id,");
                sb.AppendFormat(" selectValue:  rec.value,");
                sb.AppendFormat(" selectText:  rec.text");

                sb.AppendLine(" },");
                sb.AppendLine("     success: function(data) {");
                sb.AppendLine("     if (data) {");

                // LabelId is inserted raw into the selector, so it is given without #. A truthy
                // reply replaces the label's inner HTML, and the element must exist for [0] to
                // work.
                sb.AppendFormat("   $('#{0}')[0].innerHTML=data; ", LabelId);

                sb.AppendLine("    }");
                sb.AppendLine(" }");
                sb.AppendLine(" });");


                sb.AppendLine("	} ");
                sb.AppendLine(" }); ");

                sb.AppendLine(" }) ");

                return sb.ToString();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 创建Combobox的级联回调控件
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression">一个表达式</param>
        /// <param name="FunctionName">一个回调函数，请不要携带"()"，默认返回WebServer回传回来的data</param>
        /// <param name="Url">访问失败后进行记录时，需要携带表达式名称*(不带URL前缀)</param>
        /// <returns></returns>
        public static string QCascadeComboboxForFunction<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression,
            string FunctionName, string Url)
        {
            try
            {
                //如果被修饰的属性不是QMInputType则抛出系统异常
                Type type = typeof(TModel);
                string firstName = ExpressionHelper.GetExpressionText(expression);
                PropertyInfo firstProperty = type.GetProperty(firstName);                         //被属性连接，发起方

                object[] objs = firstProperty.GetCustomAttributes(typeof(QMInputTypeAttribute), true);
                if (objs.Length > 0)
                {
                    QMInputTypeAttribute input = (QMInputTypeAttribute)objs[0];
                    if (input.DataType != QMinputType.combobox)
                    {
                        throw new Exception();
                    }
                }
                // Same wrapper, query string and body as the label variant; only the success
                // action differs.
                StringBuilder sb = new StringBuilder(@"$(function () {");
                sb.AppendFormat(@" $('#{0}').combobox(", firstName);
                sb.Append(@" { ");
                sb.AppendLine(" onSelect: function (rec){ ");
                sb.AppendLine(" $.ajax({");
                sb.AppendLine(" type: \"POST\",");
                sb.AppendLine();
                sb.AppendFormat("url: \"{0}?{1}=\"+rec.value,", Url, firstName);
                sb.AppendLine(" dataType: \"json\",");
                sb.AppendLine(" data: {");
                sb.AppendLine();
                sb.AppendFormat(" selectID:  rec.id,");
                sb.AppendFormat(" selectValue:  rec.value,");
                sb.AppendFormat(" selectText:  rec.text");

                sb.AppendLine(" },");
                sb.AppendLine("     success: function(data) {");
                sb.AppendLine("     if (data) {");

                // FunctionName is written as a call, so it receives the parsed JSON reply; with
                // FunctionName fill, the success code runs fill(data) when the reply is truthy.
                sb.AppendFormat("   {0}(data); ", FunctionName);

                sb.AppendLine("    }");
                sb.AppendLine(" }");
                sb.AppendLine(" });");


                sb.AppendLine("	} ");
                sb.AppendLine(" }); ");

                sb.AppendLine(" }) ");

                return sb.ToString();
            }
            catch
            {
                throw;
            }
        }
    }
}

/*
 * The expression forms of the QMHTMLInput helpers. Each takes the input name from the expression
 * and the current value from the view's model (empty when null), and hands both to the name/value
 * form of the same helper.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web.Routing;
using ObnoTo.WebUI;

namespace System.Web.Mvc.Html
{
    public static partial class QMHTMLInput
    {
        /// <summary>
        /// Expression forms of the input helpers. Each one turns the lambda into an input name with
        /// ExpressionHelper.GetExpressionText (m =&gt; m.Name gives "Name") and into the current
        /// value with GetExpressionValue, then passes both to the name/value overload of the same
        /// helper, which builds the markup. The read-only helpers add their attributes on top of
        /// that markup, so the value shown still comes from the view's model.
        /// </summary>
        public static string QC<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IDictionary<string, object> htmlAttributes)
        {
            return htmlHelper.QC<TModel>(ExpressionHelper.GetExpressionText(expression), GetExpressionValue(htmlHelper, expression));
        }

        public static string QMCFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IDictionary<string, object> htmlAttributes)
        {
            return htmlHelper.QMC<TModel>(ExpressionHelper.GetExpressionText(expression), GetExpressionValue(htmlHelper, expression));
        }

        /// <summary>
        /// 日期录入
        /// </summary>
        /// <param name="dateFormate">date的格式 “yyyy-MM-dd”或者“yyyy-MM-dd HH:mm:ss”</param>
        public static string QDateTimeFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string dateFormate)
        {
            // The name/value form's result becomes markup through ToString, and dateFormate is
            // passed through unchanged.
            return htmlHelper.QDateTime<TModel>(ExpressionHelper.GetExpressionText(expression), GetExpressionValue(htmlHelper, expression), dateFormate).ToString();
        }

        /// <summary>
        /// 数据录入，只读文本框
        /// </summary>
        public static string QReadOnlyTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IDictionary<string, object> htmlAttributes)
        {
            string hiddenString;
            TagBuilder tb = htmlHelper.easyUIInput(expression, easyuiClass.validatebox, out hiddenString);
            tb.MergeAttribute("readOnly", "readOnly");
            tb.Attributes["class"] = "validatebox-readonly";
            // MergeAttributes without its replace flag keeps keys that are already there, so
            // htmlAttributes can add attributes but cannot change the readOnly or class values set
            // above.
            if (htmlAttributes != null)
            {
                tb.MergeAttributes(htmlAttributes);
            }
            // The hidden markup returned by easyUIInput comes after the visible input.
            return tb.ToString() + hiddenString;
        }

        /// <summary>
        /// easyUI模式只读TextBox
        /// </summary>
        public static string QMReadOnlyTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IDictionary<string, object> htmlAttributes)
        {
            // The attributes are copied into a new dictionary, so the caller's dictionary is left
            // as it was. A null argument becomes an empty one, and the readOnly set below
            // overwrites any value the caller gave.
            RouteValueDictionary attributes = new RouteValueDictionary(htmlAttributes ?? new Dictionary<string, object>());
            attributes["readOnly"] = "readOnly";
            return htmlHelper.QMeasyUIInputFor(expression, attributes).ToString();
        }

        public static TagBuilder QMeasyUIInputFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, QMinputType iType, IDictionary<string, object> htmlAttributes)
        {
            return htmlHelper.QMeasyUIInput<TModel>(ExpressionHelper.GetExpressionText(expression), GetExpressionValue(htmlHelper, expression), iType, htmlAttributes);
        }

        public static TagBuilder easyUIInput<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, inputType iType, easyuiClass validType, out string hiddenString)
        {
            return htmlHelper.easyUIInput<TModel>(ExpressionHelper.GetExpressionText(expression), GetExpressionValue(htmlHelper, expression), iType, validType, out hiddenString);
        }

        private static string GetExpressionValue<TModel, TProperty>(HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            // FromLambdaExpression evaluates the lambda against the model in ViewData. For the
            // sample Person, m => m.Id gives 1 and so "1", while a null Dept gives an empty string
            // rather than null.
            object model = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData).Model;
            return model == null ? string.Empty : model.ToString();
        }
    }
}

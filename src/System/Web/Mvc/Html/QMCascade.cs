/*
 * Builds jQuery script text that attaches an onSelect handler to the combobox whose element id is
 * the property named by the lambda, so that picking an item updates something else on the page.
 * Each method first uses reflection to check that the source property, if it carries an
 * HTMLInputBase attribute, is marked as a combobox. Each then writes the same opening "$(function
 * () { $('#name').combobox( { onSelect: function (rec){" and closes it with three matching braces.
 * They differ only in what the handler does: reload a target combobox, post the selection and put
 * the reply into an input value or a label, or pass the reply to a named function. The returned
 * string has no script tags, so the caller must place it inside one.
 */
using System;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Reflection;
using ObnoTo.WebUI;
using ObnoTo.WebUI.Attribute;

namespace System.Web.Mvc.Html
{
   public static class QMCascade
    {
       /// <summary>
       /// 联动combobox
       /// </summary>
       /// <typeparam name="TModel"></typeparam>
       /// <typeparam name="TProperty"></typeparam>
       /// <param name="htmlHelper"></param>
       /// <param name="expression"></param>
       /// <param name="targetExpression"></param>
       /// <param name="Url"></param>
       /// <returns></returns>
       public static string QCascadeCombobox<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
       Expression<Func<TModel, TProperty>> expression, Expression<Func<TModel, TProperty>> targetExpression, string Url)
       {

           try
           {
               Type thisTy = typeof(TModel);
               // GetExpressionText gives the member path of the lambda, e.g. m => m.CityId gives
               // "CityId"; that one string is used both as the reflected property name and as the
               // element id in the script.
               string name = ExpressionHelper.GetExpressionText(expression);
               string targetname = ExpressionHelper.GetExpressionText(targetExpression);
               // The lookup uses the expression text, so the lambda is expected to name a direct
               // property of TModel.
               PropertyInfo sourceproperty = thisTy.GetProperty(name);
               PropertyInfo targetproperty = thisTy.GetProperty(targetname);
               // Only the first HTMLInputBase attribute, inherited ones included, is checked. A
               // property with no such attribute passes, and one whose TagType is not combobox
               // makes the method throw.
               object[] attrsource = sourceproperty.GetCustomAttributes(typeof(HTMLInputBase), true);
               if (attrsource.Length > 0)
               {
                   HTMLInputBase readattr = (HTMLInputBase)attrsource[0];
                   if (readattr.TagType != QMinputType.combobox)
                   {
                       throw new System.Exception();
                   }
               }

               StringBuilder sb = new StringBuilder("$(function () {");
               sb.AppendFormat(" $('#{0}').combobox(", name);
               sb.Append(" { ");
               sb.AppendLine(" onSelect: function (rec){ ");

               // The target's attribute decides what the handler does; if the target has none,
               // nothing is written inside onSelect and the handler stays empty.
               object[] attrtarget = targetproperty.GetCustomAttributes(typeof(HTMLInputBase), true);
               if (attrtarget.Length > 0)
               {

                   HTMLInputBase writeattr = (HTMLInputBase)attrtarget[0];

                   // 处理属性
                   if (writeattr.TagType == QMinputType.combobox)
                   {
                       // An attribute with combobox TagType is cast to HTMLCombobox. Its URL is
                       // joined with "&selectValue=", so it is expected to already hold a query
                       // string: "/Area/List?type=1" becomes "/Area/List?type=1&selectValue=" +
                       // rec.value before the target reloads.
                       string comboboxUrl = ((HTMLCombobox)writeattr).ComboxJsonDataUrl;

                       sb.AppendLine(string.Format("var url = '{0}&selectValue=' + rec.value", comboboxUrl));
                       sb.AppendLine(string.Format("$('#{0}').combobox('reload', url)", targetname));
                   }

                   else
                   {
                       // For a target that is not a combobox, an empty Url means nothing is
                       // emitted inside the handler.
                       if (!string.IsNullOrEmpty(Url))
                       {
                           sb.AppendLine(" $.ajax({");
                           sb.AppendLine(" type: \"POST\",");
                           sb.AppendLine("");
                           // The source property name becomes the query key: Url "/Home/Get" and
                           // name "CityId" give "/Home/Get?CityId=" + rec.value. The posted body
                           // also carries the record's id, value and text. These AppendFormat
                           // calls add no line breaks, but the commas keep the script valid.
                           sb.AppendFormat("url: \"{0}?{1}=\"+rec.value,", Url, name);
                           sb.AppendLine(" dataType: \"json\",");
                           sb.AppendLine(" data: {");
                           sb.AppendLine("");
                           sb.AppendFormat(" selectID:  rec.id,");
                           sb.AppendFormat(" selectValue:  rec.value,");
                           sb.AppendFormat(" selectText:  rec.text");
                           sb.AppendLine(" },");
                           sb.AppendLine("     success: function(data) {");
                           sb.AppendLine("     if (data) {");
                           // The reply is written into the target's value attribute only when it
                           // is truthy, so an empty reply leaves the target unchanged.
                           sb.AppendFormat("   $('#{0}').attr('value',data); ", targetname);
                           sb.AppendLine("    }");
                           sb.AppendLine(" }");
                           sb.AppendLine(" });");
                       }
                   }
               }
               // These three lines close, in order, the onSelect function, the options object with
               // the combobox call, and the ready function opened at the start.
               sb.AppendLine("\t} ");
               sb.AppendLine(" }); ");
               sb.AppendLine(" }) ");

               return sb.ToString();
           }
           catch (System.Exception)
           {
               
               // Any failure, including the TagType check, reaches the caller unchanged.
               throw;
           }
       }

       /// <summary>
       /// 联动combobox
       /// </summary>
       /// <typeparam name="TModel"></typeparam>
       /// <typeparam name="TProperty"></typeparam>
       /// <param name="htmlHelper"></param>
       /// <param name="expression"></param>
       /// <param name="LabelId"></param>
       /// <param name="Url"></param>
       /// <returns></returns>
       public static string QCascadeComboboxForLabel<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
       Expression<Func<TModel, TProperty>> expression, string LabelId, string Url)
       {

           try
           {
               Type thisTy = typeof(TModel);
               string name = ExpressionHelper.GetExpressionText(expression);
               PropertyInfo property = thisTy.GetProperty(name);
              
               object[] attrsource = property.GetCustomAttributes(typeof(HTMLInputBase), true);
               if (attrsource.Length > 0)
               {
                   HTMLInputBase readattr = (HTMLInputBase)attrsource[0];
                   if (readattr.TagType != QMinputType.combobox)
                   {
                       throw new System.Exception();
                   }
               }

               StringBuilder sb = new StringBuilder("$(function () {");
               sb.AppendFormat(" $('#{0}').combobox(", name);
               sb.Append(" { ");
               sb.AppendLine(" onSelect: function (rec){ ");

               // Unlike QCascadeCombobox, the ajax call is always emitted here, whether or not Url
               // is empty.
               sb.AppendLine(" $.ajax({");
               sb.AppendLine(" type: \"POST\",");
               sb.AppendLine("");
               sb.AppendFormat("url: \"{0}?{1}=\"+rec.value,", Url, name);
               sb.AppendLine(" dataType: \"json\",");
               sb.AppendLine(" data: {");
               sb.AppendLine("");
               sb.AppendFormat(" selectID:  rec.id,");
               sb.AppendFormat(" selectValue:  rec.value,");
               sb.AppendFormat(" selectText:  rec.text");
               sb.AppendLine(" },");
               sb.AppendLine("     success: function(data) {");
               sb.AppendLine("     if (data) {");
               // The reply goes into innerHTML of the first element with id LabelId, so that
               // element must exist when the reply arrives.
               sb.AppendFormat("   $('#{0}')[0].innerHTML=data; ", LabelId);
               sb.AppendLine("    }");
               sb.AppendLine(" }");
               sb.AppendLine(" });");

               sb.AppendLine("\t} ");
               sb.AppendLine(" }); ");
               sb.AppendLine(" }) ");

               return sb.ToString();
           }
           catch (System.Exception)
           {

               throw;
           }
       }

       /// <summary>
       /// 联动combobox
       /// </summary>
       /// <typeparam name="TModel"></typeparam>
       /// <typeparam name="TProperty"></typeparam>
       /// <param name="htmlHelper"></param>
       /// <param name="expression"></param>
       /// <param name="FunctionName"></param>
       /// <param name="Url"></param>
       /// <returns></returns>
       public static string QCascadeComboboxForFunction<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
       Expression<Func<TModel, TProperty>> expression, string FunctionName, string Url)
       {

           try
           {
               Type thisTy = typeof(TModel);
               string name = ExpressionHelper.GetExpressionText(expression);
               PropertyInfo property = thisTy.GetProperty(name);

               object[] attrsource = property.GetCustomAttributes(typeof(HTMLInputBase), true);
               if (attrsource.Length > 0)
               {
                   HTMLInputBase readattr = (HTMLInputBase)attrsource[0];
                   if (readattr.TagType != QMinputType.combobox)
                   {
                       throw new System.Exception();
                   }
               }

               StringBuilder sb = new StringBuilder("$(function () {");
               sb.AppendFormat(" $('#{0}').combobox(", name);
               sb.Append(" { ");
               sb.AppendLine(" onSelect: function (rec){ ");

               sb.AppendLine(" $.ajax({");
               sb.AppendLine(" type: \"POST\",");
               sb.AppendLine("");
               sb.AppendFormat("url: \"{0}?{1}=\"+rec.value,", Url, name);
               sb.AppendLine(" dataType: \"json\",");
               sb.AppendLine(" data: {");
               sb.AppendLine("");
               sb.AppendFormat(" selectID:  rec.id,");
               sb.AppendFormat(" selectValue:  rec.value,");
               sb.AppendFormat(" selectText:  rec.text");
               sb.AppendLine(" },");
               sb.AppendLine("     success: function(data) {");
               sb.AppendLine("     if (data) {");
               // FunctionName is written as-is before "(data)", e.g. "fillArea" gives
               // "fillArea(data);". It must name a function that can be reached from the callback,
               // and it is called only when the reply is truthy.
               sb.AppendFormat("   {0}(data); ", FunctionName);
               sb.AppendLine("    }");
               sb.AppendLine(" }");
               sb.AppendLine(" });");

               sb.AppendLine("\t} ");
               sb.AppendLine(" }); ");
               sb.AppendLine(" }) ");

               return sb.ToString();
           }
           catch (System.Exception)
           {

               throw;
           }
       }
    }
}

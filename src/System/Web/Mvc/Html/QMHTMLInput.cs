/*
 * Renders form controls for a view model's properties as HTML strings or TagBuilders: text and
 * password inputs, textareas, number boxes, date pickers, selects and easyUI combobox or combotree
 * inputs. Each renderer uses reflection to find the named public property on TModel and reads an
 * attribute on it for width, validation, range and read-only settings. The Q methods read an
 * HTMLInput attribute and take required and update-only read-only state from a "panelType" value
 * in TempData. The QM methods read HTMLInputBase and its subclasses and use the attribute's own
 * Required and ReadOnly flags. QC and QMC pick a renderer from the attribute; most paths end in
 * easyUIInput or QMeasyUIInput.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObnoTo.WebUI;
using ObnoTo.WebUI.Attribute;
using System.Collections;
using System.Web.Mvc.Html;
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Reflection;
using ObnoTo.WebUI.HTMLHelper;
using System.Web.Routing;
using System.Web.WebPages;
using ObnoTo.WebUI.Common;
using System.Web;

namespace System.Web.Mvc.Html
{
    public static partial class QMHTMLInput
    {

        #region 用于easyUI UI框架
        /// <summary>
        /// Member names are formatted into "easyui-{name}" CSS classes by QTextArea and
        /// easyUIInput, so the exact spelling of each member is part of the emitted markup. The
        /// value also picks which attribute settings easyUIInput writes.
        /// </summary>
        public enum easyuiClass
        {
            validatebox,
            numberbox,
            /// <summary>
            /// Both date kinds make easyUIInput set editable="false"; only datebox also reformats
            /// the incoming value with the attribute's FormatDate.
            /// </summary>
            datebox,datetimebox,
            combobox,
            combotree,
            numberspinner
        }
        /// <summary>
        /// Suffixes that the date-range helpers add to a property name so the two inputs get
        /// distinct ids. Every renderer removes them from the name, and only from the name, before
        /// reflection, so both inputs post under the property's name. Stripping happens only when
        /// the suffix starts at index 2 or later, and Replace removes every occurrence:
        /// "Created_Begin" gives id "Created_Begin" and name "Created".
        /// </summary>
        private const string RangeBegin = "_Begin";
        private const string RangeEnd = "_End";


        /// <summary>
        /// Dispatches on the InputTypeAttribute of the property called inputName. The property must
        /// exist on TModel, because the GetProperty result is used without a null check. When
        /// several such attributes are found, only the first one counts.
        /// </summary>
        public static string QC<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            Type m = typeof(TModel);
            PropertyInfo getProperty = m.GetProperty(inputName);
            object[] attrs = getProperty.GetCustomAttributes(typeof(InputTypeAttribute), true);
            if (attrs.Length > 0)
            {
                InputTypeAttribute attrInput = (InputTypeAttribute)attrs[0];
                inputType inputType = attrInput.DataType;
                switch (inputType)
                {
                    // Each returning case produces finished markup. The password, combotree and
                    // dateRang cases fall out of the switch and yield an empty string.
                    case inputType.text:
                        return htmlHelper.QText<TModel>(inputName, inputValue);
                    case inputType.textArea:
                        // A new dictionary is passed because QTextArea writes class, style and
                        // validation keys into the dictionary it receives.
                        return htmlHelper.QTextArea<TModel>(inputName, inputValue, new Dictionary<string, object>());
                    case inputType.password:
                        break;
                    case inputType.combobox:
                        return htmlHelper.QCombobox<TModel>(inputName, inputValue, null);
                    case inputType.combotree:
                        break;
                    case inputType.datebox:
                        // QDateTime returns a TagBuilder, so ToString renders the single input
                        // element. The format string here decides both the picker format and how
                        // the value is displayed.
                        return htmlHelper.QDateTime<TModel>(inputName, inputValue, "yyyy-MM-dd").ToString();
                    case inputType.dateTimeBox:
                        return htmlHelper.QDateTime<TModel>(inputName, inputValue, "yyyy-MM-dd HH:mm:ss").ToString();
                    case inputType.dateRang:
                        break;
                    case inputType.checkBox:
                        // bool.Parse accepts only "True" or "False" in any letter case. Any other
                        // text, including an empty value, throws, so checkbox properties need a
                        // boolean string as inputValue.
                        return htmlHelper.CheckBox(inputName, bool.Parse(inputValue)).ToHtmlString();
                    case inputType.radio:
                        // The radio button's value is the property name itself. The checked state
                        // is parsed from inputValue in the same way as the checkbox.
                        return htmlHelper.RadioButton(inputName, inputName, bool.Parse(inputValue)).ToHtmlString();
                    case inputType.hidden:
                        return htmlHelper.Hidden(inputName, inputValue).ToString();
                    default:
                        break;
                }
            }
            // Reached when the property has no InputTypeAttribute or when its type has no renderer
            // in the switch.
            return string.Empty;
        }
        /// <summary>
        /// Forwards with an empty attribute dictionary, so the rendered control gets only the
        /// attributes it builds itself.
        /// </summary>
        public static string QC<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            return htmlHelper.QC<TModel, TProperty>(expression, new RouteValueDictionary());
        }
        /// <summary>
        /// The limit delegate gets the model type's short name and the expression text, for example
        /// "Order" and "Amount". A false result suppresses the control and returns "". With a null
        /// delegate the control always renders.
        /// </summary>
        public static string QC<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IsDisplayLimit limit)
        {
            Type m = typeof(TModel);
            // GetExpressionText gives the member path of the lambda, such as "Amount" for m =>
            // m.Amount. This text is the property name that limit receives.
            string propertyName = ExpressionHelper.GetExpressionText(expression);
            if (limit != null)
            {
                bool isflg = limit(m.Name, propertyName);
                if (!isflg) return "";
            }

            return htmlHelper.QC<TModel, TProperty>(expression, new RouteValueDictionary());
        }

        /// <summary>
        /// An anonymous object's public properties become attribute name/value pairs through
        /// RouteValueDictionary.
        /// </summary>
        public static string QC<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, object htmlAttributes)
        {
            return htmlHelper.QC<TModel, TProperty>(expression, new RouteValueDictionary(htmlAttributes));
        }

        /// <summary>
        /// Same limit check as the overload without attributes. The attributes are only converted
        /// once the limit has allowed rendering.
        /// </summary>
        public static string QC<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, object htmlAttributes, IsDisplayLimit limit)
        {
            Type m = typeof(TModel);
            string propertyName = ExpressionHelper.GetExpressionText(expression);
            if (limit != null)
            {
                bool isflg = limit(m.Name, propertyName);
                if (!isflg) return "";
            }

            return htmlHelper.QC<TModel, TProperty>(expression, new RouteValueDictionary(htmlAttributes));
        }

        #region 扩展 HTML
        /// <summary>
        /// 数据录入，例如文本框
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName">inputName控件名，对应的model的value的值</param>
        /// <param name="inputValue">inputValue显示的值的名称</param>
        /// <returns></returns>
        public static string QTextArea<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, IDictionary<string, object> htmlAttributes)
        {
            // Builds an easyUI validatebox textarea. htmlAttributes must be non-null and writable,
            // because class, style, required and validType are written straight into it.
            try
            {
                // TryGetValue overwrites this variable and leaves it null when TempData has no
                // "panelType", so the later checks test for null before casting.
                object curPanelType = ObnoTo.WebUI.panelType.Empty;
                htmlHelper.ViewContext.TempData.TryGetValue("panelType", out curPanelType);
                Type m = typeof(TModel);
                if (string.IsNullOrEmpty(inputName))
                {
                    // An empty name is rejected before any reflection or markup work.
                    throw new System.ArgumentException(string.Empty);
                }
                if (inputName.IndexOf(RangeBegin) > 1)
                {
                    inputName = inputName.Replace(RangeBegin, string.Empty);
                }
                else if (inputName.IndexOf(RangeEnd) > 1)
                {
                    inputName = inputName.Replace(RangeEnd, string.Empty);
                }

                // The class is set before the attribute lookup, so every textarea gets
                // easyui-validatebox even without an HTMLInput attribute, and any class passed by
                // the caller is replaced.
                string easyuiclassString = string.Format(@"easyui-{0}", easyuiClass.validatebox);
                htmlAttributes["class"] = easyuiclassString;
                // The lookup uses the stripped name, so a "_Begin" or "_End" variant still finds
                // its attribute.
                PropertyInfo getProperty = m.GetProperty(inputName);
                string strStyle = "";
                if (getProperty != null)
                {
                    object[] attrs = getProperty.GetCustomAttributes(typeof(HTMLInput), true);
                    if (attrs.Length > 0)
                    {
                        HTMLInput inputAttr = (HTMLInput)attrs[0];
                        if (inputAttr.Width > 0)
                        {
                            // Width and height form a style prefix that goes ahead of any caller
                            // style. With Width 200, Height 0 and a caller style "color:red", the
                            // result is "width:200px;color:red".
                            strStyle += string.Format("width:{0}px;", inputAttr.Width.ToString());
                        }

                        if (inputAttr.Height > 0)
                        {
                            strStyle += string.Format("height:{0}px;", inputAttr.Height.ToString());
                        }
                        if (htmlAttributes.Keys.Any(p => p == "class"))
                        {
                            htmlAttributes["class"] = easyuiclassString;
                        }
                        else
                        {
                            htmlAttributes.Add("class", easyuiclassString);
                        }


                        // When the caller gave no style, concatenating null leaves only the
                        // prefix. When there is no prefix either, the style attribute is an empty
                        // string.
                        htmlAttributes["style"] = strStyle + (htmlAttributes.ContainsKey("style") ? htmlAttributes["style"] : null);
                        // Required is written only while a panel type other than Empty is in
                        // TempData, so a blank or search panel never forces input.
                        if (inputAttr.required && curPanelType != null && (ObnoTo.WebUI.panelType)curPanelType != ObnoTo.WebUI.panelType.Empty)
                        {
                            // Add throws when the dictionary already has a "required" key, so
                            // callers must not pass one for a required field.
                            htmlAttributes.Add("required", "true");
                        }
                        string lengthString = "";
                        string inputAttrType = "";
                        // The validType text comes from the type name followed by a length range.
                        // With MaxLength 50 and DataType Empty it is "length[0,50]". A set
                        // DataType gives its enum name followed by "[0,50]", and a CustomType
                        // replaces the name but keeps the range.
                        if (inputAttr.MaxLength > 0)
                        {
                            lengthString = string.Format("[0,{0}]", inputAttr.MaxLength);
                            if (inputAttr.DataType == QDataType.Empty)
                            {
                                inputAttrType = "length";
                            }
                            else
                            {
                                inputAttrType = inputAttr.DataType.ToString();
                            }
                            if (!String.IsNullOrEmpty(inputAttr.CustomType))
                            {
                                inputAttrType = inputAttr.CustomType;
                            }
                            // Like the Add for required, this throws if the caller's dictionary
                            // already holds "validType".
                            htmlAttributes.Add("validType", inputAttrType + lengthString);
                        }
                        else
                        {
                            // Without MaxLength, validType is the DataType name or the CustomType,
                            // with CustomType winning. If neither is set, an empty validType is
                            // still added.
                            if (inputAttr.DataType != QDataType.Empty)
                            {
                                inputAttrType = inputAttr.DataType.ToString();
                            }
                            if (!String.IsNullOrEmpty(inputAttr.CustomType))
                            {
                                inputAttrType = inputAttr.CustomType;
                            }
                            htmlAttributes.Add("validType", inputAttrType);
                        }

                    }
                }
                // MVC's TextArea renders the element with name inputName and inputValue as its
                // text. The collected dictionary becomes its attributes.
                return htmlHelper.TextArea(inputName, inputValue, htmlAttributes).ToHtmlString();
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 数据录入，例如文本框
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName">inputName控件名，对应的model的value的值</param>
        /// <param name="inputValue">inputValue显示的值的名称，对应的model类的属性，通过反射机制获取对应的文本的名字或者ID作为附加管理</param>
        /// <returns></returns>
        public static string QText<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // Renders a validatebox text input. hiddenString is filled only when the field is
            // read-only in update mode, and its "_HID" input is then appended after the visible
            // one.
            string hiddenString = string.Empty;
            TagBuilder tb = htmlHelper.easyUIInput<TModel>(inputName, inputValue, easyuiClass.validatebox, out hiddenString);
            if (String.IsNullOrEmpty(hiddenString))
                return tb.ToString();
            else
                return tb.ToString() + hiddenString;
        }
        /// <summary>
        /// 数据录入，例如文本框
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName">inputName控件名，对应的model的value的值</param>
        /// <param name="inputValue">inputValue显示的值的名称，对应的model类的属性，通过反射机制获取对应的文本的名字或者ID作为附加管理</param>
        /// <returns></returns>
        public static string QPassWord<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // Same path as QText, but the password input type makes easyUIInput emit
            // type="password".
            string hiddenString = string.Empty;
            TagBuilder tb = htmlHelper.easyUIInput<TModel>(inputName, inputValue, inputType.password, easyuiClass.validatebox, out hiddenString);
            if (String.IsNullOrEmpty(hiddenString))
                return tb.ToString();
            else
                return tb.ToString() + hiddenString;
        }
        /// <summary>
        /// 数据录入，只允许录入Number类型的数据
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string QNumberFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            // The expression form of the number box. The number range and precision come from the
            // property's HTMLInput attribute, as in the string form.
            string hiddenString = string.Empty;
            TagBuilder tb = htmlHelper.easyUIInput<TModel, TProperty>(expression, easyuiClass.numberbox, out hiddenString);
            if (String.IsNullOrEmpty(hiddenString))
                return tb.ToString();
            else
                return tb.ToString() + hiddenString;
        }
        /// <summary>
        /// 数据录入，只允许录入数字
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static string QNumber<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // easyUIInput adds min, max and precision for a numberbox from the HTMLInput
            // attribute. A trailing hidden input appears only when the field is read-only in
            // update mode.
            string hiddenString = string.Empty;
            TagBuilder tb = htmlHelper.easyUIInput<TModel>(inputName, inputValue, easyuiClass.numberbox, out hiddenString);
            if (String.IsNullOrEmpty(hiddenString))
                return tb.ToString();
            else
                return tb.ToString() + hiddenString;
        }

        /// <summary>
        /// 数据录入，输入值必须为数字
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string QNumberSpinner<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            // Spinner input from an expression. It shares the numberbox attribute handling but
            // uses the numberspinner class.
            string hiddenString = string.Empty;
            TagBuilder tb = htmlHelper.easyUIInput<TModel, TProperty>(expression, easyuiClass.numberspinner, out hiddenString);
            if (String.IsNullOrEmpty(hiddenString))
                return tb.ToString();
            else
                return tb.ToString() + hiddenString;
        }
        /// <summary>
        /// 数据录入，输入值必须为数字
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static string QNumberSpinner<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // String-name form of the spinner. The returned markup is the input plus an optional
            // "_HID" hidden input.
            string hiddenString = string.Empty;
            TagBuilder tb = htmlHelper.easyUIInput<TModel>(inputName, inputValue, easyuiClass.numberspinner, out hiddenString);
            if (String.IsNullOrEmpty(hiddenString))
                return tb.ToString();
            else
                return tb.ToString() + hiddenString;
        }

        /// <summary>
        /// 日期录入，例如文本框
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <param name="dateFormate">date的格式 “yyyy-MM-dd”或者“yyyy-MM-dd HH:mm:ss”</param>
        /// <returns></returns>
        public static TagBuilder QDateTime<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, string dateFormate)
        {
            // Builds a text input driven by a WdatePicker onfocus script instead of an easyUI
            // class. isReadOnly records whether the update-mode read-only rule applied, and a
            // read-only input gets neither the picker class nor the script.
            bool isReadOnly = false;
            try
            {
                Type m = typeof(TModel);

                if (string.IsNullOrEmpty(inputName))
                {
                    throw new System.ArgumentException(string.Empty);
                }
                TagBuilder tb = new TagBuilder("input");
                // The id keeps any range suffix while the name is stripped, so two range inputs
                // have different ids but post under one field name.
                tb.MergeAttribute("id", inputName);
                tb.MergeAttribute("type", "text");
                if (inputName.IndexOf(RangeBegin) > 1)
                {
                    inputName = inputName.Replace(RangeBegin, string.Empty);
                }
                else if (inputName.IndexOf(RangeEnd) > 1)
                {
                    inputName = inputName.Replace(RangeEnd, string.Empty);
                }
                tb.MergeAttribute("name", inputName);
                PropertyInfo getProperty = m.GetProperty(inputName);
                if (getProperty != null)
                {
                    object[] attrs = getProperty.GetCustomAttributes(typeof(HTMLInput), true);
                    if (attrs.Length > 0)
                    {
                        // The panel type is read only when the property has an HTMLInput
                        // attribute. A missing TempData entry leaves null and disables the
                        // read-only rule.
                        object curPanelType = ObnoTo.WebUI.panelType.Empty;
                        htmlHelper.ViewContext.TempData.TryGetValue("panelType", out curPanelType);
                        HTMLInput inputAttr = (HTMLInput)attrs[0];
                        if (inputAttr.Width > 0)
                        {
                            tb.MergeAttribute("style", string.Format("width:{0}px", inputAttr.Width.ToString()));
                        }
                        // A field marked UpdateRead becomes read-only only when the panel type is
                        // Update. The class is assigned directly, so the later "Wdate" merge is
                        // skipped and never combined with it.
                        if (inputAttr.UpdateRead && curPanelType != null && (ObnoTo.WebUI.panelType)curPanelType == ObnoTo.WebUI.panelType.Update)
                        {
                            tb.MergeAttribute("readOnly", "readOnly");
                            tb.Attributes["class"] = "validatebox-readonly";
                            isReadOnly = true;
                        }
                    }
                }

                // A null or empty format falls back to date only. The same format is used for the
                // picker and for the displayed value.
                if (String.IsNullOrEmpty(dateFormate))
                {
                    dateFormate = "yyyy-MM-dd";
                }
                if (!isReadOnly)
                {
                    tb.MergeAttribute("class", "Wdate");

                    #region 多语言处理
                    // The picker language comes from the session key "MULT_LANG", so this needs a
                    // current HTTP context with session state. A missing value becomes "" and
                    // takes the default branch.
                    String strLangName = HttpContext.Current.Session["MULT_LANG"] as string;//多语言名称
                    
                    if(strLangName == null)
                    {
                        strLangName = "";
                    }
                    switch (strLangName)
                    {
                        case "zh-CN":
                            // With dateFormate "yyyy-MM-dd" and language "zh-CN", onfocus becomes
                            // "WdatePicker({dateFmt:'yyyy-MM-dd',lang:'zh-cn'})". Any other
                            // language omits the lang option.
                            tb.MergeAttribute("onfocus", "WdatePicker({dateFmt:'" + dateFormate + "',lang:'zh-cn'})");
                            break;
                        case "en":
                            tb.MergeAttribute("onfocus", "WdatePicker({dateFmt:'" + dateFormate + "',lang:'en'})");
                            break;
                        default:
                            tb.MergeAttribute("onfocus", "WdatePicker({dateFmt:'" + dateFormate + "'})");
                            break;
                    }
                    #endregion
                }
                // The value is parsed with the current culture's rules. Text that fails to parse
                // leaves default(DateTime), so no value attribute is written and the box shows
                // empty; a genuine DateTime.MinValue is dropped the same way.
                if (!String.IsNullOrEmpty(inputValue))
                {
                    DateTime value = default(DateTime);
                    DateTime.TryParse(inputValue, out value);
                    if (value != default(DateTime))
                    {
                        // The parsed value is formatted with the picker format, so a timestamp
                        // shown with "yyyy-MM-dd" loses its time part.
                        tb.MergeAttribute("value", value.ToString(dateFormate));
                    }
                }
                return tb;
            }
            catch (System.Exception)
            {
                throw;
            }

        }


        /// <summary>
        /// Date-only shortcut; the time part is not shown or picked.
        /// </summary>
        public static string QDateFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            return htmlHelper.QDateTimeFor<TModel, TProperty>(expression, "yyyy-MM-dd");
        }


        /// <summary>
        /// 数据录入，选择框，根据getProperty得到ComboboxAttribute的属性，判断下拉类型的获取模式，动态加载option或者路panelState
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName">inputName控件名，对应的model的value的值</param>
        /// <param name="inputValue">inputValue显示的值的名称</param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>
        public static string QCombobox<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, IDictionary<string, object> htmlAttributes)
        {
            // When the property has a ModelDictionary attribute, a select filled from that named
            // dictionary is returned and htmlAttributes are not used. Otherwise an easyUI combobox
            // input is built whose options the client loads from the attribute's JsonUtl.
            Type m = typeof(TModel);
            PropertyInfo getProperty = m.GetProperty(inputName);
            object[] attrs = getProperty.GetCustomAttributes(typeof(ModelDictionary), true);
            if (attrs.Length > 0)
            {
                string DictionaryName = string.Empty;
                ModelDictionary attr = (ModelDictionary)attrs[0];
                // A ModelDictionary attribute without a name falls back to the property name as
                // the dictionary key.
                if (String.IsNullOrEmpty(attr.DictionaryName))
                {
                    DictionaryName = inputName;
                }
                else
                {
                    DictionaryName = attr.DictionaryName;
                }
                return htmlHelper.QComboboxForDictionary(getProperty, DictionaryName, inputName, inputValue);
            }
            else
            {
                string hiddenString = string.Empty;
                TagBuilder tb = htmlHelper.easyUIInput<TModel>(inputName, inputValue, inputType.combobox, easyuiClass.combobox, out hiddenString);
                // TagBuilder.MergeAttributes does not replace existing keys by default, so caller
                // attributes cannot override the id, name, class or easyUI settings already
                // written.
                tb.MergeAttributes(htmlAttributes);
                if (String.IsNullOrEmpty(hiddenString))
                    return tb.ToString();
                else
                    return tb.ToString() + hiddenString;

            }
        }

        /// <summary>
        /// Always renders an easyUI combotree input, never a dictionary select. Caller attributes
        /// are merged only where easyUIInput has not already set the key.
        /// </summary>
        public static string QComboTree<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, IDictionary<string, object> htmlAttributes)
        {

            string hiddenString = string.Empty;
            TagBuilder tb = htmlHelper.easyUIInput<TModel>(inputName, inputValue, inputType.combotree, easyuiClass.combotree, out hiddenString);
            tb.MergeAttributes(htmlAttributes);
            if (String.IsNullOrEmpty(hiddenString))
                return tb.ToString();
            else
                return tb.ToString() + hiddenString;
        }
        /// <summary>
        /// easyui框架下，选择框显示数据字典，专门处理根据modeldictionary特性表达的字典显示
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="getProperty"></param>
        /// <param name="DictionaryName">字典名称，对应配置文件中的字典</param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        private static string QComboboxForDictionary(this HtmlHelper htmlHelper, PropertyInfo getProperty, string DictionaryName, string inputName, string inputValue)
        {
            // Forwards with no filter, so every entry of the dictionary becomes an option.
            try
            {
                return htmlHelper.QComboboxForDictionary(getProperty, DictionaryName, inputName, inputValue, null);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a select whose options come from a named dictionary: the entry key is the option
        /// value and the entry value is its HTML-encoded text. Without an HTMLInput attribute the
        /// select is returned with only its id and name and no options.
        /// </summary>
        private static string QComboboxForDictionary(this HtmlHelper htmlHelper, PropertyInfo getProperty, string DictionaryName, string inputName, string inputValue, Expression<Func<KeyValuePair<string, string>, bool>> expression)
        {
            try
            {

                TagBuilder tb = new TagBuilder("select");
                tb.MergeAttribute("id", inputName);
                tb.MergeAttribute("name", inputName);
                string sHidControl = string.Empty;
                object[] attrs = getProperty.GetCustomAttributes(typeof(HTMLInput), true);
                if (attrs.Length > 0)
                {
                    object curPanelType = ObnoTo.WebUI.panelType.Empty;
                    // Unlike the TryGetValue reads elsewhere, the ?? keeps Empty when TempData has
                    // no panel type. A missing entry therefore counts as Empty here, which adds
                    // the blank option and never marks the field required.
                    curPanelType = htmlHelper.ViewContext.TempData["panelType"] ?? curPanelType;
                    HTMLInput inputAttr = (HTMLInput)attrs[0];

                    Dictionary<string, string> ddic = new Dictionary<string, string>();
                    ModelDictionaryHandler.TryGetModelDictionary(DictionaryName, out ddic); //获取指定字典

                    IEnumerable<KeyValuePair<string, string>> datakvlist = null;
                    if (expression != null)
                    {
                        // The filter expression is compiled on every call and applied lazily as
                        // the options are enumerated. Option order follows the dictionary's own
                        // enumeration order.
                        datakvlist = ddic.Where(expression.Compile()); //表达式条件筛选
                    }
                    else
                    {
                        datakvlist = ddic;
                    }
                    tb.MergeAttribute("editable", "false");
                    if (inputAttr.required && curPanelType != null && (ObnoTo.WebUI.panelType)curPanelType != ObnoTo.WebUI.panelType.Empty)
                    {
                        tb.MergeAttribute("required", "true");
                    }
                    // Browsers do not submit disabled controls, so in update mode the value is
                    // carried by an extra hidden input named with the "_HID" suffix.
                    if (inputAttr.UpdateRead && curPanelType != null && (ObnoTo.WebUI.panelType)curPanelType == ObnoTo.WebUI.panelType.Update)
                    {
                        tb.MergeAttribute("disabled", "disabled");
                        sHidControl = htmlHelper.Hidden(inputName + "_HID", inputValue).ToString();
                    }
                    if (inputAttr.Width > 0)
                    {
                        tb.MergeAttribute("style", string.Format("width:{0}px", inputAttr.Width.ToString()));

                    }
                    // In an Empty panel a leading option with empty value and text lets the user
                    // choose nothing.
                    if (curPanelType != null && (ObnoTo.WebUI.panelType)curPanelType == ObnoTo.WebUI.panelType.Empty)
                    {
                        TagBuilder emptyOption = new TagBuilder("option");
                        emptyOption.SetInnerText(string.Empty);
                        emptyOption.MergeAttribute("value", string.Empty);
                        tb.InnerHtml += emptyOption.ToString();
                    }
                    foreach (KeyValuePair<string, string> item in datakvlist)
                    {
                        TagBuilder option = new TagBuilder("option");
                        option.SetInnerText(item.Value);
                        option.MergeAttribute("value", item.Key);
                        // Selection is an exact, case-sensitive string match between inputValue
                        // and the key. With no match no option is marked, and the browser shows
                        // the first one.
                        if (inputValue == item.Key)
                        {
                            option.MergeAttribute("selected", "true");
                        }
                        tb.InnerHtml += option.ToString();
                    }
                }
                // The hidden input follows the select so both post together; otherwise only the
                // select is returned.
                if (!String.IsNullOrEmpty(sHidControl))
                {
                    return tb.ToString() + sHidControl;
                }
                return tb.ToString();


            }
            catch (System.Exception)
            {
                throw;
            }

        }



        // QMEasyUIFramework Area
        /// <summary>
        /// Returns an input tag builder.
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <param name="type">The input type str.</param>
        /// <returns>An input tag builder.</returns>
        public static string QDateRangeFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {

            // Renders a pair of datebox inputs joined by "-": ids "Name_Begin" and "Name_End",
            // both posting as "Name". Only the two inputs are returned; the hidden strings from
            // either call are not included.
            string inputName = ExpressionHelper.GetExpressionText(expression);
            string hiddenString = string.Empty;
            // An empty value is passed, so each input starts blank and the datebox reformat step
            // does nothing.
            TagBuilder tb = htmlHelper.easyUIInput<TModel>(inputName + RangeBegin, string.Empty, easyuiClass.datebox, out hiddenString);
            TagBuilder tb2 = htmlHelper.easyUIInput<TModel>(inputName + RangeEnd, string.Empty, easyuiClass.datebox, out hiddenString);
            return tb.ToString() + "-" + tb2.ToString();

        }

        #endregion
        #endregion


        #region QMEasyUIFramework Area
        /// <summary>
        /// Returns an input tag builder.
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <param name="type">The input type str.</param>
        /// <returns>An input tag builder.</returns>
        public static TagBuilder easyUIInput<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, easyuiClass validType, out string hiddenString)
        {
            // Forwards with the plain text input type. The easyUI class and attribute rules still
            // come from validType.
            return htmlHelper.easyUIInput(expression, inputType.text, validType, out hiddenString);
        }

        /// <summary>
        /// String-name form with the text input type, used by QText, QNumber, QNumberSpinner and
        /// the range helpers.
        /// </summary>
        private static TagBuilder easyUIInput<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, easyuiClass validType, out string hiddenString)
        {
            return htmlHelper.easyUIInput<TModel>(inputName, inputValue, inputType.text, validType, out hiddenString);
        }

        /// <summary>
        /// Core input builder for the Q family. It writes id, name, type and an "easyui-" class,
        /// then adds attribute-driven settings for the chosen easyUI kind. Panel-dependent required
        /// and read-only rules come last, and the value is written at the end because the datebox
        /// case may rewrite it.
        /// </summary>
        private static TagBuilder easyUIInput<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, inputType iType, easyuiClass validType, out string hiddenString)
        {
            try
            {
                // Set first so callers see an empty string whenever no read-only hidden input is
                // produced.
                hiddenString = string.Empty;
                Type m = typeof(TModel);
                if (string.IsNullOrEmpty(inputName))
                {
                    throw new System.ArgumentException(string.Empty);
                }
                TagBuilder tb = new TagBuilder("input");
                tb.MergeAttribute("id", inputName);
                if (inputName.IndexOf(RangeBegin) > 1)
                {
                    inputName = inputName.Replace(RangeBegin, string.Empty);
                }
                else if (inputName.IndexOf(RangeEnd) > 1)
                {
                    inputName = inputName.Replace(RangeEnd, string.Empty);
                }

                tb.MergeAttribute("name", inputName);

                // Only hidden and password change the input type; every other inputType, including
                // combobox, renders type="text".
                if (iType == inputType.hidden)
                {
                    tb.MergeAttribute("type", "hidden");
                }
                else if (iType == inputType.password)
                {
                    tb.MergeAttribute("type", "password");
                }
                else
                {
                    tb.MergeAttribute("type", "text");
                }

                // The enum member name becomes the class, so validType numberbox gives class
                // "easyui-numberbox".
                string validTypeStr = string.Format(@"easyui-{0}", validType);
                tb.MergeAttribute("class", validTypeStr);

                // Without a matching property or HTMLInput attribute, the input carries only id,
                // name, type, class and value.
                PropertyInfo getProperty = m.GetProperty(inputName);
                if (getProperty != null)
                {
                    object[] attrs = getProperty.GetCustomAttributes(typeof(HTMLInput), true);
                    if (attrs.Length > 0)
                    {
                        HTMLInput inputAttr = (HTMLInput)attrs[0];
                        if (inputAttr.Width > 0)
                        {
                            tb.MergeAttribute("style", string.Format("width:{0}px", inputAttr.Width.ToString()));
                        }
                        switch (validType)
                        {
                            case easyuiClass.validatebox:
                                string lengthString = "";
                                string inputAttrType = "";
                                // With MaxLength 20 and DataType Empty, validType is
                                // "length[0,20]". A CustomType replaces "length" or the DataType
                                // name but keeps the range suffix.
                                if (inputAttr.MaxLength > 0)
                                {
                                    lengthString = string.Format("[0,{0}]", inputAttr.MaxLength);
                                    if (inputAttr.DataType == QDataType.Empty)
                                    {
                                        inputAttrType = "length";
                                    }
                                    else
                                    {
                                        inputAttrType = inputAttr.DataType.ToString();
                                    }
                                    if (!String.IsNullOrEmpty(inputAttr.CustomType))
                                    {
                                        inputAttrType = inputAttr.CustomType;
                                    }


                                    tb.MergeAttribute("validType", inputAttrType + lengthString);
                                }
                                else
                                {
                                    // Without MaxLength, the attribute is the DataType name or
                                    // CustomType, and it is written as an empty string when
                                    // neither is set.
                                    if (inputAttr.DataType != QDataType.Empty)
                                    {
                                        inputAttrType = inputAttr.DataType.ToString();
                                    }
                                    if (!String.IsNullOrEmpty(inputAttr.CustomType))
                                    {
                                        inputAttrType = inputAttr.CustomType;
                                    }
                                    tb.MergeAttribute("validType", inputAttrType);
                                }
                                break;

                            case easyuiClass.numberbox:
                                // decimal.MinValue and decimal.MaxValue mean no bound, so min or
                                // max is written only for values the attribute actually set.
                                // Precision is written only when positive.
                                if (inputAttr.NumberMin != decimal.MinValue)
                                {
                                    tb.MergeAttribute("min", inputAttr.NumberMin.ToString());
                                }
                                if (inputAttr.NumberMax != decimal.MaxValue)
                                {
                                    tb.MergeAttribute("max", inputAttr.NumberMax.ToString());
                                }
                                if (inputAttr.precision > 0)
                                {
                                    tb.MergeAttribute("precision", inputAttr.precision.ToString());
                                }
                                break;
                            case easyuiClass.numberspinner:
                                if (inputAttr.NumberMin != decimal.MinValue)
                                {
                                    tb.MergeAttribute("min", inputAttr.NumberMin.ToString());
                                }
                                if (inputAttr.NumberMax != decimal.MaxValue)
                                {
                                    tb.MergeAttribute("max", inputAttr.NumberMax.ToString());
                                }
                                if (inputAttr.precision > 0)
                                {
                                    tb.MergeAttribute("precision", inputAttr.precision.ToString());
                                }
                                break;
                            case easyuiClass.datebox:
                                // A value that parses and has a FormatDate is rewritten before it
                                // is emitted. Text that does not parse is kept unchanged.
                                if (!String.IsNullOrEmpty(inputValue) && !String.IsNullOrEmpty(inputAttr.FormatDate))
                                {
                                    DateTime value = DateTime.MaxValue;
                                    if (DateTime.TryParse(inputValue, out value))
                                    {
                                        if (value != default(DateTime))
                                        {
                                            inputValue = value.ToString(inputAttr.FormatDate);
                                        }
                                    }
                                }
                                tb.MergeAttribute("editable", "false");
                                break;
                            case easyuiClass.datetimebox:
                                tb.MergeAttribute("editable", "false");
                                break;
                            case easyuiClass.combobox:
                                // The client combobox maps the id and text fields of each JSON
                                // item loaded from url to option value and label.
                                tb.MergeAttribute("valueField", "id");
                                tb.MergeAttribute("textField", "text");
                                tb.MergeAttribute("editable", "false");
                                if (!String.IsNullOrEmpty(inputAttr.JsonUtl))
                                {
                                    tb.MergeAttribute("url", inputAttr.JsonUtl);
                                }
                                if (inputAttr.multiple)
                                {
                                    tb.MergeAttribute("multiple", "true");
                                }
                                break;
                            case easyuiClass.combotree:

                                if (!String.IsNullOrEmpty(inputAttr.JsonUtl))
                                {
                                    tb.MergeAttribute("url", inputAttr.JsonUtl);
                                }
                                if (inputAttr.multiple)
                                {
                                    tb.MergeAttribute("multiple", "true");
                                }
                                break;


                        }
                        // TryGetValue leaves null when TempData has no panel type, and the null
                        // checks then disable both rules below.
                        object curPanelType = ObnoTo.WebUI.panelType.Empty;
                        htmlHelper.ViewContext.TempData.TryGetValue("panelType", out curPanelType);
                        if (inputAttr.required && curPanelType != null && (ObnoTo.WebUI.panelType)curPanelType != ObnoTo.WebUI.panelType.Empty)
                        {
                            tb.MergeAttribute("required", "true");
                        }
                        if (inputAttr.UpdateRead && curPanelType != null && (ObnoTo.WebUI.panelType)curPanelType == ObnoTo.WebUI.panelType.Update)
                        {

                            // Only an inputType.combobox caller gets disabled. Every other type
                            // becomes readOnly, and its class is replaced so the easyUI class is
                            // removed.
                            switch (iType)
                            {
                                case inputType.combobox:
                                    tb.MergeAttribute("disabled", "disabled");
                                    break;

                                default:
                                    tb.MergeAttribute("readOnly", "readOnly");
                                    tb.Attributes["class"] = "validatebox-readonly";
                                    break;
                            }


                            // Built after the datebox reformat, so the hidden copy carries the
                            // same formatted value as the visible input.
                            hiddenString = htmlHelper.Hidden(inputName + "_HID", inputValue).ToString();


                        }

                        if (inputAttr.Width > 0)
                        {
                            tb.MergeAttribute("style", string.Format("width:{0}px", inputAttr.Width.ToString()));
                        }
                    }
                }
                // An empty value writes no value attribute, so the input renders blank.
                if (!String.IsNullOrEmpty(inputValue))
                {
                    tb.MergeAttribute("value", inputValue);
                }

                return tb;


            }
            catch (System.Exception)
            {
                throw;
            }
        }


        #endregion


        #region 组合框
        /// <summary>
        /// 数据录入，只读文本框
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string QReadOnlyTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            // Forwards with null attributes, so only the attributes the target overload builds
            // itself are emitted.
            return htmlHelper.QReadOnlyTextboxFor<TModel, TProperty>(expression, null);
        }
        #endregion

        #region QMEasyUIFramework自定义控件 基于[ModelTag(Editor)]标签

        /// <summary>
        /// easyUI模式TextBox
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static string QMC<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // Dispatches on the TagType of the property's HTMLInputBase attribute. Only
            // validateBox, combobox, combotree and hidden render; every other type, and a property
            // without the attribute, gives an empty string. As in QC, the property must exist on
            // TModel.
            Type m = typeof(TModel);
            PropertyInfo getProperty = m.GetProperty(inputName);
            object[] attrs = getProperty.GetCustomAttributes(typeof(HTMLInputBase), true);
            if (attrs.Length > 0)
            {
                HTMLInputBase attrInput = (HTMLInputBase)attrs[0];
                QMinputType inputType = attrInput.TagType;
                switch (inputType)
                {
                    case QMinputType.validateBox:
                        return htmlHelper.QMText<TModel>(inputName, inputValue);
                    case QMinputType.textArea:
                        break;
                    case QMinputType.password:
                        break;
                    case QMinputType.combobox:
                        return htmlHelper.QMCombobox<TModel>(inputName, inputValue);
                    case QMinputType.combotree:
                        return htmlHelper.QMComboTree<TModel>(inputName, inputValue);
                    case QMinputType.datebox:
                        break;
                    case QMinputType.datetimebox:
                        break;
                    case QMinputType.dateRang:
                        break;
                    case QMinputType.checkBox:
                        break;
                    case QMinputType.radio:
                        break;
                    case QMinputType.hidden:
                        return htmlHelper.Hidden(inputName, inputValue).ToString();
                    default:
                        break;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// easyUI模式TextBox
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string QMCFor<TModel, TProperty>(
                   this HtmlHelper<TModel> htmlHelper,
                           Expression<Func<TModel, TProperty>> expression)
        {
            // Forwards with an empty attribute dictionary.
            return htmlHelper.QMCFor(expression, new RouteValueDictionary());
        }

        /// <summary>
        /// easyUI模式TextBox
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>
        public static string QMCFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
                          Expression<Func<TModel, TProperty>> expression, object htmlAttributes)
        {
            // The anonymous object's properties become attribute pairs before forwarding.
            return htmlHelper.QMCFor(expression, new RouteValueDictionary(htmlAttributes));
        }

        #region QMEasyUIFramework Area
        /// <summary>
        /// Returns an input tag builder.
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <param name="type">The input type str.</param>
        /// <returns>An input tag builder.</returns>
        public static string QMDateRangeFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {

            // QM form of the date range pair. Both inputs go through the datebox case of
            // QMeasyUIInput, which casts the property's attribute to HTMLDatebox, so a property
            // with another HTMLInputBase subclass throws an invalid cast.
            string inputName = ExpressionHelper.GetExpressionText(expression);
            TagBuilder tb = htmlHelper.QMeasyUIInput<TModel>(inputName + RangeBegin, string.Empty, QMinputType.datebox);
            TagBuilder tb2 = htmlHelper.QMeasyUIInput<TModel>(inputName + RangeEnd, string.Empty, QMinputType.datebox);
            return tb.ToString() + "-" + tb2.ToString();

        }

        #endregion

        #region 扩展 HTML

        /// <summary>
        /// EasyUIFramework 显示数据字典，专门处理根据modeldictionary特性表达的字典显示
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="getProperty"></param>
        /// <param name="DictionaryName">字典名称，对应配置文件中的字典</param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        private static string QMComboboxForDictionary(this HtmlHelper htmlHelper, PropertyInfo getProperty, string DictionaryName, string inputName, string inputValue)
        {
            try
            {
                // Forwards with no filter, so every dictionary entry becomes an option.
                return htmlHelper.QMComboboxForDictionary(getProperty, DictionaryName, inputName, inputValue, null);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// QM form of the dictionary select. Required and ReadOnly come straight from the attribute
        /// with no panel type. Read-only adds readonly="true" rather than disabled, and the select
        /// carries the easyui-combobox class.
        /// </summary>
        private static string QMComboboxForDictionary(this HtmlHelper htmlHelper, PropertyInfo getProperty, string DictionaryName, string inputName, string inputValue, Expression<Func<KeyValuePair<string, string>, bool>> expression)
        {
            try
            {

                TagBuilder tb = new TagBuilder("select");
                tb.MergeAttribute("id", inputName);
                tb.MergeAttribute("name", inputName);
                string sHidControl = string.Empty;
                object[] attrs = getProperty.GetCustomAttributes(typeof(HTMLInputBase), true);
                if (attrs.Length > 0)
                {
                    HTMLInputBase inputAttr = (HTMLInputBase)attrs[0];

                    Dictionary<string, string> ddic = new Dictionary<string, string>();
                    ModelDictionaryHandler.TryGetModelDictionary(DictionaryName, out ddic); //获取指定字典

                    IEnumerable<KeyValuePair<string, string>> datakvlist = null;
                    if (expression != null)
                    {
                        // As in the Q form, the filter is compiled on each call and applied while
                        // the options are enumerated.
                        datakvlist = ddic.Where(expression.Compile()); //表达式条件筛选
                    }
                    else
                    {
                        datakvlist = ddic;
                    }
                    tb.MergeAttribute("editable", "false");
                    if (inputAttr.Required)
                    {
                        tb.MergeAttribute("required", "true");
                    }
                    if (inputAttr.ReadOnly)
                    {
                        tb.MergeAttribute("readonly", "true");
                        // The hidden "_HID" input repeats the value whenever the attribute is
                        // read-only, independent of any panel state.
                        sHidControl = htmlHelper.Hidden(inputName + "_HID", inputValue).ToString();
                    }
                    if (inputAttr.Width > 0)
                    {
                        tb.MergeAttribute("style", string.Format("width:{0}px", inputAttr.Width.ToString()));

                    }
                    tb.MergeAttribute("class", "easyui-combobox");
                    // A leading option with an empty value is always added, with a single
                    // space-like character as its visible text.
                    TagBuilder emptyOption = new TagBuilder("option");
                    emptyOption.SetInnerText("　");
                    emptyOption.MergeAttribute("value", string.Empty);
                    tb.InnerHtml += emptyOption.ToString();
                    foreach (KeyValuePair<string, string> item in datakvlist)
                    {
                        TagBuilder option = new TagBuilder("option");
                        option.SetInnerText(item.Value);
                        option.MergeAttribute("value", item.Key);
                        // An exact string match with the key marks the option selected; a value
                        // with no match leaves none marked.
                        if (inputValue == item.Key)
                        {
                            option.MergeAttribute("selected", "true");
                        }
                        tb.InnerHtml += option.ToString();
                    }
                }
                if (!String.IsNullOrEmpty(sHidControl))
                {
                    return tb.ToString() + sHidControl;
                }
                return tb.ToString();


            }
            catch (System.Exception)
            {
                throw;
            }

        }


        /// <summary>
        /// easyUI模式TextBox
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>
        private static string QMTextFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
                                           Expression<Func<TModel, TProperty>> expression, IDictionary<string, object> htmlAttributes)
        {
            // Delegates to the validateBox form of QMeasyUIInputFor and renders only the resulting
            // input.
            TagBuilder tb = htmlHelper.QMeasyUIInputFor(expression, htmlAttributes);
            return tb.ToString();
        }

        /// <summary>
        /// easyUI模式TextBox
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static string QMText<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // validateBox input by property name; the text validation rules come from an HTMLText
            // attribute on the property.
            TagBuilder tb = htmlHelper.QMeasyUIInput<TModel>(inputName, inputValue);
            return tb.ToString();
        }

        /// <summary>
        /// easyUI模式TextBox
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string QMReadOnlyTextboxFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            // Forwards with null attributes, so only the attributes the target overload builds
            // itself are emitted.
            return htmlHelper.QMReadOnlyTextboxFor<TModel, TProperty>(expression, null);
        }
        /// <summary>
        /// easyUI框架的日期控件
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <param name="dateFormate">date的格式 “yyyy-MM-dd”或者“yyyy-MM-dd HH:mm:ss”</param>
        /// <returns></returns>
        public static TagBuilder QMDateTime<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, string dateFormate)
        {
            // Same picker input as QDateTime, but read-only comes only from the HTMLInputBase
            // ReadOnly flag and the picker script has no language option.
            bool isReadOnly = false;
            try
            {
                Type m = typeof(TModel);

                if (string.IsNullOrEmpty(inputName))
                {
                    throw new System.ArgumentException(string.Empty);
                }
                TagBuilder tb = new TagBuilder("input");
                tb.MergeAttribute("id", inputName);
                tb.MergeAttribute("type", "text");
                // As in every builder, the id keeps the range suffix and the name drops it.
                if (inputName.IndexOf(RangeBegin) > 1)
                {
                    inputName = inputName.Replace(RangeBegin, string.Empty);
                }
                else if (inputName.IndexOf(RangeEnd) > 1)
                {
                    inputName = inputName.Replace(RangeEnd, string.Empty);
                }
                tb.MergeAttribute("name", inputName);
                PropertyInfo getProperty = m.GetProperty(inputName);
                if (getProperty != null)
                {
                    object[] attrs = getProperty.GetCustomAttributes(typeof(HTMLInputBase), true);
                    if (attrs.Length > 0)
                    {
                        HTMLInputBase inputAttr = (HTMLInputBase)attrs[0];
                        if (inputAttr.Width > 0)
                        {
                            tb.MergeAttribute("style", string.Format("width:{0}px", inputAttr.Width.ToString()));
                        }
                        // A read-only date input gets no picker class or script, so it cannot open
                        // the calendar.
                        if (inputAttr.ReadOnly)
                        {
                            tb.MergeAttribute("readOnly", "readOnly");
                            tb.Attributes["class"] = "validatebox-readonly";
                            isReadOnly = true;

                        }

                    }
                }
                if (String.IsNullOrEmpty(dateFormate))
                {
                    dateFormate = "yyyy-MM-dd";
                }
                if (!isReadOnly)
                {
                    tb.MergeAttribute("class", "Wdate");
                    tb.MergeAttribute("onfocus", "WdatePicker({dateFmt:'" + dateFormate + "'})");
                }
                // A value that fails to parse, or parses to DateTime.MinValue, leaves the input
                // without a value attribute.
                if (!String.IsNullOrEmpty(inputValue))
                {
                    DateTime value = default(DateTime);
                    DateTime.TryParse(inputValue, out value);
                    if (value != default(DateTime))
                    {
                        tb.MergeAttribute("value", value.ToString(dateFormate));
                    }
                }
                return tb;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// easyUI框架选择框，根据getProperty是否带ComboboxAttribute特性,动态加载数据字典
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName">inputName控件名，对应的model的value的值</param>
        /// <param name="inputValue">inputValue显示的值的名称，对应的model类的属性，通过反射机制获取对应的文本的名字或者ID作为附加管理</param>
        /// <returns></returns>
        public static string QMCombobox<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // Forwards with null attributes, so the non-dictionary path gets no caller attributes.
            return htmlHelper.QMCombobox<TModel>(inputName, inputValue, null);
        }

        /// <summary>
        /// With a ModelDictionary attribute, a select is built and htmlAttributes are not used.
        /// Otherwise a combobox input is built through QMeasyUIInput, which needs the property's
        /// attribute to be an HTMLCombobox.
        /// </summary>
        public static string QMCombobox<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, IDictionary<string, object> htmlAttributes)
        {
            Type m = typeof(TModel);
            PropertyInfo getProperty = m.GetProperty(inputName);
            object[] attrs = getProperty.GetCustomAttributes(typeof(ModelDictionary), true);
            if (attrs.Length > 0)
            {
                string DictionaryName = string.Empty;
                ModelDictionary attr = (ModelDictionary)attrs[0];
                if (String.IsNullOrEmpty(attr.DictionaryName))
                {
                    DictionaryName = inputName;
                }
                else
                {
                    DictionaryName = attr.DictionaryName;
                }
                return htmlHelper.QMComboboxForDictionary(getProperty, DictionaryName, inputName, inputValue);
            }
            else
            {
                TagBuilder tb = htmlHelper.QMeasyUIInput<TModel>(inputName, inputValue, QMinputType.combobox, htmlAttributes);
                return tb.ToString();
            }
        }
        /// <summary>
        /// 数据录入，easyUI组合容器
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName">inputName控件名，对应的model的value的值</param>
        /// <param name="inputValue">inputValue显示的值的名称，对应的model类的属性，通过反射机制获取对应的文本的名字或者ID作为附加管理</param>
        /// <returns></returns>
        public static string QMComboTree<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // With a ModelDictionary attribute, this renders the same flat select as QMCombobox
            // rather than a tree. Otherwise the combotree path of QMeasyUIInput needs an
            // HTMLComboTree attribute.
            Type m = typeof(TModel);
            PropertyInfo getProperty = m.GetProperty(inputName);
            object[] attrs = getProperty.GetCustomAttributes(typeof(ModelDictionary), true);
            if (attrs.Length > 0)
            {
                string DictionaryName = string.Empty;
                ModelDictionary attr = (ModelDictionary)attrs[0];
                if (String.IsNullOrEmpty(attr.DictionaryName))
                {
                    DictionaryName = inputName;
                }
                else
                {
                    DictionaryName = attr.DictionaryName;
                }
                return htmlHelper.QMComboboxForDictionary(getProperty, DictionaryName, inputName, inputValue);
            }
            else
            {
                TagBuilder tb = htmlHelper.QMeasyUIInput<TModel>(inputName, inputValue, QMinputType.combotree);
                return tb.ToString();
            }
        }

        #endregion
        #endregion

        #region 文本框
        /// <summary>
        /// 数据录入，只允许录入密码
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static string QMPassWord<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, object inputValue, IDictionary<string, object> htmlAttributes)
        {
            // A null value becomes "", so no value attribute is written. Any other object is
            // rendered through its ToString.
            TagBuilder tb = htmlHelper.QMeasyUIInput<TModel>(inputName, inputValue == null ? "" : inputValue.ToString(), QMinputType.password, htmlAttributes);
            return tb.ToString();
        }
        #endregion

        #region 数字框
        /// <summary>
        /// 数据录入，只允许录入Number类型的数据
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string QMNumberFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IDictionary<string, object> htmlAttributes)
        {
            // The numberbox case casts the property's attribute to HTMLNumberbox, so the property
            // must carry that subclass.
            TagBuilder tb = htmlHelper.QMeasyUIInputFor<TModel, TProperty>(expression, QMinputType.numberbox, htmlAttributes);
            return tb.ToString();
        }
        /// <summary>
        /// 数据录入，只允许录入数字
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static string QMNumber<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // String-name form; the property's attribute must be an HTMLNumberbox for the
            // numberbox case.
            TagBuilder tb = htmlHelper.QMeasyUIInput<TModel>(inputName, inputValue, QMinputType.numberbox);
            return tb.ToString();
        }
        /// <summary>
        /// 数据录入，输入值必须为数字
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string QMNumberSpinnerFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, int increment, IDictionary<string, object> htmlAttributes)
        {
            // The attribute must be an HTMLNumberSpinner. An increment of 0 becomes 1 while any
            // other value passes through, so 0 gives "1" and 5 gives "5".
            TagBuilder tb = htmlHelper.QMeasyUIInputFor<TModel, TProperty>(expression, QMinputType.numberspinner, htmlAttributes);
            if (increment == 0)
            {
                increment++;
            }
            // MergeAttribute does not replace, so an "increment" already supplied through
            // htmlAttributes wins over the argument.
            tb.MergeAttribute("increment", increment.ToString());
            return tb.ToString();
        }
        /// <summary>
        ///  数据录入，输入值必须为数字
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName"></param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static string QMNumberSpinner<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // String-name form without caller attributes, so the spinner has no increment
            // attribute.
            TagBuilder tb = htmlHelper.QMeasyUIInput<TModel>(inputName, inputValue, QMinputType.numberspinner);
            return tb.ToString();
        }
        #endregion

        #region QMeasyUIInput
        /// <summary>
        /// Returns an input tag builder.
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="expression"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns>An input tag builder.</returns>
        public static TagBuilder QMeasyUIInputFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IDictionary<string, object> htmlAttributes)
        {
            // Defaults to validateBox, which requires an HTMLText attribute on the property if it
            // has any HTMLInputBase attribute.
            return htmlHelper.QMeasyUIInputFor<TModel, TProperty>(expression, QMinputType.validateBox, htmlAttributes);
        }

        private static TagBuilder QMeasyUIInput<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue)
        {
            // Default text input of the QM family.
            return htmlHelper.QMeasyUIInput<TModel>(inputName, inputValue, QMinputType.validateBox);
        }

        private static TagBuilder QMeasyUIInput<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, QMinputType iType)
        {
            // No caller attributes, so only attribute-driven settings appear.
            return htmlHelper.QMeasyUIInput<TModel>(inputName, inputValue, iType, null);
        }

        /// <summary>
        /// Core input builder for the QM family. It writes id, name, type and an easyUI class, then
        /// adds settings from the property's HTMLInputBase subclass and the Required and ReadOnly
        /// flags. Caller attributes are merged next, and the read-only class is added last.
        /// </summary>
        private static TagBuilder QMeasyUIInput<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, QMinputType iType, IDictionary<string, object> htmlAttributes)
        {
            try
            {
                Type m = typeof(TModel);
                if (string.IsNullOrEmpty(inputName))
                {
                    throw new System.ArgumentException(string.Empty);
                }
                TagBuilder tb = new TagBuilder("input");
                tb.MergeAttribute("id", inputName);
                if (inputName.IndexOf(RangeBegin) > 1)
                {
                    inputName = inputName.Replace(RangeBegin, string.Empty);
                }
                else if (inputName.IndexOf(RangeEnd) > 1)
                {
                    inputName = inputName.Replace(RangeEnd, string.Empty);
                }
                tb.MergeAttribute("name", inputName);

                // Hidden inputs get no class. Password inputs reuse the validatebox class, and
                // other types use the lower-cased enum name, so validateBox gives
                // "easyui-validatebox".
                if (iType == QMinputType.hidden)
                {
                    tb.MergeAttribute("type", "hidden");
                }
                else if (iType == QMinputType.password)
                {
                    tb.MergeAttribute("type", "password");
                    tb.MergeAttribute("class", string.Format("easyui-{0}", "validatebox"));
                }
                else
                {
                    tb.MergeAttribute("type", "text");
                    tb.MergeAttribute("class", string.Format("easyui-{0}", iType.ToString().ToLower()));
                }
                // Despite the name, this collects CSS declarations (width and ime-mode), which are
                // written into the style attribute after the switch.
                System.Text.StringBuilder strDataOption = new System.Text.StringBuilder();
                PropertyInfo getProperty = m.GetProperty(inputName);
                // Unlike the Q builder, a missing property is tolerated here and gives a bare
                // input.
                object[] attrs = getProperty == null ? null : getProperty.GetCustomAttributes(typeof(HTMLInputBase), true);
                if (attrs != null && attrs.Length > 0)
                {
                    HTMLInputBase inputAttr = (HTMLInputBase)attrs[0];
                    if (inputAttr.Width > 0)
                    {
                        strDataOption.Append(string.Format("width:{0}px;", inputAttr.Width.ToString()));
                    }

                    #region  switch (iType)
                    // Each case casts the first attribute to the subclass for that control type.
                    // The attribute's runtime type must match iType, or an InvalidCastException is
                    // thrown.
                    switch (iType)
                    {
                        case QMinputType.validateBox:

                            HTMLText textBoxAttr = (HTMLText)attrs[0];
                            System.Text.StringBuilder validTypeOption = new System.Text.StringBuilder();
                            System.Text.StringBuilder validTypeValues = new System.Text.StringBuilder();
                            //为文本框时，取得验证类型
                            if (textBoxAttr.DataType == QDataType.Empty)
                            {
                                if (textBoxAttr.MaxLength > 0)
                                {
                                    validTypeValues.AppendFormat("length:[0,{0}],", textBoxAttr.MaxLength);
                                }
                                if (!String.IsNullOrEmpty(textBoxAttr.CustomType))
                                {
                                    validTypeValues.AppendFormat("{0}:['',''],", textBoxAttr.CustomType);
                                }
                                // A non-blank AjaxUrl adds a rule named AjaxVal with the URL as
                                // its first parameter.
                                if (!String.IsNullOrWhiteSpace(textBoxAttr.AjaxUrl))//--ajaxurl验证方式
                                {
                                    validTypeValues.AppendFormat("AjaxVal:['{0}',''],", textBoxAttr.AjaxUrl);
                                }

                                if (validTypeValues.Length > 0)
                                {
                                    //多个验证规则中间用','隔开,去掉最后一个validTypeValues中最后一个','
                                    validTypeValues = validTypeValues.Remove(validTypeValues.Length - 1, 1);
                                    validTypeOption.Append(string.Format("validType:{{{0}}},", validTypeValues.ToString()));
                                }
                            }
                            else
                            {
                                // With a DataType set, rules form an array such as
                                // "validType:['Name','length[0,10]']". CustomType and AjaxUrl are
                                // ignored in this branch.
                                validTypeValues.AppendFormat("'{0}',", textBoxAttr.DataType.ToString());
                                if (textBoxAttr.MaxLength > 0)
                                {
                                    validTypeValues.AppendFormat("'length[0,{0}]',", textBoxAttr.MaxLength);
                                }
                                if (validTypeValues.Length > 0)
                                {
                                    //多个验证规则中间用','隔开,去掉最后一个validTypeValues中最后一个','
                                    validTypeValues = validTypeValues.Remove(validTypeValues.Length - 1, 1);
                                    validTypeOption.Append(string.Format("validType:[{0}],", validTypeValues.ToString()));
                                }
                            }

                            //get data-options values
                            if (validTypeOption.Length > 0)
                            {
                                validTypeOption = validTypeOption.Remove(validTypeOption.Length - 1, 1);
                                tb.MergeAttribute("data-options", validTypeOption.ToString());
                            }


                            if (!String.IsNullOrWhiteSpace(textBoxAttr.Placeholder))
                            {
                                tb.MergeAttribute("placeholder", textBoxAttr.Placeholder);
                            }
                            // CloseIme adds "ime-mode:disabled;" to the style text.
                            if (textBoxAttr.CloseIme)
                            {
                                strDataOption.Append("ime-mode:disabled;");
                            }
                            break;
                        case QMinputType.numberbox:

                            HTMLNumberbox numBox = (HTMLNumberbox)attrs[0];
                            // As in the Q builder, the decimal extremes mean no bound, and
                            // precision is written only when positive.
                            if (numBox.NumberMin != decimal.MinValue)
                            {
                                tb.MergeAttribute("min", numBox.NumberMin.ToString());
                            }
                            if (numBox.NumberMax != decimal.MaxValue)
                            {
                                tb.MergeAttribute("max", numBox.NumberMax.ToString());
                            }
                            if (numBox.NumberPrecision > 0)
                            {
                                tb.MergeAttribute("precision", numBox.NumberPrecision.ToString());
                            }
                            break;
                        case QMinputType.numberspinner:

                            HTMLNumberSpinner numSpinner = (HTMLNumberSpinner)attrs[0];

                            if (numSpinner.NumberMin != decimal.MinValue)
                            {
                                tb.MergeAttribute("min", numSpinner.NumberMin.ToString());
                            }
                            if (numSpinner.NumberMax != decimal.MaxValue)
                            {
                                tb.MergeAttribute("max", numSpinner.NumberMax.ToString());
                            }
                            if (numSpinner.NumberPrecision > 0)
                            {
                                tb.MergeAttribute("precision", numSpinner.NumberPrecision.ToString());
                            }
                            break;
                        case QMinputType.datebox:

                            HTMLDatebox dateBox = (HTMLDatebox)attrs[0];
                            //时间日期格式化字符串
                            if (!String.IsNullOrEmpty(inputValue) && !String.IsNullOrEmpty(dateBox.DateFormat))
                            {
                                DateTime value = DateTime.MaxValue;
                                if (DateTime.TryParse(inputValue, out value))
                                {
                                    if (value != default(DateTime))
                                    {
                                        inputValue = value.ToString(dateBox.DateFormat);
                                    }
                                }
                            }
                            tb.MergeAttribute("editable", "false");
                            break;
                        case QMinputType.datetimebox:
                            tb.MergeAttribute("editable", "false");
                            break;
                        case QMinputType.combobox:
                            HTMLCombobox combobox = (HTMLCombobox)attrs[0];
                            tb.MergeAttribute("valueField", "id");
                            tb.MergeAttribute("textField", "text");
                            tb.MergeAttribute("groupField", "group");
                            tb.MergeAttribute("editable", "false");
                            if (combobox.Multiple)
                            {
                                // bool.ToString writes "True" as the attribute value.
                                tb.MergeAttribute("multiple", combobox.Multiple.ToString());
                            }
                            if (!String.IsNullOrEmpty(combobox.ComboxJsonDataUrl))
                            {
                                // A "&" and the filter key and ViewData value are appended, so the
                                // configured URL must already have a query string. A missing
                                // ViewData entry leaves the parameter empty.
                                tb.MergeAttribute("url", combobox.ComboxJsonDataUrl
                                    + "&" + QMWebUIConstants.URL_DATATYPEFILTER
                                    + "=" + htmlHelper.ViewData[QMWebUIConstants.URL_DATATYPEFILTER]
                                );
                            }
                            break;
                        case QMinputType.combotree:
                            HTMLComboTree combotree = (HTMLComboTree)attrs[0];
                            tb.MergeAttribute("editable", "false");
                            if (combotree.Multiple)
                            {
                                // The combotree writes "multiple" as its value, unlike the
                                // combobox's "True".
                                tb.MergeAttribute("multiple", "multiple");
                            }
                            if (!String.IsNullOrEmpty(combotree.ComboxJsonDataUrl))
                            {
                                tb.MergeAttribute("url", combotree.ComboxJsonDataUrl);
                            }
                            break;
                    }
                    #endregion


                    if (inputAttr.Required)
                    {
                        tb.MergeAttribute("required", "true");
                    }
                    if (inputAttr.ReadOnly)
                    {
                        // Written as "readOnly"; the class step at the end compares key names
                        // case-insensitively so it still finds it.
                        tb.MergeAttribute("readOnly", "readOnly");
                    }


                    //merge new options
                    if (tb.Attributes.Keys.Any(p => p == "style"))
                    {
                        tb.Attributes["style"] = new System.Text.StringBuilder()
                                                               .Append(strDataOption.ToString())
                                                               .Append(tb.Attributes["style"]).ToString();
                    }
                    else
                    {
                        tb.MergeAttribute("style", strDataOption.ToString());
                    }


                }
                //设置初始值
                if (!String.IsNullOrEmpty(inputValue))
                {
                    tb.MergeAttribute("value", inputValue);
                }
                //merge htmlAttributes
                if (htmlAttributes != null)
                {
                    // For a key the builder already set, the caller value is put in front with a
                    // space for class, a semicolon for style and no separator otherwise. A caller
                    // class "wide" on "easyui-numberbox" gives "wide easyui-numberbox".
                    foreach (KeyValuePair<string, object> attr in htmlAttributes)
                    {
                        if (tb.Attributes.Keys.Any(p => p == attr.Key))
                        {
                            tb.Attributes[attr.Key] = attr.Value + (attr.Key == "class" ? " " : attr.Key == "style" ? ";" : "") + tb.Attributes[attr.Key];
                        }
                    }
                    // MergeAttributes without replacement then adds only the caller keys that were
                    // not present, so the combined values built above are kept.
                    tb.MergeAttributes(htmlAttributes);
                }
                //convert readonly atach
                if (tb.Attributes.Keys.Any(p => p.ToLower() == "readonly"))
                {
                    if (tb.Attributes.Keys.Any(p => p.ToLower() == "class"))
                    {
                        if (tb.Attributes["class"].IndexOf("easyui-combobox") < 0)
                        {
                            tb.Attributes["class"] = "validatebox-readonly " + tb.Attributes["class"];
                        }
                    }
                    else
                    {
                        tb.Attributes.Add("class", "validatebox-readonly");
                    }
                }

                return tb;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        #endregion
    }
}

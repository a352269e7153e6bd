/*
 * Builds display labels for view fields from property attributes and a multi-language table, and
 * renders a barcode span. The QV overloads read Description and HTMLInput attributes, while the
 * QMV overloads read QMDescription and HTMLInputBase. The expression-based overloads also look up
 * a translated label keyed by model type name and property path, and a non-empty translation
 * overrides the attribute text. A red asterisk is prefixed for required fields unless TempData
 * 'panelType' marks the page Readonly. BarCode appends a weighted check character and framing
 * characters to the input and wraps the result in a styled span.
 */
namespace System.Web.Mvc.Html
{
    /// <summary>
    /// HTML数据项数据读取
    /// </summary>
    public static class QMEncode
    {
        /// <summary>
        /// 读取Model相应属性的Description
        /// </summary>
        /// <typeparam name="TModel">Model</typeparam>
        /// <typeparam name="TProperty">属性名</typeparam>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">属性值</param>
        /// <returns>Description</returns>
        public static string QV<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression)
        {
            // A null limit skips the visibility check, so the label is always built.
            return QV<TModel, TProperty>(htmlHelper, expression, null);
        }

        /// <summary>
        /// 读取Model相应属性的Description
        /// </summary>
        /// <typeparam name="TModel">Model</typeparam>
        /// <typeparam name="TProperty">属性名</typeparam>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">属性值</param>
        /// <returns>Description</returns>
        public static string QV<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression, ObnoTo.WebUI.Attribute.IsDisplayLimit limit)
        {
            string retStr = string.Empty;
            try
            {
                object panelModel = ObnoTo.WebUI.panelType.Empty; //未定义情况下让整个界面是可修改的
                //读取panelModel
                panelModel = htmlHelper.ViewContext.TempData["panelType"] ?? panelModel;
                //这种外部定义的要读Model的Type
                Type ModelType = typeof(TModel);
                //读取属性名称
                string name = System.Web.Mvc.ExpressionHelper.GetExpressionText(expression);
                if (limit != null)
                {
                    // limit receives the model type's short name and the property path; a false
                    // answer hides the label by returning an empty string before any other work.
                    bool ret = limit(ModelType.Name, name);
                    if (!ret)
                    {
                        return "";
                    }
                }
                // For model type Order and m => m.Customer.Name, the path is 'Customer.Name',
                // giving label ID 'Order_Customer.Name', which GetLanguageLabel upper-cases before
                // lookup.
                string labelID = ModelType.Name + "_" + name;
                string languageLabel = GetLanguageLabel(labelID);
                if (string.IsNullOrEmpty(name))
                {
                    // An empty path, as produced by m => m, is rejected here; the language lookup
                    // above has already run by this point.
                    throw new ArgumentException(string.Empty);
                }

                //反射读取Model的属性
                System.Reflection.PropertyInfo prop = ModelType.GetProperty(name);
                if (prop == null)
                {
                    return name; //如果属性反射读不到直接返回属性名
                }
                // Inherited attributes are included, and only the first attribute of each kind is
                // used.
                object[] columns = prop.GetCustomAttributes(typeof(ObnoTo.WebUI.Attribute.Description), true);
                object[] ps = prop.GetCustomAttributes(typeof(ObnoTo.WebUI.Attribute.HTMLInput), true);
                //读取Description标识的属性
                if (columns.Length == 0)
                {
                    // Without a Description attribute the property name is used and any
                    // translation is ignored.
                    retStr = name;
                }
                else
                {
                    ObnoTo.WebUI.Attribute.Description col = (ObnoTo.WebUI.Attribute.Description)columns[0];
                    if (ps.Length == 0)
                    {
                        // A non-empty translation wins over the attribute text.
                        retStr = !string.IsNullOrEmpty(languageLabel) ? languageLabel : col.description;
                    }
                    else
                    {
                        ObnoTo.WebUI.Attribute.HTMLInput p = (ObnoTo.WebUI.Attribute.HTMLInput)ps[0];
                        //要运行的页面不为空且必须填写
                        if (p.required && panelModel != null && (ObnoTo.WebUI.panelType)panelModel != ObnoTo.WebUI.panelType.Readonly)
                        {
                            retStr = !string.IsNullOrEmpty(languageLabel) ? languageLabel : col.description;
                            // The result now contains HTML, so it shows as a red asterisk only
                            // when the view writes it without encoding. TempData 'panelType' must
                            // hold a panelType value, or the cast in the condition throws.
                            retStr = "<span style=\"color:#FF0000\">*</span>" + retStr;
                        }
                        else
                        {
                            retStr = !string.IsNullOrEmpty(languageLabel) ? languageLabel : col.description;
                        }
                    }
                }
                return retStr;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 读取属性的Description
        /// </summary>
        /// <typeparam name="TModel">Model</typeparam>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">属性值</param>
        /// <returns>Description</returns>
        public static string QV<TModel>(this HtmlHelper<TModel> htmlHelper, System.Reflection.PropertyInfo expression)
        {
            // This overload takes the property directly, so it does no language lookup and no
            // limit check; labels come only from the Description attribute.
            string retStr = string.Empty;
            try
            {
                object panelModel = ObnoTo.WebUI.panelType.Empty; //未定义情况下让整个界面是可修改的
                //读取panelModel
                panelModel = htmlHelper.ViewContext.TempData["panelType"] ?? panelModel;
                //读取属性名称
                string name = expression.Name;

                //反射读取Model的属性
                System.Reflection.PropertyInfo prop = expression;
                if (prop == null)
                {
                    return name; //如果属性反射读不到直接返回属性名
                }
                object[] columns = prop.GetCustomAttributes(typeof(ObnoTo.WebUI.Attribute.Description), true);
                object[] ps = prop.GetCustomAttributes(typeof(ObnoTo.WebUI.Attribute.HTMLInput), true);
                //读取Description标识的属性
                if (columns.Length == 0)
                {
                    retStr = name;
                }
                else
                {
                    ObnoTo.WebUI.Attribute.Description col = (ObnoTo.WebUI.Attribute.Description)columns[0];
                    if (ps.Length == 0)
                    {
                        retStr = col.description;
                    }
                    else
                    {
                        ObnoTo.WebUI.Attribute.HTMLInput p = (ObnoTo.WebUI.Attribute.HTMLInput)ps[0];
                        //要运行的页面不为空且必须填写
                        if (p.required && panelModel != null && (ObnoTo.WebUI.panelType)panelModel != ObnoTo.WebUI.panelType.Readonly)
                        {
                            retStr = "<span style=\"color:#FF0000\">*</span>" + col.description;
                        }
                        else
                        {
                            retStr = col.description;
                        }
                    }
                }
                return retStr;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 读取Model相应属性的Description
        /// </summary>
        /// <typeparam name="TModel">Model</typeparam>
        /// <typeparam name="TProperty">属性名</typeparam>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">属性值</param>
        /// <returns>Description</returns>
        public static string QMV<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression)
        {
            // Follows the same flow as the expression-based QV, but reads QMDescription and
            // HTMLInputBase and takes no limit parameter.
            string retStr = string.Empty;
            try
            {
                object panelModel = ObnoTo.WebUI.panelType.Empty;
                panelModel = htmlHelper.ViewContext.TempData["panelType"] ?? panelModel;
                //这种外部定义的要读Model的Type
                Type ModelType = typeof(TModel);
                //读取属性名称
                string name = System.Web.Mvc.ExpressionHelper.GetExpressionText(expression);
                string labelID = ModelType.Name + "_" + name;
                string languageLabel = GetLanguageLabel(labelID);
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(string.Empty);
                }

                //反射读取Model的属性
                System.Reflection.PropertyInfo prop = ModelType.GetProperty(name);
                if (prop == null)
                {
                    // Unlike QV, an unresolved property still returns its translation when one
                    // exists.
                    return !string.IsNullOrEmpty(languageLabel) ? languageLabel : name; //如果属性反射读不到直接返回多语言内容或属性名
                }
                object[] columns = prop.GetCustomAttributes(typeof(ObnoTo.WebUI.Attribute.QMDescription), true);
                object[] ps = prop.GetCustomAttributes(typeof(ObnoTo.WebUI.Attribute.HTMLInputBase), true);
                //读取QMDescription标识的属性
                if (columns.Length == 0)
                {
                    // No QMDescription attribute means the bare property name, even when a
                    // translation exists.
                    retStr = name;
                }
                else
                {
                    ObnoTo.WebUI.Attribute.QMDescription col = (ObnoTo.WebUI.Attribute.QMDescription)columns[0];
                    if (ps.Length == 0)
                    {
                        retStr = !string.IsNullOrEmpty(languageLabel) ? languageLabel : col.DescriptionText;
                    }
                    else
                    {
                        ObnoTo.WebUI.Attribute.HTMLInputBase p = (ObnoTo.WebUI.Attribute.HTMLInputBase)ps[0];
                        //要运行的页面不为空且必须填写
                        if (p.Required && panelModel != null && (ObnoTo.WebUI.panelType)panelModel != ObnoTo.WebUI.panelType.Readonly)
                        {
                            retStr = !string.IsNullOrEmpty(languageLabel) ? languageLabel : col.DescriptionText;
                            retStr = "<span style=\"color:#FF0000\">*</span>" + retStr;
                        }
                        else
                        {
                            retStr = !string.IsNullOrEmpty(languageLabel) ? languageLabel : col.DescriptionText;
                        }
                    }
                }
                return retStr;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 读取属性的Description
        /// </summary>
        /// <typeparam name="TModel">Model</typeparam>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">属性值</param>
        /// <returns>Description</returns>
        public static string QMV<TModel>(this HtmlHelper<TModel> htmlHelper, System.Reflection.PropertyInfo expression)
        {
            // Mirrors the PropertyInfo overload of QV but reads the QM attributes; it does no
            // translation and no limit check.
            string retStr = string.Empty;
            try
            {
                object panelModel = ObnoTo.WebUI.panelType.Empty;
                panelModel = htmlHelper.ViewContext.TempData["panelType"] ?? panelModel;
                //读取属性名称
                string name = expression.Name;

                //反射读取Model的属性
                System.Reflection.PropertyInfo prop = expression;
                if (prop == null)
                {
                    return name; //如果属性反射读不到直接返回属性名
                }
                object[] columns = prop.GetCustomAttributes(typeof(ObnoTo.WebUI.Attribute.QMDescription), true);
                object[] ps = prop.GetCustomAttributes(typeof(ObnoTo.WebUI.Attribute.HTMLInputBase), true);
                //读取Description标识的属性
                if (columns.Length == 0)
                {
                    retStr = name;
                }
                else
                {
                    ObnoTo.WebUI.Attribute.QMDescription col = (ObnoTo.WebUI.Attribute.QMDescription)columns[0];
                    if (ps.Length == 0)
                    {
                        retStr = col.DescriptionText;
                    }
                    else
                    {
                        ObnoTo.WebUI.Attribute.HTMLInputBase p = (ObnoTo.WebUI.Attribute.HTMLInputBase)ps[0];
                        //必须填写
                        if (p.Required && panelModel != null && (ObnoTo.WebUI.panelType)panelModel != ObnoTo.WebUI.panelType.Readonly)
                        {
                            retStr = "<span style=\"color:#FF0000\">*</span>" + col.DescriptionText;
                        }
                        else
                        {
                            retStr = col.DescriptionText;
                        }
                    }
                }
                return retStr;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 调取多语言内容
        /// </summary>
        /// <param name="labelID"></param>
        /// <returns></returns>
        public static string GetLanguageLabel(string labelID)
        {
            // Without a LanguageHelper instance every lookup yields an empty string, so the
            // callers above fall back to attribute text.
            if (ObnoTo.Common.MLanguage.LanguageHelper.Instance == null)
            {
                return "";
            }
            // IDs are upper-cased first, so 'Order_Name' and 'ORDER_NAME' look up the same entry.
            return ObnoTo.Common.MLanguage.LanguageHelper.Instance.Language.GetItem(labelID.ToUpper());
        }

        /// <summary>
        /// 调取多语言内容
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="labelID"></param>
        /// <returns></returns>
        public static string GetLanguageLabel(this HtmlHelper htmlHelper, string labelID)
        {
            // Extension form of the lookup above for use directly in views, with the same null and
            // upper-case handling.
            if (ObnoTo.Common.MLanguage.LanguageHelper.Instance == null)
            {
                return "";
            }
            return ObnoTo.Common.MLanguage.LanguageHelper.Instance.Language.GetItem(labelID.ToUpper());
        }
    }

    /// <summary>
    /// 條碼
    /// </summary>
    public static class BarCode
    {
        /// <summary>
        /// 獲取條碼
        /// </summary>
        public static string BarCode128(this HtmlHelper htmlHelper, string str, int CodeSize)
        {
            TagBuilder tagBuilder = new TagBuilder("span");
            // The text renders as bars only if the client has a font named 'Code 128'; CodeSize
            // sets its size in pixels.
            tagBuilder.MergeAttribute("style", string.Format("font-family:'Code 128'; font-size:{0}px", CodeSize));
            // SetInnerText HTML-encodes the string, and the tag is returned as a plain string
            // rather than an MvcHtmlString.
            tagBuilder.SetInnerText(Get128CodeString(str));
            return tagBuilder.ToString();
        }

        private static string Get128CodeString(string inputData)
        {
            // The checksum starts at 104 and adds each character's value times its 1-based
            // position. Characters from space upward count as their code minus 32, and lower ones
            // as their code plus 64. For 'A' that gives 104 + (65 - 32) * 1 = 137.
            int checksum = 104;
            for (int i = 0; i < inputData.Length; i++)
            {
                if (inputData[i] >= ' ') //ascii 32以上
                    checksum += (inputData[i] - 32) * (i + 1);
                else  //ascii 32以下
                    checksum += (inputData[i] + 64) * (i + 1);
            }
            //Mod
            checksum %= 103;

            // After the mod 103 step, 137 becomes 34. Results below 95 are shifted by 32 and
            // results from 95 to 102 by 100, so 34 becomes 66, the character 'B'.
            if (checksum < 95)
                checksum += 32;
            else
                checksum += 100;

            // The output is character 204, then the input, the check character and character 206;
            // for input 'A' the middle part is 'AB'.
            return Convert.ToChar(204) + inputData + Convert.ToChar(checksum)  //結尾 Stop
                + Convert.ToChar(206);
        }
    }
}

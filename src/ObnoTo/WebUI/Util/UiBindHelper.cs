/*
 * Fills a model from an HTTP request by reflection. The one-argument GetModel makes a fresh
 * instance and hands it to the two-argument form. That form walks T's public settable properties
 * and takes each value from the posted form, then from a form field with the _HID suffix, then
 * from the query string. It converts the text to the property's type.
 */
using System;
using System.Web;
using System.Linq.Expressions;
using ObnoTo.WebUI.Common;
using System.Web.Routing;
using System.Reflection;
using System.Web.Mvc;

namespace ObnoTo.WebUI.Util
{
   public class UiBindHelper
    {
        /// <summary>
        /// 组合控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public static T GetModel<T>(HttpRequestBase request) where T : new()
        {
            T result;
            // For a reference type default(T) is null, so a new instance is made; for a value type
            // the zeroed default is used.
            if (default(T) != null)
            {
                result = default(T);
            }
            else
            {
                result = new T();
            }
            return UiBindHelper.GetModel<T>(result, request);
        }

        /// <summary>
        /// 根据给的模板更新
        /// </summary>
        /// <typeparam name="T">模板父类</typeparam>
        /// <param name="myModel">模板对象</param>
        /// <param name="request">URL Request</param>
        /// <returns>模板子类实例</returns>
        public static T GetModel<T>(T myModel, HttpRequestBase request) where T : new()
        {
            try
            {
                if (myModel == null)
                {
                    if (default(T) != null)
                    {
                        myModel = default(T);
                    }
                    else
                    {
                        myModel = new T();
                    }
                }
                // typeof(T), not the runtime type, decides which properties are visited, so an
                // instance of a derived type passed as T gets only T's properties.
                Type type = typeof(T);
                foreach (PropertyInfo p in type.GetProperties())
                {
                    // Read-only properties and properties with a non-public setter are skipped.
                    if (p.GetSetMethod() == null)
                    {
                        continue;
                    }

                    string p_Name = p.Name;
                    string p_Name_H = p.Name + "_HID";
                    object rawValue;
                    // A visible field named after the property wins over its _HID twin, and either
                    // wins over the query string; with none of them the property keeps its current
                    // value.
                    if (request.Form[p_Name] != null)
                    {//如果表单存在
                        rawValue = request.Form[p_Name].ToString();
                    }
                    else if (request.Form[p_Name_H] != null)
                    {//如果表单不存在则处理带Hidden后缀的字段
                        rawValue = request.Form[p_Name_H].ToString();
                    }
                    else
                    {//如果表单不存在则处理URL传值
                        if (request.QueryString[p_Name] == null)
                        {//没有值
                            continue;
                        }
                        else
                        {
                            rawValue = request.QueryString[p_Name];
                        }
                    }

                    object value;
                    if (rawValue != null)
                    {
                        // Convert.ChangeType turns the text into the property type (the underlying
                        // type for a nullable one), for example "42" into 42 for an int or int?; an
                        // empty string gives null for a nullable type. Other text that does not
                        // parse throws FormatException, which ends the whole binding.
                        Type nullableOf = Nullable.GetUnderlyingType(p.PropertyType);
                        value = nullableOf != null && rawValue.ToString() == "" ? null : Convert.ChangeType(rawValue, nullableOf ?? p.PropertyType); //将类型转换
                    }
                    else
                    {
                        value = null;
                    }
                    //设置值到属性
                    p.SetValue(myModel, value, null);
                }
                return myModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}

/*
 * Wraps the ASP.NET session of the current request, so every method needs HttpContext.Current to
 * be set and works only inside a request with session state enabled. Values are stored as plain
 * objects under string keys, and callers cast them back when reading.
 */
using System;
using System.Collections.Generic;
using System.Web;
using ObnoTo.Log;
using ObnoTo.Common;

namespace ObnoTo.WebUI.Util
{
    public class SessionHelper
    {
        /// <summary>
        /// 获得Session对象的值
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static object GetSession(string name)
        {
            return HttpContext.Current.Session[name];
        }

        /// <summary>
        /// 以重新赋值的形式创建一个Session。
        /// </summary>
        /// <param name="name">Session对象的名称</param>
        /// <param name="val">赋值操作</param>
        public static void CreateSession(string name, object val)
        {
            // Removing first makes the call behave like an overwrite whether or not the key
            // already exists.
            HttpContext.Current.Session.Remove(name);
            HttpContext.Current.Session.Add(name, val);
        }

        /// <summary>
        /// 赋值Session的值。
        /// </summary>
        /// <param name="name">Session的名称</param>
        /// <param name="val">赋值操作</param>
        public static void SetSession(string name, object val)
        {
            HttpContext.Current.Session[name] = val;
        }

        /// <summary>
        /// 清除一个Session值
        /// </summary>
        /// <param name="name">Session名称</param>
        public static void SessionDispose(string name)
        {
            HttpContext.Current.Session.Remove(name);
        }

        /// <summary>
        /// 判断Session对象是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Boolean SessionExits(string name)
        {
            // A key holding a null value counts as absent, the same as a missing key.
            if (HttpContext.Current.Session[name] == null)
            {
                return false;
            }
            return true;
        }
    }
}

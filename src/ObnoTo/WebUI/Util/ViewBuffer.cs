/*
 * Stores and reads per-page query conditions in the ASP.NET session under a key the caller picks.
 * setViewBuffer saves a model, GetViewBuffer reads it back or supplies a fallback, and
 * IsViewBuffer reports whether the key holds a value. All three need HttpContext.Current with
 * session state enabled.
 */
using System.Web;

namespace ObnoTo.WebUI.Util
{
    /// <summary>
    /// 页面缓存主要针对页面的查询条件
    /// </summary>
    public class ViewBuffer
    {
        /// <summary>
        /// 设置当前Action的缓存
        /// </summary>
        /// <typeparam name="T">泛型类型万能类型</typeparam>
        /// <param name="ActionName">Action名称其实也可以随意放置只要确保唯一</param>
        /// <param name="model">缓存的数据Model为泛型</param>
        public static void setViewBuffer<T>(string ActionName, T model)
        {
            // A null model is stored as is, so IsViewBuffer then returns false and GetViewBuffer
            // falls back.
            HttpContext.Current.Session[ActionName] = model;
        }

        /// <summary>
        /// 获取当前Action的缓存如果没有则创建一个新的
        /// </summary>
        /// <typeparam name="T">泛型类型万能类型</typeparam>
        /// <param name="ActionName">Action名称必须保持唯一</param>
        /// <returns>泛型Model缓存</returns>
        public static T GetViewBuffer<T>(string ActionName)
            where T : new()
        {
            if (HttpContext.Current.Session[ActionName] == null)
            {
                // For value types default(T) is not null, so int gives 0; for reference types a
                // new T is built instead, and that new object is not saved to the session.
                if (default(T) != null)
                {
                    return default(T);
                }
                else
                {
                    return new T();
                }
            }
            // The cast throws InvalidCastException if the same key holds a model of another type.
            return (T)HttpContext.Current.Session[ActionName];
        }

        /// <summary>
        /// 当前Action是否存在缓存
        /// </summary>
        /// <param name="ActionName">Action名称唯一</param>
        /// <returns>存在：真；不存在：假</returns>
        public static bool IsViewBuffer(string ActionName)
        {
            if (HttpContext.Current.Session[ActionName] == null)
            {
                return false;
            }
            return true;
        }
    }
}

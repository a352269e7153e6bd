/*
 * Replacement for the maker's ObnoTo.Common library (string extensions): a small working stand-in
 * written from this library's callers.
 */
using System;

namespace ObnoTo.Common.Extension
{
    public static class StringExtension
    {
        /// <summary>
        /// 日期文本转为yyyy-MM格式，不是日期时原样返回
        /// </summary>
        public static string GetFormatedDate(this string value)
        {
            DateTime date;
            if (DateTime.TryParse(value, out date))
            {
                return date.ToString("yyyy-MM");
            }
            return value;
        }
    }
}

using System;

namespace ObnoTo.WebUI
{
    /// <summary>
    /// 查询参数类型
    /// </summary>
    public enum SelectType
    {
        /// <summary>
        /// 日期
        /// </summary>
        DateTime,
        /// <summary>
        /// 日期范围
        /// </summary>
        DateRange,
        /// <summary>
        /// 日期与日期时间范围
        /// </summary>
        DateTimeRange,
        /// <summary>
        /// 数字
        /// </summary>
        IntRange,
        /// <summary>
        /// 文本
        /// </summary>
        Text
    }
}

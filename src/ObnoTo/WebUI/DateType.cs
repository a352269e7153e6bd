namespace ObnoTo.WebUI
{
    /// <summary>
    /// 查询的类型
    /// </summary>
    public enum DateType
    {
        /// <summary>
        /// 字符转
        /// </summary>
        VARCHAR = 0,
        /// <summary>
        /// 日期类型转
        /// </summary>
        DATETIME = 1,
        /// <summary>
        /// 数字类型转
        /// </summary>
        NUMBER = 2
    }
}

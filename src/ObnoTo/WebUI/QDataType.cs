namespace ObnoTo.WebUI
{
    /// <summary>
    /// js数据格式化类型
    /// </summary>
    public enum QDataType
    { 
        Empty = 0,
        /// <summary>
        /// E-mai
        /// </summary>
        email,
        /// <summary>
        /// 非中文字符
        /// </summary>
        ENG,
        /// <summary>
        /// 中文字符
        /// </summary>
        CHS,
        /// <summary>
        /// 手机
        /// </summary>
        mobile,
        /// <summary>
        /// 数量
        /// </summary>
        number,  
    }
}

namespace ObnoTo.WebUI
{
    /// <summary>
    /// FormCreate输入类型
    /// </summary>
    public enum QMinputType
    {
        /// <summary>
        /// 验证Box
        /// </summary>
        validateBox,
        /// <summary>
        /// 多行
        /// </summary>
        textArea,
        /// <summary>
        /// 密码
        /// </summary>
        password,
        /// <summary>
        /// 下拉列表
        /// </summary>
        combobox,
        /// <summary>
        /// 复杂的下拉列表
        /// </summary>
        combotree,
        /// <summary>
        /// 日期
        /// </summary>
        datebox,  
        /// <summary>
        /// 时间、时间区间
        /// </summary>
        datetimebox,  
        /// <summary>
        /// 日期区间
        /// </summary>
        dateRang,
        /// <summary>
        /// 多选
        /// </summary>
        checkBox,
        /// <summary>
        /// 单选
        /// </summary>
        radio,
        /// <summary>
        /// 隐藏
        /// </summary>
        hidden,
        /// <summary>
        /// 数字
        /// </summary>
        numberbox,
        /// <summary>
        /// 数字范围
        /// </summary>
        numberspinner
    }
}

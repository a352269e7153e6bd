namespace ObnoTo.WebUI
{
    /// <summary>
    /// button按钮类型
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// 链接
        /// </summary>
        Link,
        /// <summary>
        /// 按钮
        /// </summary>
        Button
    }
}

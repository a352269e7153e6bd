using System;

namespace ObnoTo.WebUI
{
    /// <summary>
    /// 数据显示的对齐方式
    /// </summary>
    [Serializable]
    public enum DataAlign
    {
        /// <summary>
        /// 左对齐
        /// </summary>
        left,
        /// <summary>
        /// 右对齐
        /// </summary>
        right,
        /// <summary>
        /// 居中对齐
        /// </summary>
        center
    }
}

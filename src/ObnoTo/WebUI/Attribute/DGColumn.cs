/*
 * Describes one datagrid column as an attribute on a model property. It records whether the column
 * is hidden, frozen, sortable, linked, editable or a key, together with its name, title, width,
 * alignment, date and display formats, validation and header spans. Consumers read these values
 * through reflection on the model type, as UploadGridModel shows for its file columns.
 */
using System;
using System.Web.Mvc;
using System.ComponentModel;
using System.Web;
using System.Web.Mvc.Html;
using ObnoTo.WebUI.Common;

namespace ObnoTo.WebUI.Attribute
{
    /// <summary>
    /// Only one instance is allowed per property, and overriding properties do not inherit it.
    /// Editor defaults to CellEditorType.text and every other setting to false, zero or null.
    /// colspan and rowspan are unsigned, so a span cannot be negative.
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class DGColumn : System.Attribute
    {
        /// <summary>
        /// 设置是否在视图上隐藏该列
        /// </summary>
        public bool Hidden { get; set; }
        /// <summary>
        /// 列名称
        /// </summary>
        public string ColumnName { get; set; }
        /// <summary>
        /// 列头名称
        /// </summary>
        public string ColumnTitle { get; set; }
        /// <summary>
        /// 是否为主键
        /// </summary>
        public bool PrimaryKey { get; set; }
        /// <summary>
        /// 是否可以排序
        /// </summary>
        public bool Sortable { get; set; }
        /// <summary>
        /// 制定为Grid宽度
        /// </summary>
        public int Width { get; set; }
        public string LinkFunction { get; set; }
        public string StylerFunction { get; set; }
        /// <summary>
        /// 指定该列是否有浏览功能
        /// </summary>
        public bool Linked { get; set; }
        /// <summary>
        /// 添加编辑属性
        /// </summary>
        private CellEditorType _editorType = CellEditorType.text;
        /// <summary>
        /// 指定该列的内容在视图上的对齐方式
        /// </summary>
        public DataAlign DataAlign { get; set; }
        /// <summary>
        /// 制定要以何种格式显示日期
        /// </summary>
        public string FormatDate { get; set; }

        /// <summary>
        /// False by default, so a column scrolls with the grid unless it is marked, as
        /// UploadGridModel marks FileName and UploadDateTime.
        /// </summary>
        bool _frozenColumns = false;
        /// <summary>
        /// 是否是冻结列
        /// </summary>
        public bool frozenColumns
        {
            get
            {
                return _frozenColumns;
            }
            set
            {
                _frozenColumns = value;
            }
        }

        /// <summary>
        /// 指定该列的值显示长度
        /// </summary>
        public int DisplayLength { get; set; }
        /// <summary>
        /// 指定格式化字符串
        /// </summary>
        public string FormatStyle { get; set; }
        /// <summary>
        /// 编辑内容类型
        /// </summary>
        public CellEditorType Editor 
        {
            get
            {
                return _editorType;
            }
            set
            {
                _editorType = value;
            }
        }
        /// <summary>
        /// 验证格式
        /// </summary>
        public string validType { get; set; }
        /// <summary>
        /// 可编辑状态下是否必须输入
        /// </summary>
        public bool required { get; set; }
        /// <summary>
        /// 合并列
        /// </summary>
        public uint colspan { get; set; }
        /// <summary>
        /// 合并行
        /// </summary>
        public uint rowspan { get; set; }

       
    }
}

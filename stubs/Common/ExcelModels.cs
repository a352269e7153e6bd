/*
 * Replacement for the maker's ObnoTo.Common library (Excel layouts): a small working stand-in
 * written from this library's callers.
 */
using System.Collections.Generic;
using System.Data;
using NPOI.SS.UserModel;

namespace ObnoTo.Common.ExcelOperation
{
    /// <summary>
    /// 工作表布局
    /// </summary>
    public class SheetInfo
    {
        public string SheetName { get; set; }
        public List<CellInfo> ColInfos { get; set; }
        /// <summary>
        /// 工作表保护
        /// </summary>
        public bool Protect { get; set; }
    }

    /// <summary>
    /// 列布局；表头从第一列的XPosition（列字母）和YPosition（行号，从1开始）开始向右排列
    /// </summary>
    public class CellInfo : ColumnInfo
    {
        public string XPosition { get; set; }
        public string YPosition { get; set; }
    }

    public class ColumnInfo
    {
        /// <summary>
        /// DataTable的列名
        /// </summary>
        public string ColumnName { get; set; }
        /// <summary>
        /// 表头文本
        /// </summary>
        public string ColumnTitle { get; set; }
        /// <summary>
        /// 列宽（像素）
        /// </summary>
        public int ColumnWidth { get; set; }
    }

    /// <summary>
    /// 需要标记的单元格，行列号从0开始；SheetName为空时是第一个工作表
    /// </summary>
    public class ExcelExceptionModel
    {
        public string SheetName { get; set; }
        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
        public string Message { get; set; }
    }

    public class ExcelOperationHelper
    {
        /// <summary>
        /// 导出前检查数据，返回false时不导出
        /// </summary>
        public delegate bool DelegateCheck(DataTable dt);

        /// <summary>
        /// 编辑打开的工作簿
        /// </summary>
        public delegate void DelegateEditExcel(IWorkbook workbook);
    }
}

/*
 * Replacement for the maker's ObnoTo.Common library (Excel import and export): a small working
 * stand-in written from this library's callers, handing the workbook work on to NPOI. The file's
 * extension picks the format: .xlsx is written through XSSF, .csv as comma-separated text, any
 * other through HSSF (.xls). The config file ExcelConfig.xml under FilePath names sheet layouts:
 *   <Excel><Sheet name="User" x="A" y="1">
 *     <Column name="Code" title="编码" width="80" required="true" maxLength="10" type="number" />
 *   </Sheet></Excel>
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace ObnoTo.Common.ExcelOperation
{
    public class IEExcelHelper
    {
        /// <summary>
        /// 模板和配置文件所在的目录
        /// </summary>
        public static string FilePath { get; set; }

        /// <summary>
        /// 导入导出配置文件
        /// </summary>
        public string ConfigFile
        {
            get { return Path.Combine(FilePath ?? "", "ExcelConfig.xml"); }
        }

        /// <summary>
        /// 按配置文件中的名称取得工作表布局
        /// </summary>
        public SheetInfo GetMainInfo(string infoName)
        {
            XmlElement sheet = FindSheet(ConfigFile, infoName);
            string x = sheet.HasAttribute("x") ? sheet.GetAttribute("x") : "A";
            string y = sheet.HasAttribute("y") ? sheet.GetAttribute("y") : "1";
            SheetInfo info = new SheetInfo() { SheetName = infoName, ColInfos = new List<CellInfo>() };
            foreach (XmlElement col in sheet.GetElementsByTagName("Column"))
            {
                int width;
                int.TryParse(col.GetAttribute("width"), out width);
                info.ColInfos.Add(new CellInfo() { ColumnName = col.GetAttribute("name"), ColumnTitle = col.GetAttribute("title"), ColumnWidth = width, XPosition = x, YPosition = y });
            }
            return info;
        }

        internal static XmlElement FindSheet(string configFile, string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(configFile);
            foreach (XmlElement sheet in doc.GetElementsByTagName("Sheet"))
            {
                if (sheet.GetAttribute("name") == name)
                {
                    return sheet;
                }
            }
            throw new Exception(string.Format("未在{0}中找到{1}的配置", configFile, name));
        }

        /// <summary>
        /// 按列信息生成工作表布局
        /// </summary>
        public SheetInfo GetMainInfoAuto(string sheetName, List<ColumnInfo> colInfos)
        {
            return new SheetInfo()
            {
                SheetName = sheetName,
                ColInfos = colInfos.Select(c => new CellInfo() { ColumnName = c.ColumnName, ColumnTitle = c.ColumnTitle, ColumnWidth = c.ColumnWidth, XPosition = "A", YPosition = "1" }).ToList()
            };
        }

        /// <summary>
        /// 导出一个工作表，withTitle为true时写入表头
        /// </summary>
        public void ExportExcel(SheetInfo sheet, DataTable dt, string path, bool withTitle)
        {
            if (Path.GetExtension(path).ToLower() == ".csv")
            {
                StringBuilder sb = new StringBuilder();
                if (withTitle)
                {
                    sb.AppendLine(string.Join(",", sheet.ColInfos.Select(c => CsvField(c.ColumnTitle))));
                }
                foreach (DataRow dr in dt.Rows)
                {
                    sb.AppendLine(string.Join(",", sheet.ColInfos.Select(c => CsvField(Text(dr[c.ColumnName])))));
                }
                File.WriteAllText(path, sb.ToString(), new UTF8Encoding(true));
                return;
            }
            IWorkbook workbook = NewWorkbook(path);
            WriteSheet(workbook, sheet, dt, withTitle, null);
            Save(workbook, path);
        }

        /// <summary>
        /// 导出多个工作表，依次对应DataSet中的表
        /// </summary>
        public void ExportExcel(List<SheetInfo> sheets, DataSet ds, string path, bool withTitle)
        {
            IWorkbook workbook = NewWorkbook(path);
            for (int i = 0; i < sheets.Count; i++)
            {
                WriteSheet(workbook, sheets[i], ds.Tables[i], withTitle, null);
            }
            Save(workbook, path);
        }

        /// <summary>
        /// 按列信息导出，检查不通过时返回false且不生成文件；param依次为各列的数据格式
        /// </summary>
        public bool ExportExcelAuto(string path, SheetInfo sheet, DataTable dt, ExcelOperationHelper.DelegateCheck check, string[] param)
        {
            if (check != null && !check(dt))
            {
                return false;
            }
            IWorkbook workbook = NewWorkbook(path);
            ISheet written = WriteSheet(workbook, sheet, dt, true, param);
            if (sheet.Protect)
            {
                written.ProtectSheet("");
            }
            Save(workbook, path);
            return true;
        }

        /// <summary>
        /// 打开模板文件，编辑后保存
        /// </summary>
        public void ExportExcelTemplate(string path, ExcelOperationHelper.DelegateEditExcel edit)
        {
            IWorkbook workbook = Open(path);
            edit(workbook);
            Save(workbook, path);
        }

        /// <summary>
        /// 读取表头下的数据，按表头文本对应到列
        /// </summary>
        public DataTable ImportExcel(SheetInfo sheet, DataTable dt, string path)
        {
            IWorkbook workbook = Open(path);
            ISheet source = workbook.GetSheet(sheet.SheetName) ?? workbook.GetSheetAt(0);
            if (dt == null)
            {
                dt = new DataTable();
            }
            dt.TableName = sheet.SheetName;
            Dictionary<int, string> map = new Dictionary<int, string>();
            int headerRow = HeaderRow(sheet);
            IRow header = source.GetRow(headerRow);
            foreach (CellInfo col in sheet.ColInfos)
            {
                if (!dt.Columns.Contains(col.ColumnName))
                {
                    dt.Columns.Add(col.ColumnName);
                }
                ICell cell = header == null ? null : header.Cells.FirstOrDefault(c => CellText(c) == col.ColumnTitle);
                if (cell != null)
                {
                    map[cell.ColumnIndex] = col.ColumnName;
                }
            }
            ReadRows(source, headerRow, dt, map);
            return dt;
        }

        /// <summary>
        /// 读取第一个工作表，第一行为列名；返回第一个为空或重复的列名的提示
        /// </summary>
        public Tuple<DataTable, List<string>> ImportExcelTuple(string path)
        {
            ISheet source = Open(path).GetSheetAt(0);
            DataTable dt = new DataTable(source.SheetName);
            List<string> messages = new List<string>();
            Dictionary<int, string> map = new Dictionary<int, string>();
            IRow header = source.GetRow(source.FirstRowNum);
            for (int c = 0; header != null && c < header.LastCellNum; c++)
            {
                string name = CellText(header.GetCell(c)).Trim();
                if (name == "" || dt.Columns.Contains(name))
                {
                    messages.Add(string.Format(name == "" ? "第{0}列的列名为空" : "第{0}列的列名{1}重复", c + 1, name));
                    break;
                }
                dt.Columns.Add(name);
                map[c] = name;
            }
            ReadRows(source, source.FirstRowNum, dt, map);
            return Tuple.Create(dt, messages);
        }

        /// <summary>
        /// 复制工作簿并标记错误单元格（填充色和批注）；工作簿无法读取时返回1
        /// </summary>
        public int ExportExcel(List<ExcelExceptionModel> errors, string fileName, string savePath)
        {
            return ExportExcelArraySheet(errors, fileName, savePath, null);
        }

        /// <summary>
        /// 同上，各错误可在不同工作表，另加一个列出说明的工作表
        /// </summary>
        public int ExportExcelArraySheet(List<ExcelExceptionModel> errors, string fileName, string savePath, List<ExcelExceptionModel> comments)
        {
            IWorkbook workbook;
            try
            {
                workbook = Open(fileName);
            }
            catch (Exception)
            {
                return 1;
            }
            ICreationHelper factory = workbook.GetCreationHelper();
            foreach (ExcelExceptionModel error in errors)
            {
                ISheet sheet = string.IsNullOrEmpty(error.SheetName) ? workbook.GetSheetAt(0) : workbook.GetSheet(error.SheetName);
                IRow row = sheet.GetRow(error.RowIndex) ?? sheet.CreateRow(error.RowIndex);
                ICell cell = row.GetCell(error.ColumnIndex) ?? row.CreateCell(error.ColumnIndex);
                ICellStyle style = workbook.CreateCellStyle();
                style.CloneStyleFrom(cell.CellStyle);
                style.FillForegroundColor = IndexedColors.Yellow.Index;
                style.FillPattern = FillPattern.SolidForeground;
                cell.CellStyle = style;
                if (cell.CellComment != null)
                {
                    cell.CellComment.String = factory.CreateRichTextString(cell.CellComment.String.String + "\n" + error.Message);
                    continue;
                }
                IDrawing drawing = sheet.DrawingPatriarch ?? sheet.CreateDrawingPatriarch();
                IClientAnchor anchor = factory.CreateClientAnchor();
                anchor.Col1 = error.ColumnIndex;
                anchor.Col2 = error.ColumnIndex + 3;
                anchor.Row1 = error.RowIndex;
                anchor.Row2 = error.RowIndex + 3;
                IComment comment = drawing.CreateCellComment(anchor);
                comment.String = factory.CreateRichTextString(error.Message);
                cell.CellComment = comment;
            }
            if (comments != null)
            {
                ISheet list = workbook.CreateSheet("说明");
                for (int i = 0; i < comments.Count; i++)
                {
                    IRow row = list.CreateRow(i);
                    row.CreateCell(0).SetCellValue(comments[i].SheetName);
                    row.CreateCell(1).SetCellValue(new CellReference(comments[i].RowIndex, comments[i].ColumnIndex).FormatAsString());
                    row.CreateCell(2).SetCellValue(comments[i].Message);
                }
            }
            Save(workbook, savePath);
            return 0;
        }

        private static ISheet WriteSheet(IWorkbook workbook, SheetInfo info, DataTable dt, bool withTitle, string[] formats)
        {
            ISheet sheet = workbook.CreateSheet(info.SheetName);
            List<CellInfo> cols = info.ColInfos;
            int firstCol = cols.Count > 0 ? CellReference.ConvertColStringToIndex(cols[0].XPosition) : 0;
            int rowIndex = HeaderRow(info);
            ICellStyle[] styles = new ICellStyle[cols.Count];
            for (int i = 0; formats != null && i < formats.Length && i < cols.Count; i++)
            {
                if (!string.IsNullOrEmpty(formats[i]))
                {
                    styles[i] = workbook.CreateCellStyle();
                    styles[i].DataFormat = workbook.CreateDataFormat().GetFormat(formats[i]);
                }
            }
            if (withTitle)
            {
                IRow header = sheet.CreateRow(rowIndex++);
                for (int i = 0; i < cols.Count; i++)
                {
                    header.CreateCell(firstCol + i).SetCellValue(cols[i].ColumnTitle);
                    if (cols[i].ColumnWidth > 0)
                    {
                        // 像素换算为字符宽度（1/256字符），最大255个字符
                        sheet.SetColumnWidth(firstCol + i, Math.Min(255 * 256, cols[i].ColumnWidth * 256 / 7));
                    }
                }
            }
            foreach (DataRow dr in dt.Rows)
            {
                IRow row = sheet.CreateRow(rowIndex++);
                for (int i = 0; i < cols.Count; i++)
                {
                    ICell cell = row.CreateCell(firstCol + i);
                    object value = dr[cols[i].ColumnName];
                    TypeCode code = Type.GetTypeCode(value.GetType());
                    if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
                    {
                        cell.SetCellValue(Convert.ToDouble(value));
                    }
                    else if (value != DBNull.Value)
                    {
                        cell.SetCellValue(Text(value));
                    }
                    if (styles[i] != null)
                    {
                        cell.CellStyle = styles[i];
                    }
                }
            }
            return sheet;
        }

        /// <summary>
        /// 表头所在行（从0开始），即第一列的YPosition
        /// </summary>
        private static int HeaderRow(SheetInfo info)
        {
            return info.ColInfos.Count > 0 ? int.Parse(info.ColInfos[0].YPosition) - 1 : 0;
        }

        private static void ReadRows(ISheet sheet, int headerRow, DataTable dt, Dictionary<int, string> map)
        {
            for (int r = headerRow + 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                DataRow dr = dt.NewRow();
                bool hasValue = false;
                foreach (KeyValuePair<int, string> col in map)
                {
                    string text = CellText(row.GetCell(col.Key));
                    if (text != "")
                    {
                        dr[col.Value] = text;
                        hasValue = true;
                    }
                }
                if (hasValue)
                {
                    dt.Rows.Add(dr);
                }
            }
        }

        private static string CellText(ICell cell)
        {
            if (cell == null)
            {
                return "";
            }
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    return DateUtil.IsCellDateFormatted(cell) ? Text(cell.DateCellValue) : cell.NumericCellValue.ToString(CultureInfo.InvariantCulture);
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                default:
                    return "";
            }
        }

        private static string Text(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string CsvField(string text)
        {
            return text.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        private static IWorkbook NewWorkbook(string path)
        {
            return Path.GetExtension(path).ToLower() == ".xlsx" ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
        }

        private static IWorkbook Open(string path)
        {
            return WorkbookFactory.Create(new MemoryStream(File.ReadAllBytes(path)));
        }

        private static void Save(IWorkbook workbook, string path)
        {
            using (FileStream stream = File.Create(path))
            {
                workbook.Write(stream);
            }
        }
    }
}

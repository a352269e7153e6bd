/*
 * Turns DataTable or DataSet contents into downloadable spreadsheet results for MVC controllers,
 * and reads uploaded Excel files back into DataTables. Every export has IEExcelHelper write a
 * GUID-named file under the shared static TempPath, reads the whole file into a byte array and
 * deletes it. The result-returning methods then wrap those bytes in a FileContentResult. Sheet
 * layout comes from a SheetInfo passed in, from a grid model's column definitions, or from a
 * layout loaded by key through GetMainInfo. Imports go through ImportExcel and can be followed by
 * DataChecker validation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObnoTo.Common.ExcelOperation;
using ObnoTo.InfoValidate;
using System.Data;
using ObnoTo.Log;
using ObnoTo.WebUI.Attribute;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.IO;
using System.Web;

namespace ObnoTo.WebUI.Util
{
    /// <summary>
    /// DG与导入导出组件之间的适配器
    /// </summary>
    public class IEFileTool
    {
        /// <summary>
        /// 临时文件路径
        /// </summary>
        public static string TempPath { get; set; }

        /// <summary>
        /// 获取导出操作结果
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="dt">数据源</param>
        /// <returns>可以直接返回Controller的结果</returns>
        public FileContentResult GetExportDataResult<DGModelT>(string fileName, DataTable dt)
        {
            try
            {
                // A name without any dot is rejected before anything is written; for example,
                // 'report' throws while 'report.xlsx' continues.
                if (fileName.LastIndexOf(".") < 0)
                {
                    throw new Exception("文件未设置扩展名");
                }
                byte[] buffer = null;
                string tempFileName = null;
                string suffix = null;

                if (string.IsNullOrEmpty(fileName))
                {
                    suffix = "xls";
                }
                else
                {
                    // The suffix is everything after the last dot, so 'sales.v2.xlsx' gives
                    // 'xlsx', while the sheet name below takes everything before the first dot,
                    // 'sales'.
                    suffix = fileName.Substring(fileName.LastIndexOf(".") + 1);
                }

                // TempPath is joined with no separator, so it needs a trailing one for the file to
                // land inside that folder; the GUID gives each export its own file name.
                tempFileName = TempPath + Guid.NewGuid() + "." + suffix;

                IEExcelHelper helper = new IEExcelHelper();

                SheetInfo sheet = new SheetInfo();
                // The generic model type only supplies the column layout; the rows come from dt.
                var cols = QGridView.GetColDefinitions(typeof(DGModelT));
                sheet.SheetName = fileName.Substring(0, fileName.IndexOf("."));
                // Hidden columns are skipped; each visible column keeps its grid name, title and
                // width, and every cell anchor is set to column A, row 2.
                sheet.ColInfos = cols.Where(p=>!p.Hidden).Select(t => { return new CellInfo() { ColumnName = t.ColumnName, ColumnTitle = t.ColumnTitle, ColumnWidth = t.Width,XPosition="A",YPosition="2" }; }).ToList();
                //第二行否則表頭写在第三行
                helper.ExportExcel(sheet, dt, tempFileName, true);

                // The file is read back only after ExportExcel returns, so the whole spreadsheet
                // is in memory before the temp file is deleted.
                using (FileStream stream = System.IO.File.OpenRead(tempFileName))
                {
                    buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    stream.Close();
                }
                System.GC.Collect(); //释放文件所占的空间
                System.IO.File.Delete(tempFileName);

                FileContentResult result = null;

                // Extension matching ignores case; an unrecognized extension such as 'txt' is
                // still served, as application/octet-stream.
                switch (suffix.ToLower()) //根据扩展名生产不同的ContentType
                {
                    case "csv":
                        result = new FileContentResult(buffer, "application/csv");
                        break;
                    case "xls":
                        result = new FileContentResult(buffer, "application/vnd.ms-excel");
                        break;
                    case "xlsx":
                        result = new FileContentResult(buffer, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                        break;
                    default:
                        result = new FileContentResult(buffer, "application/octet-stream");
                        break;
                }
                // The download name is URL-encoded as UTF-8, so non-ASCII characters become
                // percent escapes and spaces become '+'.
                result.FileDownloadName = HttpUtility.UrlEncode(fileName, Encoding.UTF8);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取导出操作结果
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="sheet">Excel SheetInfo</param>
        /// <param name="dt">数据源</param>
        /// <returns>可以直接返回Controller的结果</returns>
        public FileContentResult GetExcelFileResult(SheetInfo sheet, string fileName, DataTable dt)
        {
            try
            {
                if (fileName.LastIndexOf(".") < 0)
                {
                    throw new Exception("文件未设置扩展名");
                }
                byte[] buffer = null;
                string tempFileName = null;
                string suffix = null;

                if (string.IsNullOrEmpty(fileName))
                {
                    suffix = "xls";
                }
                else
                {
                    suffix = fileName.Substring(fileName.LastIndexOf(".") + 1);
                }

                tempFileName = TempPath + Guid.NewGuid() + "." + suffix;

                IEExcelHelper helper = new IEExcelHelper();
                // Unlike GetExportDataResult, the caller's SheetInfo is used as given, so its own
                // column and position settings decide the layout.
                helper.ExportExcel(sheet, dt, tempFileName, true);

                using (FileStream stream = System.IO.File.OpenRead(tempFileName))
                {
                    buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    stream.Close();
                }
                System.GC.Collect(); //释放文件所占的空间
                System.IO.File.Delete(tempFileName);

                FileContentResult result = null;

                switch (suffix.ToLower()) //根据扩展名生产不同的ContentType
                {
                    case "csv":
                        result = new FileContentResult(buffer, "application/csv");
                        break;
                    case "xls":
                        result = new FileContentResult(buffer, "application/vnd.ms-excel");
                        break;
                    case "xlsx":
                        result = new FileContentResult(buffer, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                        break;
                    default:
                        result = new FileContentResult(buffer, "application/octet-stream");
                        break;
                }
                result.FileDownloadName = HttpUtility.UrlEncode(fileName, Encoding.UTF8);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取导出操作结果
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="infoName">数据配置文件key</param>
        /// <param name="dt">数据源</param>
        /// <returns>可以直接返回Controller的结果</returns>
        public FileContentResult GetExcelFileResult(string infoName, string fileName, DataTable dt)
        {
            try
            {
                if (fileName.LastIndexOf(".") < 0)
                {
                    throw new Exception("文件未设置扩展名");
                }
                // Only the content type is chosen here; the bytes come from GetExcelFileContent,
                // which takes the temp file extension from the same name.
                string suffix = fileName.Substring(fileName.LastIndexOf(".") + 1);
                byte[] buffer = GetExcelFileContent(infoName, fileName, dt);
                FileContentResult result = null;

                switch (suffix.ToLower()) //根据扩展名生产不同的ContentType
                {
                    case "csv":
                        result = new FileContentResult(buffer, "application/csv");
                        break;
                    case "xls":
                        result = new FileContentResult(buffer, "application/vnd.ms-excel");
                        break;
                    case "xlsx":
                        result = new FileContentResult(buffer, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                        break;
                    default:
                        result = new FileContentResult(buffer, "application/octet-stream");
                        break;
                }
                result.FileDownloadName = HttpUtility.UrlEncode(fileName, Encoding.UTF8);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 按模板导出
        /// </summary>
        /// <param name="infoNames"></param>
        /// <param name="fileName"></param>
        /// <param name="ds"></param>
        /// <returns></returns>
        public FileContentResult GetExcelFileResult(string[] infoNames, string fileName, DataSet ds)
        {
            try
            {
                // The content type is fixed to application/vnd.ms-excel whatever extension
                // fileName carries, and this overload makes no extension check.
                byte[] buffer = GetExcelFileContent(infoNames, fileName, ds);
                FileContentResult result = new FileContentResult(buffer, "application/vnd.ms-excel");
                result.FileDownloadName = HttpUtility.UrlEncode(fileName, Encoding.UTF8);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取导出操作结果
        /// </summary>
        /// <param name="infoName">数据配置文件key</param>
        /// <param name="dt">数据源</param>
        /// <returns>可以直接返回Controller的结果</returns>
        public byte[] GetExcelFileContent(string infoName, DataTable dt)
        {
            // Passing null as the name makes the temp file use '.xls'.
            return GetExcelFileContent(infoName, null, dt);
        }

        /// <summary>
        /// 获取导出操作结果
        /// </summary>
        /// <param name="infoName">数据配置文件key</param>
        /// <param name="dt">数据源</param>
        /// <returns>可以直接返回Controller的结果</returns>
        public byte[] GetExcelFileContent(string infoName, string fileName, DataTable dt)
        {
            string tempFileName = null;
            string tailName = null;
            byte[] buffer = null;

            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    tailName = ".xls";
                }
                else
                {
                    // tailName keeps the dot, so 'out.xlsx' gives '.xlsx'; a null or empty name
                    // falls back to '.xls' above.
                    tailName = fileName.Substring(fileName.LastIndexOf("."));
                }
                tempFileName = TempPath + Guid.NewGuid().ToString() + tailName;

                IEExcelHelper helper = new IEExcelHelper();
                // GetMainInfo loads the sheet layout stored under infoName, and ExportExcel writes
                // dt with that layout.
                helper.ExportExcel(helper.GetMainInfo(infoName), dt, tempFileName, true);
                System.GC.Collect(); //释放文件所占的空间

                using (FileStream stream = System.IO.File.OpenRead(tempFileName))
                {
                    buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    stream.Close();
                }

                return buffer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally block removes the temp file on both success and failure; File.Exists
                // returns false for a null path, so a failure before the name was built is covered
                // too.
                if (System.IO.File.Exists(tempFileName))
                {
                    System.IO.File.Delete(tempFileName);
                }
            }
        }

        /// <summary>
        /// 获取导出操作结果
        /// </summary>
        /// <param name="infoNames">数据配置文件key</param>
        /// <param name="ds">数据源</param>
        /// <returns>可以直接返回Controller的结果</returns>
        public byte[] GetExcelFileContent(string[] infoNames, string fileName, DataSet ds)
        {
            string tempFileName = null;
            byte[] buffer = null;
            string tailName = null;

            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    tailName = ".xls";
                }
                else
                {
                    tailName = fileName.Substring(fileName.LastIndexOf("."));
                }
                tempFileName = TempPath + Guid.NewGuid().ToString() + tailName;

                IEExcelHelper helper = new IEExcelHelper();
                List<SheetInfo> sheets = new List<SheetInfo>();
                // One SheetInfo is loaded per key, in the order of infoNames, and the whole list
                // is exported together with the DataSet in one call.
                for (int a = 0; a < infoNames.Length; a++)
                {
                    sheets.Add(helper.GetMainInfo(infoNames[a]));
                }
                helper.ExportExcel(sheets, ds, tempFileName, true);

                using (FileStream stream = System.IO.File.OpenRead(tempFileName))
                {
                    buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    stream.Close();
                }
                return buffer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (System.IO.File.Exists(tempFileName))
                {
                    System.IO.File.Delete(tempFileName);
                }
            }
        }

        /// <summary>
        /// 读取Excel
        /// </summary>
        /// <param name="fileName">Excel文件</param>
        ///  <param name="infoName">数据属性获取</param>
        /// <returns>Excel内容</returns>
        public DataTable ExcelToDataTable(string infoName, string fileName, DataTable dt)
        {
            DataTable retDatatable = null;
            try
            {
                //用户可能选择的不是Excel文件
                if ((fileName.ToLower().IndexOf(".xls") <= 0)
                    && (fileName.ToLower().IndexOf(".xlsx") <= 0))
                {
                    // This path is taken when the lowercased name has no '.xls' after its first
                    // character. 'data.XLSX' passes because it contains '.xls', while 'data.csv'
                    // returns null without the file being opened.
                    return retDatatable;
                }

                IEExcelHelper helper = new IEExcelHelper();
                // The import follows the layout stored under infoName; dt is handed to ImportExcel
                // with that layout, and the table it returns is passed back as is.
                retDatatable = helper.ImportExcel(helper.GetMainInfo(infoName), dt, fileName);
                return retDatatable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 读取Excel
        /// </summary>
        /// <param name="fileName">Excel文件</param>
        ///  <param name="infoName">数据属性获取</param>
        /// <returns>Excel内容</returns>
        public DataTable ExcelToDataTable(string infoName, string fileName, DataTable dt, out List<CheckResult> checkResults)
        {
            DataTable retDatatable = null;
            try
            {
                //用户可能选择的不是Excel文件
                if ((fileName.ToLower().IndexOf(".xls") <= 0)
                    && (fileName.ToLower().IndexOf(".xlsx") <= 0))
                {
                    // An out parameter must be set on every return path, so the non-Excel case
                    // reports null rather than an empty list.
                    checkResults = null;
                    return retDatatable;
                }

                IEExcelHelper helper = new IEExcelHelper();
                retDatatable = helper.ImportExcel(helper.GetMainInfo(infoName), dt, fileName);
                DataChecker checker = new DataChecker();
                checker.Config(helper.ConfigFile);
                // Validation runs on the imported table using the helper's ConfigFile. The table
                // is returned whether or not checks fail, so callers must inspect checkResults
                // themselves.
                checkResults = checker.Check(retDatatable);
                return retDatatable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

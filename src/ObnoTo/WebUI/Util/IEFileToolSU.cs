/*
 * Builds Excel files through IEExcelHelper in the shared TempFolderPath and hands them back as
 * temp file names, full paths, byte arrays or MVC FileContentResult downloads; it also reads an
 * uploaded sheet into a DataTable plus messages. Each written file gets a fresh GUID prefix, so
 * concurrent requests do not collide. TempFolderPath is static and is joined to file names by
 * plain concatenation, so it must be set before any call and must end with a separator. Some
 * methods delete their input or output in finally blocks, while the CreateExcel paths leave the
 * generated file on disk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.Mvc;
using System.IO;
using ObnoTo.Common.ExcelOperation;
using System.Web;
using System.Data;

namespace ObnoTo.WebUI.Util
{
    /// <summary>
    /// Instances hold no state; every method depends only on its arguments and the static
    /// TempFolderPath.
    /// </summary>
    public class IEFileToolSU
    {
        /// <summary>
        /// 临时文件保存位置
        /// </summary>
        public static string TempFolderPath { get; set; }

        /// <summary>
        /// 生成Excel错误检查文件
        /// </summary>
        /// <param name="ExcelException">错误信息</param>
        /// <param name="fileName">错误检查文件路径</param>
        /// <returns></returns>
        public string GetModelExcelFileTempResult(List<ExcelExceptionModel> ExcelException, string fileName)
        {
            // With TempFolderPath "Temp\" the result is Temp\<guid>ExceptionData.xls; only the
            // name part is returned to the caller.
            string fileTempName = Guid.NewGuid().ToString() + "ExceptionData.xls";
            string saveFilePath = TempFolderPath + fileTempName;


            // The finally block deletes fileName whether export succeeds, returns null or throws,
            // so the input file is consumed by this call.
            try
            {
                byte[] fileContent = null;
                IEExcelHelper helper = new IEExcelHelper();
                int rs = helper.ExportExcel(ExcelException, fileName, saveFilePath);
                // Only a return code of 0 counts as success; any other code makes the method
                // return null with no further detail.
                if (rs == 0)
                {
                    using (FileStream fs = System.IO.File.OpenRead(saveFilePath))
                    {
                        fileContent = new byte[fs.Length];
                        fs.Read(fileContent, 0, fileContent.Length);
                        fs.Close();
                    }
                    // The generated file stays on disk, and the caller must join this name with
                    // TempFolderPath to reach it.
                    return fileTempName;
                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //完成后进行文件删除操作
                System.IO.File.Delete(fileName);
            }
        }


        /// <summary>
        /// 生成Excel错误检查结果文件（多Sheet）
        /// </summary>
        /// <param name="ExcelException">错误检查Sheet结果</param>
        /// <param name="fileName">模板名称</param>
        /// <param name="ExcelComment">说明页</param>
        /// <returns></returns>
        public string GetModelExcelFileTempResultArraySheet(List<ExcelExceptionModel> ExcelException, string fileName, List<ExcelExceptionModel> ExcelComment)
        {
            string fileTempName = Guid.NewGuid().ToString() + "ExceptionData.xls";
            string saveFilePath = TempFolderPath + fileTempName;


            // As in the single-sheet version, fileName is deleted in finally on every outcome, and
            // success returns only the temp name.
            try
            {
                byte[] fileContent = null;
                IEExcelHelper helper = new IEExcelHelper();
                // ExcelComment supplies the explanation sheet written alongside the error sheets;
                // the same rule applies, where 0 means success.
                int rs = helper.ExportExcelArraySheet(ExcelException, fileName, saveFilePath, ExcelComment);
                if (rs == 0)
                {
                    using (FileStream fs = System.IO.File.OpenRead(saveFilePath))
                    {
                        fileContent = new byte[fs.Length];
                        fs.Read(fileContent, 0, fileContent.Length);
                        fs.Close();
                    }
                    return fileTempName;
                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //完成后进行文件删除操作
                System.IO.File.Delete(fileName);
            }
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="colInfos">列信息</param>
        /// <param name="dt">数据</param>
        /// <param name="info">导出文件信息</param>
        /// <returns></returns>
        public FileContentResult CreateExcelFileContentResult(List<ColumnInfo> colInfos, DataTable dt, ExcelInfo info)
        {
            // Passes no check callback, so CreateExcel ignores the export result and always
            // returns a path.
            return CreateExcelFileContentResult(colInfos, dt, info, null);
        }

        /// <summary>
        /// 生成Excel并返回byte
        /// </summary>
        /// <param name="colInfos"></param>
        /// <param name="dt"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public FileContentResult CreateExcelFileContentResult(List<ColumnInfo> colInfos, DataTable dt, ExcelInfo info, ObnoTo.Common.ExcelOperation.ExcelOperationHelper.DelegateCheck dCheck)
        {
            byte[] fileContent;
          

            // CreateExcel runs first and returns an empty path when dCheck rejects the data;
            // File.OpenRead("") then throws ArgumentException, so a failed check reaches the
            // caller as an exception. The temp file is deleted after reading.
            string tempFilePath = CreateExcel(colInfos, dt, info, dCheck);
            using (FileStream fs = System.IO.File.OpenRead(tempFilePath))
            {
                fileContent = new byte[fs.Length];
                fs.Read(fileContent, 0, fileContent.Length);
                fs.Close();
            }
            System.IO.File.Delete(tempFilePath);
            // The xlsx MIME type matches CreateExcel, which always forces a .xlsx extension.
            FileContentResult fcr = new FileContentResult(fileContent, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
            // info.FileName already carries the .xlsx suffix because CreateExcel updates the same
            // object before this line runs; UrlEncode then encodes the name, turning a space into
            // + and non-ASCII characters into UTF-8 percent codes.
            fcr.FileDownloadName = HttpUtility.UrlEncode(info.FileName, System.Text.Encoding.UTF8);
            return fcr;
        }

        /// <summary>
        /// 根据列信息导出Excel并获取路径
        /// </summary>
        /// <param name="colInfos">列信息</param>
        /// <param name="dt">数据</param>
        /// <param name="info">导出文件信息，文件名后缀".xlsx"</param>
        /// <returns></returns>
        public string CreateExcel(List<ColumnInfo> colInfos, DataTable dt, ExcelInfo info)
        {
            // Same as the four-argument form with no check callback.
            return CreateExcel(colInfos, dt, info, null);
        }


        /// <summary>
        /// 根据列信息导出Excel并获取路径
        /// </summary>
        /// <param name="colInfos"></param>
        /// <param name="dt"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public string CreateExcel(List<ColumnInfo> colInfos, DataTable dt, ExcelInfo info, ObnoTo.Common.ExcelOperation.ExcelOperationHelper.DelegateCheck dCheck)
        {
            // Only null falls back to a default; an empty string passes through unchanged.
            string fileName = info.FileName == null ? "ExcelData" : info.FileName;
            string sheetName = info.SheetName == null ? "Sheet" : info.SheetName;
            string[] param = info.Params == null ? new string[0] : info.Params;

            // "Report" becomes "Report.xlsx", while "Report.xls" becomes "Report.xls.xlsx" because
            // only the .xlsx ending is checked.
            if (!fileName.EndsWith(".xlsx"))
            {
                fileName += ".xlsx";
            }
            // Writing the suffixed name back into info lets CreateExcelFileContentResult use it as
            // the download name.
            info.FileName = fileName;

            // With FileName "Report" this gives TempFolderPath + <guid>Report.xlsx.
            string tempFilePath = TempFolderPath + Guid.NewGuid().ToString() + fileName;

            try
            {
              
                IEExcelHelper helper = new IEExcelHelper();
                // The sheet layout is built from the column list, and Protect is copied onto it
                // before export.
                SheetInfo si = helper.GetMainInfoAuto(sheetName, colInfos);
                si.Protect = info.Protect;
                // The empty-array default means the export never receives null params.
                bool result= helper.ExportExcelAuto(tempFilePath, si, dt, dCheck, param);
                // The boolean result matters only when a check callback is given; with dCheck
                // null, a false result still returns the path.
                if (dCheck != null)
                {
                    if (!result)
                    {
                        // An empty path tells the caller that the check failed.
                        tempFilePath = "";
                    }
                }
                return tempFilePath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 根据Excel模板文件和模板文件编辑器进行编辑文件
        /// </summary>
        /// <param name="tempFileName">Excel模板文件名后缀需要带上完整的后缀名</param>
        /// <param name="downloadFileName">下载文件名后缀需要带上完整的后缀名</param>
        /// <param name="edit">文件编辑器</param>
        /// <returns></returns>
        public FileContentResult CreateExcelFileContentResult(string tempFileName, string downloadFileName, ObnoTo.Common.ExcelOperation.ExcelOperationHelper.DelegateEditExcel edit)
        {
            byte[] fileContent;
           

            // The edited template copy is read into memory and then deleted.
            string tempFilePath = CreateExcel(tempFileName, edit);
            using (FileStream fs = System.IO.File.OpenRead(tempFilePath))
            {
                fileContent = new byte[fs.Length];
                fs.Read(fileContent, 0, fileContent.Length);
                fs.Close();
            }
            System.IO.File.Delete(tempFilePath);
            // Uses the legacy Excel MIME type whatever the template's extension.
            FileContentResult fcr = new FileContentResult(fileContent, "application/vnd.ms-excel");
            // downloadFileName is used as given, so it must carry its own extension.
            fcr.FileDownloadName = HttpUtility.UrlEncode(downloadFileName, System.Text.Encoding.UTF8);
            return fcr;
        }


        /// <summary>
        /// Copies a template into the temp folder under a GUID-prefixed name, lets the edit
        /// callback change the copy and returns its full path; nothing is deleted.
        /// </summary>
        public string CreateExcel(string tempFileName, ObnoTo.Common.ExcelOperation.ExcelOperationHelper.DelegateEditExcel edit)
        {
            // tempFileName is appended after the GUID, so the copy keeps the template's extension.
            string tempFilePath = TempFolderPath + Guid.NewGuid().ToString() + tempFileName;
         
            try
            {
               
                // Templates are read from the static IEExcelHelper.FilePath, not from
                // TempFolderPath.
                string templateFilePath = IEExcelHelper.FilePath + tempFileName;
                // File.Copy without overwrite throws if the template is missing; the GUID prefix
                // keeps the destination name new.
                System.IO.File.Copy(templateFilePath, tempFilePath);
                IEExcelHelper helper = new IEExcelHelper();
                // The callback edits the copy, so the template itself stays unchanged.
                helper.ExportExcelTemplate(tempFilePath, edit);

                return tempFilePath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 获取Excel数据
        /// </summary>
        /// <param name="infoName">配置信息</param>
        /// <param name="dt">数据</param>
        /// <returns></returns>
        public byte[] GetExcelFileContent(string infoName, DataTable dt)
        {
            string saveFilePath = null;
            byte[] fileContent = null;

            try
            {
                // The output always gets an .xls extension and is removed in finally once its
                // bytes are read.
                saveFilePath = TempFolderPath + Guid.NewGuid().ToString() + ".xls";
                IEExcelHelper helper = new IEExcelHelper();
                // The sheet layout is looked up by infoName before the rows in dt are written.
                helper.ExportExcel(helper.GetMainInfo(infoName), dt, saveFilePath, true);
                using (FileStream fs = System.IO.File.OpenRead(saveFilePath))
                {
                    fileContent = new byte[fs.Length];
                    fs.Read(fileContent, 0, fileContent.Length);
                    fs.Close();
                }
                return fileContent;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Checking Exists covers an export that failed before writing; File.Exists(null)
                // returns false, so an unassigned path is also skipped.
                if (System.IO.File.Exists(saveFilePath))
                {
                    System.IO.File.Delete(saveFilePath);
                }
            }
        }


        /// <summary>
        /// Returns the bytes of a copy of a template (fileName when TemplateFile is empty) that must
        /// already be in TempFolderPath, then deletes the copy and TemplateFile.
        /// </summary>
        public byte[] GetExcelFileContentTempModel(string fileName,string TemplateFile,out int count)
        {
            string saveFilePath = null;
            byte[] fileContent = null;
            try
            {
                // With a template name, the copy takes its extension, so "a.xlsx" gives
                // <guid>.xlsx; otherwise fileName is appended whole.
                if(!string.IsNullOrEmpty(TemplateFile))
                {
                    saveFilePath = TempFolderPath + Guid.NewGuid().ToString() + Path.GetExtension(TemplateFile);
                }else{
                   saveFilePath=TempFolderPath + Guid.NewGuid().ToString() +fileName;
                }
               
                IEExcelHelper helper = new IEExcelHelper();
                // The source is TempFolderPath + TemplateFile, or + fileName without a template
                // name, so the file must sit in the temp folder, not in IEExcelHelper.FilePath.
                System.IO.File.Copy(TempFolderPath + (string.IsNullOrEmpty(TemplateFile) ? fileName : TemplateFile), saveFilePath);
                // count is always 1 on a normal return.
                count = 1;
                using (FileStream fs = System.IO.File.OpenRead(saveFilePath))
                {
                    fileContent = new byte[fs.Length];
                    fs.Read(fileContent, 0, fileContent.Length);
                    fs.Close();
                }
                return fileContent;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // finally removes both the copy and the source template, so each uploaded template
                // can be served only once.
                if (System.IO.File.Exists(saveFilePath))
                {
                    System.IO.File.Delete(saveFilePath);
                }
                if (System.IO.File.Exists(TempFolderPath + TemplateFile))
                {
                    System.IO.File.Delete(TempFolderPath + TemplateFile);
                }
            }
        }


        /// <summary>
        /// Excel根据fileFullPath通过NPoi获取DataSet返回第1个发现错误的列
        /// </summary>
        /// <param name="fileFullPath">Excel文件路径</param>
        /// <returns></returns>
        public Tuple<DataTable, List<string>> ExcelToDataTable(string fileFullPath)
        {
            try
            {
                // IndexOf tests whether the text is present, not whether the path ends with it:
                // "data.csv" returns null, while "a.xls.bak" passes on to the import.
                if (fileFullPath.IndexOf(".xls") <= 0 && fileFullPath.IndexOf(".xlsx") <= 0) return null;
                IEExcelHelper helper = new IEExcelHelper();

                // Returns the helper's table and message list unchanged.
                return helper.ImportExcelTuple(fileFullPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Options for the data export; CreateExcel rewrites FileName with its .xlsx suffix, so a
        /// reused instance keeps that change.
        /// </summary>
        public class ExcelInfo
        {
            /// <summary>
            /// 导出文件名
            /// </summary>
            public string FileName
            {
                get;
                set;
            }
            /// <summary>
            /// 数据SheetName
            /// </summary>
            public string SheetName
            {
                get;
                set;
            }
            /// <summary>
            /// 密码保护
            /// </summary>
            public bool Protect
            {
                get;
                set;
            }
            /// <summary>
            /// 格式化参数
            /// </summary>
            public string[] Params
            {
                get;
                set;
            }
        }
    }
}

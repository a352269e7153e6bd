/*
 * Exercises the spreadsheet export and import helpers built on NPOI. IEFileTool writes grid-based
 * or config-driven workbooks and reads them back into DataTables with rule checks. IEFileToolSU
 * marks error cells on uploaded workbooks, builds formatted exports from column lists and
 * templates, and imports sheets with header messages. Each test instance creates its own
 * GUID-named temp folder, points the three static path settings at it and writes ExcelConfig.xml
 * there, and Dispose deletes the folder. Several tests end by asserting the folder holds only the
 * config file, which shows no temporary workbook was left behind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using ObnoTo.Common.ExcelOperation;
using ObnoTo.InfoValidate;
using ObnoTo.WebUI.Util;
using Xunit;

namespace ObnoTo.WebUI.Tests
{
    public class ExcelTests : IDisposable
    {
        /// <summary>
        /// The User sheet sets x=B and y=3, so in zero-based NPOI terms its titles sit in row 2
        /// from column 1 and its data starts in row 3. Dept sets no position, and the tests expect
        /// its title in row 0, column 0 and its data from row 1. The Name, Age and Joined rules
        /// feed the import checks below.
        /// </summary>
        private const string Config = @"<Excel>
  <Sheet name=""User"" x=""B"" y=""3"">
    <Column name=""Name"" title=""姓名"" width=""70"" required=""true"" maxLength=""5"" />
    <Column name=""Age"" title=""年龄"" type=""number"" />
    <Column name=""Joined"" title=""入职"" type=""date"" />
  </Sheet>
  <Sheet name=""Dept"">
    <Column name=""Code"" title=""编码"" />
  </Sheet>
</Excel>";

        private readonly string dir;

        public ExcelTests()
        {
            // The trailing separator matters because every path here is built by plain
            // concatenation such as dir + name.
            dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            // The helpers keep their folders in static settings, so each test instance repoints
            // all three before any call.
            IEFileTool.TempPath = dir;
            IEFileToolSU.TempFolderPath = dir;
            IEExcelHelper.FilePath = dir;
            File.WriteAllText(dir + "ExcelConfig.xml", Config);
        }

        public void Dispose()
        {
            // Recursive delete also removes any workbook a helper or a failed test left behind.
            Directory.Delete(dir, true);
        }

        private static DataTable Users(params object[][] rows)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Age");
            dt.Columns.Add("Joined");
            foreach (object[] row in rows)
            {
                dt.Rows.Add(row);
            }
            return dt;
        }

        private static ISheet Sheet(byte[] bytes, string name = null)
        {
            // WorkbookFactory tells .xls from .xlsx by the bytes; with no name the first sheet is
            // returned.
            IWorkbook book = WorkbookFactory.Create(new MemoryStream(bytes));
            return name == null ? book.GetSheetAt(0) : book.GetSheet(name);
        }

        private static string Cell(ISheet sheet, int row, int col)
        {
            // This throws on a missing row or cell, so tests expecting an absent cell call GetCell
            // and check for null instead.
            return sheet.GetRow(row).GetCell(col).ToString();
        }

        /// <summary>
        /// An uploaded .xls workbook (HSSF, whatever the name) holding the given rows from the first.
        /// </summary>
        private string Book(string name, params string[][] rows)
        {
            IWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    row.CreateCell(c).SetCellValue(rows[r][c]);
                }
            }
            // Written into the shared temp folder, where the IEFileToolSU calls below look up
            // uploads and templates by bare file name.
            using (FileStream stream = File.Create(dir + name))
            {
                book.Write(stream);
            }
            return dir + name;
        }

        [Fact]
        public void GridExportWritesGridColumnsUnderSecondRow()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name");
            dt.Columns.Add("Birthday", typeof(DateTime));
            dt.Rows.Add(1, "Tom", new DateTime(2000, 1, 2));
            // Headers come from Person's grid columns rather than from the DataTable. Id is left
            // out, the titles go in row 1 and the data starts in row 2. The sheet takes the file
            // name without its extension, and the third DataTable column gets no cell.
            FileContentResult result = new IEFileTool().GetExportDataResult<Person>("人员.xls", dt);
            Assert.Equal("application/vnd.ms-excel", result.ContentType);
            Assert.Equal(HttpUtility.UrlEncode("人员.xls", Encoding.UTF8), result.FileDownloadName);
            ISheet sheet = Sheet(result.FileContents, "人员");
            Assert.Equal("姓名", Cell(sheet, 1, 0));
            Assert.Equal("生日", Cell(sheet, 1, 1));
            Assert.Equal("Tom", Cell(sheet, 2, 0));
            // DateTime values are expected as yyyy-MM-dd HH:mm:ss text.
            Assert.Equal("2000-01-02 00:00:00", Cell(sheet, 2, 1));
            Assert.Null(sheet.GetRow(2).GetCell(2));
            Assert.Equal(new[] { dir + "ExcelConfig.xml" }, Directory.GetFiles(dir));
        }

        [Fact]
        public void GridExportFormatFollowsExtension()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Birthday");
            dt.Rows.Add("Tom, Jr.", "2000-01-02");
            FileContentResult csv = new IEFileTool().GetExportDataResult<Person>("people.csv", dt);
            Assert.Equal("application/csv", csv.ContentType);
            // The expected CSV is a UTF-8 byte order mark, the titles, CRLF line ends and a
            // comma-holding field wrapped in quotes. Environment.NewLine is normalised to \r\n so
            // the comparison holds on any platform.
            Assert.Equal("\uFEFF姓名,生日\r\n\"Tom, Jr.\",2000-01-02\r\n", Encoding.UTF8.GetString(csv.FileContents).Replace(Environment.NewLine, "\r\n"));
            FileContentResult xlsx = new IEFileTool().GetExportDataResult<Person>("people.xlsx", dt);
            Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", xlsx.ContentType);
            Assert.IsType<XSSFWorkbook>(Sheet(xlsx.FileContents).Workbook);
            // A name without an extension is rejected with an Exception carrying this message.
            Assert.Equal("文件未设置扩展名", Assert.Throws<Exception>(() => new IEFileTool().GetExportDataResult<Person>("people", dt)).Message);
        }

        [Fact]
        public void ExportBySheetLayoutOrConfigKey()
        {
            IEFileTool tool = new IEFileTool();
            // By config key the three titles fill row 2 from column 1 (B), and Tom lands one row
            // below in column 1.
            FileContentResult byKey = tool.GetExcelFileResult("User", "users.xlsx", Users(new object[] { "Tom", "30", "2020-01-02" }));
            ISheet sheet = Sheet(byKey.FileContents, "User");
            Assert.Equal(new[] { "姓名", "年龄", "入职" }, sheet.GetRow(2).Cells.Select(c => c.ToString()));
            Assert.Equal(1, sheet.GetRow(2).FirstCellNum);
            Assert.Equal("Tom", Cell(sheet, 3, 1));
            // A configured width of 70 is expected as the integer 70 * 256 / 7 = 17920 / 7 = 2560.
            Assert.Equal(70 * 256 / 7, sheet.GetColumnWidth(1));

            // An inline SheetInfo replaces the config entry; its position A/1 puts the title at
            // row 0, column 0 and the data in row 1.
            SheetInfo layout = new SheetInfo() { SheetName = "Names", ColInfos = new List<CellInfo>() { new CellInfo() { ColumnName = "Name", ColumnTitle = "名字", XPosition = "A", YPosition = "1" } } };
            ISheet byLayout = Sheet(tool.GetExcelFileResult(layout, "names.xls", Users(new object[] { "Ann", "1", "" })).FileContents, "Names");
            Assert.Equal("名字", Cell(byLayout, 0, 0));
            Assert.Equal("Ann", Cell(byLayout, 1, 0));
            Assert.Equal(new[] { dir + "ExcelConfig.xml" }, Directory.GetFiles(dir));

            DataSet ds = new DataSet();
            ds.Tables.Add(Users(new object[] { "Tom", "30", "" }));
            DataTable depts = new DataTable();
            depts.Columns.Add("Code");
            depts.Rows.Add("D1");
            ds.Tables.Add(depts);
            // Sheet keys and DataSet tables pair by position: User takes the first table and Dept
            // the second.
            FileContentResult both = tool.GetExcelFileResult(new[] { "User", "Dept" }, "all.xls", ds);
            Assert.Equal("Tom", Cell(Sheet(both.FileContents, "User"), 3, 1));
            Assert.Equal("D1", Cell(Sheet(both.FileContents, "Dept"), 1, 0));

            Assert.Equal("Tom", Cell(Sheet(tool.GetExcelFileContent("User", Users(new object[] { "Tom", "", "" }))), 3, 1));
        }

        [Fact]
        public void ImportReadsRowsUnderHeaderAndChecksConfigRules()
        {
            string path = dir + "in.xls";
            // The import source is written by the exporter itself, so its rows sit under the
            // configured header at B3. The third row breaks the length, number and date rules at
            // once.
            File.WriteAllBytes(path, new IEFileTool().GetExcelFileContent("User", Users(
                new object[] { "Tom", "30", "2020-01-02" }, new object[] { "", "40", "2020-01-03" }, new object[] { "Toolong", "x", "later" })));
            DataTable dt = new IEFileTool().ExcelToDataTable("User", path, null);
            Assert.Equal("User", dt.TableName);
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal("Tom", dt.Rows[0]["Name"]);
            Assert.Equal("30", dt.Rows[0]["Age"]);
            // An empty cell comes back as DBNull rather than an empty string.
            Assert.Equal(DBNull.Value, dt.Rows[1]["Name"]);

            List<CheckResult> results;
            new IEFileTool().ExcelToDataTable("User", path, null, out results);
            // RowIndex counts data rows from zero. Row 1 has the empty name, and row 2 yields one
            // message per broken rule in column order.
            Assert.Equal(new[] { "1 Name 姓名不能为空", "2 Name 姓名的长度不能超过5", "2 Age 年龄必须是数字", "2 Joined 入职必须是日期" },
                results.Select(r => r.RowIndex + " " + r.ColumnName + " " + r.Message));

            File.WriteAllBytes(path, new IEFileTool().GetExcelFileContent("User", Users(new object[] { "Tom", "30", "2020-01-02" })));
            new IEFileTool().ExcelToDataTable("User", path, null, out results);
            Assert.Empty(results);
            // A .txt path yields null for both the table and the results list.
            Assert.Null(new IEFileTool().ExcelToDataTable("User", dir + "users.txt", null, out results));
            Assert.Null(results);
        }

        [Fact]
        public void ErrorCheckWorkbookMarksCellsAndConsumesUpload()
        {
            // The upload holds a header and one blank data row, and both errors point at its cell
            // (1, 0).
            string upload = Book("up.xls", new[] { "姓名" }, new[] { "" });
            List<ExcelExceptionModel> errors = new List<ExcelExceptionModel>()
            {
                new ExcelExceptionModel() { RowIndex = 1, ColumnIndex = 0, Message = "姓名不能为空" },
                new ExcelExceptionModel() { RowIndex = 1, ColumnIndex = 0, Message = "姓名必须填写" }
            };
            string name = new IEFileToolSU().GetModelExcelFileTempResult(errors, upload);
            // The upload is deleted, and the returned value is the name of a new file in the temp
            // folder.
            Assert.False(File.Exists(upload));
            ICell cell = Sheet(File.ReadAllBytes(dir + name)).GetRow(1).GetCell(0);
            Assert.Equal(IndexedColors.Yellow.Index, cell.CellStyle.FillForegroundColor);
            Assert.Equal(FillPattern.SolidForeground, cell.CellStyle.FillPattern);
            // Messages for the same cell are joined with \n into one cell comment, and the cell
            // gets a solid yellow fill.
            Assert.Equal("姓名不能为空\n姓名必须填写", cell.CellComment.String.String);

            upload = Book("up.xls", new[] { "姓名" });
            errors[0].SheetName = "Sheet1";
            // The third argument feeds a sheet named 说明, where each row holds the error's sheet,
            // its A1-style address and its message; RowIndex 1, ColumnIndex 0 becomes A2.
            name = new IEFileToolSU().GetModelExcelFileTempResultArraySheet(errors.Take(1).ToList(), upload, errors.Take(1).ToList());
            ISheet comments = Sheet(File.ReadAllBytes(dir + name), "说明");
            Assert.Equal(new[] { "Sheet1", "A2", "姓名不能为空" }, comments.GetRow(0).Cells.Select(c => c.ToString()));

            File.WriteAllText(dir + "bad.xls", "not a workbook");
            // A file that is not a workbook yields null and is still deleted.
            Assert.Null(new IEFileToolSU().GetModelExcelFileTempResult(errors, dir + "bad.xls"));
            Assert.False(File.Exists(dir + "bad.xls"));
        }

        [Fact]
        public void ColumnListExportIsProtectedFormattedXlsx()
        {
            List<ColumnInfo> cols = new List<ColumnInfo>() { new ColumnInfo() { ColumnName = "Name", ColumnTitle = "姓名" }, new ColumnInfo() { ColumnName = "Price", ColumnTitle = "价格" } };
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Price", typeof(decimal));
            dt.Rows.Add("Pen", 3.5m);
            IEFileToolSU.ExcelInfo info = new IEFileToolSU.ExcelInfo() { FileName = "Report", SheetName = "数据", Protect = true, Params = new[] { "", "0.00" } };
            // The check delegate receives the DataTable and allows writing only when it has rows.
            // Params gives one number format per column by position, so Price gets 0.00.
            FileContentResult result = new IEFileToolSU().CreateExcelFileContentResult(cols, dt, info, t => t.Rows.Count > 0);
            // .xlsx is appended to FileName, and Protect = true locks the sheet.
            Assert.Equal("Report.xlsx", result.FileDownloadName);
            Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", result.ContentType);
            ISheet sheet = Sheet(result.FileContents, "数据");
            Assert.True(sheet.Protect);
            Assert.Equal("姓名", Cell(sheet, 0, 0));
            Assert.Equal(3.5, sheet.GetRow(1).GetCell(1).NumericCellValue);
            Assert.Equal("0.00", sheet.GetRow(1).GetCell(1).CellStyle.GetDataFormatString());
            // With a default ExcelInfo the returned path is expected to end in ExcelData.xlsx.
            Assert.EndsWith("ExcelData.xlsx", new IEFileToolSU().CreateExcel(cols, dt, new IEFileToolSU.ExcelInfo()));
        }

        [Fact]
        public void RejectedCheckWritesNothing()
        {
            List<ColumnInfo> cols = new List<ColumnInfo>() { new ColumnInfo() { ColumnName = "Name", ColumnTitle = "姓名" } };
            DataTable dt = Users();
            // When the check refuses, CreateExcel returns an empty string and
            // CreateExcelFileContentResult throws ArgumentException, and neither writes a file.
            Assert.Equal("", new IEFileToolSU().CreateExcel(cols, dt, new IEFileToolSU.ExcelInfo(), t => false));
            Assert.Throws<ArgumentException>(() => new IEFileToolSU().CreateExcelFileContentResult(cols, dt, new IEFileToolSU.ExcelInfo(), t => false));
            Assert.Equal(new[] { dir + "ExcelConfig.xml" }, Directory.GetFiles(dir));
        }

        [Fact]
        public void TemplateExportEditsACopyOfTheTemplate()
        {
            string template = Book("tpl.xls", new[] { "模板" });
            // The template is found by bare name and edited in a copy; reading the template back
            // shows row 1 was never written to it.
            FileContentResult result = new IEFileToolSU().CreateExcelFileContentResult("tpl.xls", "下载.xls", book => book.GetSheetAt(0).CreateRow(1).CreateCell(0).SetCellValue("已编辑"));
            Assert.Equal(HttpUtility.UrlEncode("下载.xls", Encoding.UTF8), result.FileDownloadName);
            ISheet sheet = Sheet(result.FileContents);
            Assert.Equal("模板", Cell(sheet, 0, 0));
            Assert.Equal("已编辑", Cell(sheet, 1, 0));
            Assert.Null(Sheet(File.ReadAllBytes(template)).GetRow(1));
        }

        [Fact]
        public void ConfigKeyExportAndUploadedTemplateAreReturnedAndRemoved()
        {
            byte[] bytes = new IEFileToolSU().GetExcelFileContent("User", Users(new object[] { "Tom", "30", "" }));
            Assert.Equal("姓名", Cell(Sheet(bytes, "User"), 2, 1));
            Assert.Equal(new[] { dir + "ExcelConfig.xml" }, Directory.GetFiles(dir));

            string upload = Book("up.xlsx", new[] { "上传" });
            byte[] expected = File.ReadAllBytes(upload);
            int count;
            // With the second argument naming an upload, its bytes come back unchanged, count is 1
            // and the upload is removed from the folder.
            Assert.Equal(expected, new IEFileToolSU().GetExcelFileContentTempModel("x.xls", "up.xlsx", out count));
            Assert.Equal(1, count);
            Assert.Equal(new[] { dir + "ExcelConfig.xml" }, Directory.GetFiles(dir));
            upload = Book("up.xls", new[] { "上传" });
            // With an empty second argument, the bytes of the file named by the first argument are
            // returned.
            Assert.Equal(File.ReadAllBytes(upload), new IEFileToolSU().GetExcelFileContentTempModel("up.xls", "", out count));
        }

        [Fact]
        public void ImportWithMessagesNamesFirstBadHeader()
        {
            // The first row becomes the column names and later rows become data.
            Tuple<DataTable, List<string>> good = new IEFileToolSU().ExcelToDataTable(Book("good.xls", new[] { "编码", "名称" }, new[] { "D1", "销售" }));
            Assert.Equal(new[] { "编码", "名称" }, good.Item1.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("销售", good.Item1.Rows[0]["名称"]);
            Assert.Empty(good.Item2);
            Tuple<DataTable, List<string>> repeated = new IEFileToolSU().ExcelToDataTable(Book("bad.xls", new[] { "编码", "编码", "名称" }, new[] { "D1", "D2", "销售" }));
            // A repeated header stops the column list at the clash, so only the first 编码 survives,
            // and the message gives the column as 2, counting from one.
            Assert.Equal(new[] { "第2列的列名编码重复" }, repeated.Item2);
            Assert.Equal(new[] { "编码" }, repeated.Item1.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // A whitespace-only header counts as empty.
            Assert.Equal(new[] { "第1列的列名为空" }, new IEFileToolSU().ExcelToDataTable(Book("blank.xls", new[] { " ", "名称" })).Item2);
            // A .csv path yields null rather than a tuple.
            Assert.Null(new IEFileToolSU().ExcelToDataTable(dir + "data.csv"));
        }
    }
}

/*
 * One short example that uses the library as an ASP.NET MVC site does. It sets up what a site's
 * page gives the helpers (the ASP.NET context, a session, a view over a sample model and the app
 * settings), writes an edit page to edit.html, exports sample rows to people.xls and reads the
 * file back. Both files go next to the program.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using System.Web.SessionState;
using ObnoTo.WebUI.Attribute;
using ObnoTo.WebUI.Util;

namespace ObnoTo.WebUI.Example
{
    public class Person
    {
        [DGColumn(PrimaryKey = true, Hidden = true)]
        public int Id { get; set; }

        [HTMLText(MaxLength = 20, Required = true)]
        [QMDescription("姓名")]
        [DGColumn(Width = 120, Sortable = true)]
        [Description("姓名")]
        public string Name { get; set; }

        [HTMLCombobox(Kind = "Dept")]
        [QMDescription("部门")]
        [DGColumn(Width = 100)]
        [Description("部门")]
        public string Dept { get; set; }
    }

    public class PersonController : Controller
    {
    }

    public class View : IView, IViewDataContainer
    {
        public ViewDataDictionary ViewData { get; set; }

        public void Render(ViewContext viewContext, TextWriter writer)
        {
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // What ASP.NET's host gives a site, and the request the page is rendered for
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain.CurrentDomain.SetData(".appPath", baseDir);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appId", "example");
            AppDomain.CurrentDomain.SetData(".hostingVirtualPath", "/");
            AppDomain.CurrentDomain.SetData(".hostingInstallDir", baseDir);
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/Person/Edit", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("id", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 10, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            // A site's Web.config appSettings
            ConfigurationManager.AppSettings["Dictionary"] = "Dictionary.xml";
            ConfigurationManager.AppSettings["PageSize"] = "20";

            Person person = new Person() { Id = 1, Name = "张三", Dept = "D01" };
            View view = new View() { ViewData = new ViewDataDictionary<Person>(person) };
            ControllerContext controllerContext = new ControllerContext(new HttpContextWrapper(context), new RouteData(), new PersonController());
            HtmlHelper<Person> html = new HtmlHelper<Person>(new ViewContext(controllerContext, view, view.ViewData, new TempDataDictionary(), new StringWriter()), view);
            HasLimit all = (controller, action) => true;

            StringBuilder page = new StringBuilder("<html><body>");
            page.AppendLine(html.QPSeach(60, false));
            page.AppendLine(html.QMV(m => m.Name) + html.QMCFor(m => m.Name) + html.QTButtonSearch("Person", "List", "List(1)"));
            page.AppendLine(html.QPEnd());
            page.AppendLine(html.QPEdit(panelType.Add));
            page.AppendLine(html.QMV(m => m.Name) + html.QMCFor(m => m.Name));
            page.AppendLine(html.QMV(m => m.Dept) + html.QMCFor(m => m.Dept));
            page.AppendLine(html.QTButtonSave("Save", all) + html.QTButtonBack("Person", "Index"));
            page.AppendLine(html.QPEnd());
            page.AppendLine(html.QPList() + html.QDateGrid<Person>(new QDGModel() { url = "/Person/List" }) + html.QPEnd());
            page.AppendLine("</body></html>");
            string pagePath = Path.Combine(baseDir, "edit.html");
            File.WriteAllText(pagePath, page.ToString());

            // A controller's export of the grid's rows, and the upload of that file read back
            DataTable rows = new DataTable();
            rows.Columns.Add("Name");
            rows.Columns.Add("Dept");
            rows.Rows.Add("张三", "D01");
            rows.Rows.Add("李四", "D02");
            rows.Rows.Add("王五", "D01");
            IEFileTool.TempPath = Path.GetTempPath();
            FileContentResult file = new IEFileTool().GetExportDataResult<Person>("people.xls", rows);
            string excelPath = Path.Combine(baseDir, "people.xls");
            File.WriteAllBytes(excelPath, file.FileContents);
            DataTable read = new IEFileToolSU().ExcelToDataTable(excelPath).Item1;

            Console.WriteLine("page:  " + pagePath);
            Console.WriteLine("excel: " + excelPath);
            foreach (DataRow row in read.Rows)
            {
                Console.WriteLine(string.Join(", ", row.ItemArray));
            }
        }
    }
}

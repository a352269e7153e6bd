/*
 * Builds a stand-alone ASP.NET request, session and view so MVC HtmlHelpers can run outside a web
 * server. The static constructor prepares the AppDomain and AppSettings once. Context then makes a
 * new HttpContext with an empty in-process session and sets it as HttpContext.Current. Html wraps
 * it in a ViewContext with the model and an optional panelType in TempData. Because
 * HttpContext.Current and other static fields are shared, the assembly disables parallel test
 * runs.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObnoTo.WebUI.Tests
{
    /// <summary>
    /// An empty controller, needed only to fill the ControllerContext.
    /// </summary>
    public class UserController : Controller
    {
    }

    /// <summary>
    /// The request, session and view that a site's page would give the helpers.
    /// </summary>
    public static class Site
    {
        /// <summary>
        /// Sets the hosting values that System.Web reads for application paths, with the
        /// application mapped to the test output folder at the virtual root.
        /// </summary>
        static Site()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain.CurrentDomain.SetData(".appPath", baseDir);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appId", "tests");
            AppDomain.CurrentDomain.SetData(".hostingVirtualPath", "/");
            AppDomain.CurrentDomain.SetData(".hostingInstallDir", baseDir);
            // A current context must exist before the AppSettings writes below run.
            Context();
            // The test host's base folder lacks the trailing separator a site's has.
            ConfigurationManager.AppSettings["Dictionary"] = "/Dictionary.xml";
            ConfigurationManager.AppSettings["PageSize"] = "20";
        }

        /// <summary>
        /// Each call replaces HttpContext.Current with a new context, so session values from
        /// earlier calls are gone. The query string is for the request to /User/Edit, and the
        /// session times out after 10 minutes.
        /// </summary>
        public static HttpContext Context(string query = "")
        {
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/User/Edit", query), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("id", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 10, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            return context;
        }

        /// <summary>
        /// When panel is null, TempData has no panelType key, and the helpers then treat the field
        /// as editable, as the label tests show.
        /// </summary>
        public static HtmlHelper<T> Html<T>(T model, panelType? panel = null)
        {
            ControllerContext controllerContext = new ControllerContext(new HttpContextWrapper(Context()), new RouteData(), new UserController());
            View view = new View() { ViewData = new ViewDataDictionary<T>(model) };
            TempDataDictionary tempData = new TempDataDictionary();
            if (panel != null)
            {
                tempData["panelType"] = panel.Value;
            }
            return new HtmlHelper<T>(new ViewContext(controllerContext, view, view.ViewData, tempData, new StringWriter()), view);
        }

        /// <summary>
        /// Serves as both the view and the ViewData container for the HtmlHelper. Render writes
        /// nothing, because helpers return their HTML.
        /// </summary>
        private class View : IView, IViewDataContainer
        {
            public ViewDataDictionary ViewData { get; set; }

            public void Render(ViewContext viewContext, TextWriter writer)
            {
            }
        }
    }
}

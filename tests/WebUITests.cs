/*
 * Checks the non-HTML pieces: the HandleException error filter and its logging, the URL parsing in
 * ActionLimitFilter, the combobox JSON, form binding in UiBindHelper, session and view-buffer
 * storage, and title lookup. Static hooks such as LogManager.LogHelper and
 * AssistInfoHelper.TitleInfoArray are set inside try blocks and reset to null in finally, so other
 * tests see them empty. Filter is the binding target.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using ObnoTo.Log;
using ObnoTo.WebUI.Attribute;
using ObnoTo.WebUI.DataSource;
using ObnoTo.WebUI.Util;
using Xunit;

namespace ObnoTo.WebUI.Tests
{
    /// <summary>
    /// A binding target with string, int, nullable DateTime and read-only properties.
    /// </summary>
    public class Filter
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Age { get; set; }
        public string Memo { get; set; }
        public DateTime? Since { get; set; }
        /// <summary>
        /// Has no setter, so binding must skip it.
        /// </summary>
        public string Fixed { get { return "f"; } }
    }

    public class WebUITests
    {
        /// <summary>
        /// Builds the context for an exception thrown from the Save action of User, which the
        /// filter reports as controller and action names.
        /// </summary>
        private static ExceptionContext ExceptionContext(Exception ex)
        {
            RouteData route = new RouteData();
            route.Values["controller"] = "User";
            route.Values["action"] = "Save";
            return new ExceptionContext(new ControllerContext(new HttpContextWrapper(Site.Context()), route, new UserController()), ex);
        }

        [Fact]
        public void ErrorFilterShowsErrorViewAndLogsException()
        {
            string log = Path.GetTempFileName();
            LogManager.LogHelper = new LogHelper(log);
            try
            {
                ExceptionContext context = ExceptionContext(new InvalidOperationException("保存失败"));
                // The filter handles the exception, picks the Error view with a HandleErrorInfo
                // model, and writes an ERROR entry naming the action to the log file.
                new HandleException().OnException(context);
                ViewResult result = Assert.IsType<ViewResult>(context.Result);
                Assert.Equal("Error", result.ViewName);
                HandleErrorInfo info = Assert.IsType<HandleErrorInfo>(result.ViewData.Model);
                Assert.Equal("User", info.ControllerName);
                Assert.Equal("Save", info.ActionName);
                Assert.True(context.ExceptionHandled);
                string text = File.ReadAllText(log);
                Assert.Contains("ERROR Save", text);
                Assert.Contains("保存失败", text);
            }
            finally
            {
                LogManager.LogHelper = null;
            }
        }

        [Fact]
        public void ErrorFilterSkipsOtherExceptionTypesAndUsesGivenView()
        {
            ExceptionContext other = ExceptionContext(new InvalidOperationException());
            // The filter is limited to ArgumentException, so an InvalidOperationException is left
            // unhandled.
            new HandleException() { ExceptionType = typeof(ArgumentException) }.OnException(other);
            Assert.False(other.ExceptionHandled);
            ExceptionContext named = ExceptionContext(new ArgumentException());
            new HandleException() { ErrorViewName = "Oops" }.OnException(named);
            Assert.Equal("Oops", ((ViewResult)named.Result).ViewName);
            Assert.Throws<ArgumentNullException>(() => new HandleException().OnException(null));
        }

        [Fact]
        public void ActionLimitFilterParsesControllerAndAction()
        {
            // The trailing slash is allowed. The two segments become controller and action.
            ActionLimitFilter filter = new ActionLimitFilter("保存", "/Home/Index/");
            Assert.Equal("Home", filter.controller);
            Assert.Equal("Index", filter.action);
            // A single segment is rejected, and so is the three-segment "a/b/c" below.
            Assert.Equal("跳转的URL有误", Assert.Throws<Exception>(() => new ActionLimitFilter("保存", "Home")).Message);
            Assert.Throws<Exception>(() => new ActionLimitFilter("保存", "a/b/c"));
        }

        [Fact]
        public void ComboboxResultWritesJsonArray()
        {
            ComboboxResult result = new ComboboxResult();
            // An empty result writes an empty JSON array.
            Assert.Equal("[]", result.ToString());
            result.Add("1", "Sales \"A\"", true);
            result.Add("2", "Stock");
            result.Add(new ComboboxItem() { ID = "3", Text = "HR", Group = "East" });
            // Quotes in text are escaped, group defaults to an empty string, and selected is
            // written only when it is true.
            Assert.Equal("[{\"id\":\"1\",\"text\":\"Sales \\\"A\\\"\",\"group\":\"\",\"selected\":\"true\"},{\"id\":\"2\",\"text\":\"Stock\",\"group\":\"\"},{\"id\":\"3\",\"text\":\"HR\",\"group\":\"East\"}]", result.ToString());
        }

        /// <summary>
        /// A request stub that only offers Form and QueryString, the two collections the binder
        /// reads.
        /// </summary>
        private class Request : HttpRequestBase
        {
            private readonly NameValueCollection form;
            private readonly NameValueCollection query;

            public Request(NameValueCollection form, NameValueCollection query)
            {
                this.form = form;
                this.query = query;
            }

            public override NameValueCollection Form { get { return form; } }
            public override NameValueCollection QueryString { get { return query; } }
        }

        [Fact]
        public void GetModelTakesFormThenHiddenTwinThenQueryString()
        {
            // Name is in both collections, and the form value wins. Age is only in the hidden twin
            // Age_HID and becomes 30. Id is only in the query and becomes 7. Memo is absent and
            // stays null.
            Request request = new Request(new NameValueCollection() { { "Name", "Tom" }, { "Age_HID", "30" }, { "Since", "2020-01-02" } },
                new NameValueCollection() { { "Id", "7" }, { "Name", "Query" } });
            Filter model = UiBindHelper.GetModel<Filter>(request);
            Assert.Equal("Tom", model.Name);
            Assert.Equal(30, model.Age);
            Assert.Equal(7, model.Id);
            Assert.Null(model.Memo);
            Assert.Equal(new DateTime(2020, 1, 2), model.Since);
            // An empty value for a nullable property binds to null instead of failing.
            Assert.Null(UiBindHelper.GetModel<Filter>(new Request(new NameValueCollection() { { "Since", "" } }, new NameValueCollection())).Since);
            // A value that does not parse into an int throws instead of being skipped.
            Assert.Throws<FormatException>(() => UiBindHelper.GetModel<Filter>(new Request(new NameValueCollection() { { "Age", "x" } }, new NameValueCollection())));
        }

        [Fact]
        public void SessionHelperAndViewBufferKeepValuesInSession()
        {
            // A new context gives an empty session.
            Site.Context();
            SessionHelper.CreateSession("user", "Tom");
            // Creating an existing key overwrites it, so Ann replaces Tom.
            SessionHelper.CreateSession("user", "Ann");
            Assert.Equal("Ann", SessionHelper.GetSession("user"));
            SessionHelper.SetSession("user", "Bob");
            Assert.Equal("Bob", HttpContext.Current.Session["user"]);
            Assert.True(SessionHelper.SessionExits("user"));
            SessionHelper.SessionDispose("user");
            Assert.False(SessionHelper.SessionExits("user"));

            ViewBuffer.setViewBuffer("List", new Filter() { Name = "Tom" });
            Assert.True(ViewBuffer.IsViewBuffer("List"));
            Assert.Equal("Tom", ViewBuffer.GetViewBuffer<Filter>("List").Name);
            Assert.False(ViewBuffer.IsViewBuffer("Other"));
            // A missing buffer still yields a value: a new instance for a class, and 0 for int.
            Assert.NotNull(ViewBuffer.GetViewBuffer<Filter>("Other"));
            Assert.Equal(0, ViewBuffer.GetViewBuffer<int>("Other"));
        }

        [Fact]
        public void TitleInfoComesFromTheTitleArray()
        {
            // With TitleInfoArray not set, any key gives an empty string.
            Assert.Equal("", AssistInfoHelper.GetTiteInfo("A"));
            AssistInfoHelper.TitleInfoArray = new Dictionary<string, string>() { { "A", "标题" } };
            try
            {
                Assert.Equal("标题", AssistInfoHelper.GetTiteInfo("A"));
                Assert.Equal("", AssistInfoHelper.GetTiteInfo("B"));
            }
            finally
            {
                AssistInfoHelper.TitleInfoArray = null;
            }
        }
    }
}

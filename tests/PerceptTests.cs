/*
 * Checks the percept (auto-complete) textbox helpers, which need a data source set on the static
 * QPerceptTextbox.MyDataGeter. The constructor installs a local source before each test, and
 * Dispose clears it after. The source's GetDataUrl and GetSelectUrl results end up in the
 * onChange, ondblclick and script calls that the assertions match. Without a source, both helpers
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Mvc.Html;
using System.Web.Routing;
using ObnoTo.WebUI.DataSource;
using Xunit;

namespace ObnoTo.WebUI.Tests
{
    /// <summary>
    /// xUnit creates an instance per test and disposes it afterwards, so every test starts with the
    /// local source and leaves the static field empty.
    /// </summary>
    public class PerceptTests : IDisposable
    {
        /// <summary>
        /// A site's own data source.
        /// </summary>
        private class DataGeter : IDataGeter
        {
            public IList<QListItem> GetList(string kind, NameValueCollection ps)
            {
                return new List<QListItem>();
            }

            public IList<QListItem> GetList(string kind, params string[] ps)
            {
                return new List<QListItem>();
            }

            public string GetDataUrl(string dataKind)
            {
                return "/Percept/GetPerceptData?kind=" + dataKind;
            }

            public string GetSelectUrl(string dataKind)
            {
                return "/Percept/Select?kind=" + dataKind;
            }
        }

        public PerceptTests()
        {
            QPerceptTextbox.MyDataGeter = new DataGeter();
        }

        public void Dispose()
        {
            QPerceptTextbox.MyDataGeter = null;
        }

        [Fact]
        public void PerceptTextboxWritesInputButtonAndAutoCompleteScript()
        {
            // The parameter names are joined with |, and an empty name becomes none, which gives
            // paramList=DeptId|none|Year. The callback name is wrapped as function (data)
            // {picked(data);}.
            string html = Site.Html(new Person() { Name = "Tom" }).QPerceptTextboxFor(m => m.Name, "Dept", "picked", "DeptId", "", "Year").ToHtmlString();
            Assert.StartsWith("<table class='tblPtb' cellspacing=\"0\"><tr><td><input class=\"easyui-validatebox\"", html);
            Assert.Contains("value=\"Tom\"", html);
            Assert.Contains("onChange=\"_isAutoComplete(&#39;/Percept/GetPerceptData?kind=Dept&amp;paramList=DeptId|none|Year&#39;", html);
            Assert.Contains("<a id=\"NameBtn\"", html);
            Assert.Contains("_setAutoComplete('/Percept/GetPerceptData?kind=Dept&paramList=DeptId|none|Year','Name','',function (data) {picked(data);});", html);
            // This show URL matches the one GetDataUrl returns except for the action name,
            // ShowPerceptData.
            Assert.Contains("_showAutoComplete('/Percept/ShowPerceptData?kind=Dept&paramList=DeptId|none|Year','Name','',function (data) {picked(data);});", html);
            // A nested expression gives the button id Owner_NameBtn, and the click handler is
            // bound to the same id.
            string nested = Site.Html(new Member() { Owner = new Person() }).QPerceptTextboxFor(m => m.Owner.Name, "Dept", null).ToHtmlString();
            Assert.Contains("<a id=\"Owner_NameBtn\"", nested);
            Assert.Contains("$(\"#Owner_NameBtn\").on(\"click\"", nested);
        }

        [Fact]
        public void QMPerceptTextboxRenamesKeyFieldAndAddsHiddenKey()
        {
            QPerceptTextbox.QPTextParam param = new QPerceptTextbox.QPTextParam()
            {
                KeyId = "Code", KeyValue = "K1", IsOndblclick = true, ps = new RouteValueDictionary() { { "deptId", 5 } }
            };
            // KeyId names the property itself, so the visible box is renamed _CodeForDisplay and
            // Code becomes a hidden field holding KeyValue. The ComYearMonth kind shows the value
            // cut to year and month, here 2024-03.
            string html = Site.Html(new Member() { Code = "2024-03-15" }).QMPerceptTextboxFor(m => m.Code, "ComYearMonth", param, new { @class = "big" }).ToHtmlString();
            Assert.Contains("class=\"big easyui-validatebox\"", html);
            Assert.Contains("id=\"_CodeForDisplay\" name=\"_CodeForDisplay\"", html);
            Assert.Contains("value=\"2024-03\"", html);
            // With IsOndblclick set, double-click opens the select URL and the auto-complete check
            // moves to onBlur.
            Assert.Contains("ondblclick=\"_showAutoComplete(&#39;/Percept/Select?kind=ComYearMonth&#39;", html);
            Assert.Contains("onBlur=\"_isAutoComplete(", html);
            Assert.Contains("<input id=\"Code\" name=\"Code\" type=\"hidden\" value=\"K1\" />", html);
            // The RouteValueDictionary entries are added to the data URL as query pairs, here
            // deptId=5, after the fixed showContent and returnValue pairs.
            Assert.Contains(" _setAutoComplete('/Percept/GetPerceptData?kind=ComYearMonth&showContent=IDAndName&returnValue=ID&deptId=5','_CodeForDisplay','',function (data) {}, 'Code');", html);
        }

        [Fact]
        public void PerceptTextboxWithoutDataSourceThrows()
        {
            // Clearing the source inside the test is undone by Dispose either way.
            QPerceptTextbox.MyDataGeter = null;
            var html = Site.Html(new Person());
            Assert.Equal("为设置智能提示框数据源！", Assert.Throws<Exception>(() => html.QPerceptTextboxFor(m => m.Name, "Dept", null)).Message);
            Assert.Throws<Exception>(() => html.QMPerceptTextboxFor(m => m.Name, "Dept", new QPerceptTextbox.QPTextParam()));
        }
    }
}

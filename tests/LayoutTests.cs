/*
 * Checks the layout helpers, which return HTML and script strings for panels, edit forms,
 * cascading comboboxes, checkbox lists, property grids, tabs, trees and the upload grid. Panel
 * helpers store a panelType in the view's TempData, and later input helpers read it. For example,
 * QC after QPEdit(Update) writes a hidden twin field. Expected strings are compared in full or by
 * fragment, so attribute order and spacing in the helpers are part of what is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc.Html;
using Xunit;

namespace ObnoTo.WebUI.Tests
{
    public class LayoutTests
    {
        [Fact]
        public void PanelsWriteDivsAndRecordPanelTypeForInputs()
        {
            var html = Site.Html(new Person() { Name = "Tom" });
            Assert.Equal("<div title=\"查询条件\" data-options=\"region:'north',border:false\" split=\"true\" style=\"height:80px;padding:10px\">", html.QPSeach(80, true));
            // QPSeach records Seach in TempData, QPEditMain below resets it to Empty, and QPEdit
            // sets the type it is given.
            Assert.Equal(panelType.Seach, html.ViewContext.TempData["panelType"]);
            Assert.StartsWith("<div title=\"部门\"", html.QPSeach(80, true, "部门"));
            Assert.Equal("<div id=\"EditMainPanel\" split=\"false\" data-options=\"region:'north',border:false\" style=\"height:100px;padding:10px\" >", html.QPEditMain(100));
            Assert.Equal(panelType.Empty, html.ViewContext.TempData["panelType"]);
            Assert.Equal("<div id=\"EditPanel\" title=\"编辑\" data-options=\"region:'center',border:false\" >", html.QPEdit("编辑", panelType.Update));
            // QC follows QPEdit(..., Update) on the same helper, so the stored Update type
            // produces the Name_HID hidden twin.
            Assert.Contains("name=\"Name_HID\"", html.QC(m => m.Name));
            Assert.Equal("<div title=\"列表\" data-options=\"region:'center',border:false\" >", html.QPEmpty("列表"));
            // With no title, the title attribute is left out but its separating space stays, which
            // gives two spaces before data-options.
            Assert.Equal("<div  data-options=\"region:'center',border:false\" style=\"overflow:hidden;\" >", html.QPList());
            Assert.Equal("</div>", html.QPEnd());
            Assert.Equal("</div>", html.DivEnd());
        }

        [Fact]
        public void EditFormPutsLabelsAndInputsInRowsAndHiddenFieldsAfterPanel()
        {
            Person person = new Person() { Id = 5, Name = "Tom", Operation = "save" };
            // With 3 columns, the visible fields Name, Birthday and Operation fill the first row
            // and Amount starts a second one. Id is hidden and is written outside the table.
            string html = Site.Html(person).QPEditFor(person, 3, panelType.Add);
            Assert.StartsWith("<div id=\"EditPanel\" data-options=\"region:'center',border:false\" >", html);
            Assert.Contains("<tr><th><span style=\"color:#FF0000\">*</span>姓名</th><td><input", html);
            Assert.Contains("<th>生日</th><td><input class=\"Wdate\"", html);
            // Amount has no InputType, so its cell is empty. The row is padded with empty th/td
            // pairs up to 3 columns.
            Assert.Contains("<tr><th>金额</th><td></td><th></th><td></td><th></th><td></td></tr>", html);
            Assert.Equal(2, Regex.Matches(html, "<tr>").Count);
            // Hidden fields follow the panel's closing div, so the Id input appears after the
            // first </div>.
            Assert.True(html.IndexOf("</div>") < html.IndexOf("<input id=\"Id\" name=\"Id\" type=\"hidden\" value=\"5\" />"));
        }

        [Fact]
        public void CascadeComboboxReloadsTargetOrCallsUrl()
        {
            var html = Site.Html(new Member());
            // An empty URL makes the cascade reload the target combobox from the ComDict items URL
            // built from the target's Kind, here Team.
            string reload = QMCascade.QCascadeCombobox(html, m => m.Dept, m => m.Team, "");
            Assert.StartsWith("$(function () { $('#Dept').combobox( { ", reload);
            Assert.Contains("var url = '/ComDict/GetComboboxItems?kind=Team&WithSpase=True&WithChildren=True&selectValue=' + rec.value", reload);
            Assert.Contains("$('#Team').combobox('reload', url)", reload);
            // The label variant calls the given URL with the source property name as the query key
            // and writes the reply into the element with the given id.
            string label = QMCascade.QCascadeComboboxForLabel(html, m => m.Dept, "lbl", "/Dept/Name");
            Assert.Contains("url: \"/Dept/Name?Dept=\"+rec.value,", label);
            Assert.Contains("$('#lbl')[0].innerHTML=data;", label);
            Assert.Contains("fill(data);", QMCascade.QCascadeComboboxForFunction(html, m => m.Dept, "fill", "/Dept/Name"));
            // Code is an HTMLText field, not a combobox, so it cannot be a cascade source and the
            // helper throws.
            Assert.Throws<Exception>(() => QMCascade.QCascadeComboboxForLabel(html, m => m.Code, "lbl", "/x"));
        }

        [Fact]
        public void ObsoleteCascadeReadsQMInputTypeAndJsonUrl()
        {
            var html = Site.Html(new Region());
            string reload = QCascade.QCascadeCombobox(html, m => m.Province, m => m.City, "");
            // With an empty URL, the obsolete helper takes the target's HTMLInput.JsonUtl as the
            // reload address.
            Assert.Contains("var url = '/Region/Cities?selectValue=' + rec.value", reload);
            Assert.Contains("$('#City').combobox('reload', url)", reload);
            // County has no JsonUtl, but only the target's address is used, so City's still
            // applies.
            Assert.Contains("var url = '/Region/Cities?selectValue=' + rec.value", QCascade.QCascadeCombobox(html, m => m.County, m => m.City, ""));
            // County is the target here and has no JsonUtl, so the URL begins with just the query
            // string.
            Assert.Contains("var url = '?selectValue=' + rec.value", QCascade.QCascadeCombobox(html, m => m.Province, m => m.County, ""));
            // Zip is a validateBox, not a combobox, so with a URL given the reply is written into
            // its value rather than reloading it.
            string value = QCascade.QCascadeCombobox(html, m => m.Province, m => m.Zip, "/Region/Zip");
            Assert.Contains("url: \"/Region/Zip?Province=\"+rec.value,", value);
            Assert.Contains("$('#Zip').attr('value',data);", value);
            Assert.Contains("$('#lbl')[0].innerHTML=data;", QCascade.QCascadeComboboxForLabel(html, m => m.Province, "lbl", "/x"));
            Assert.Contains("fill(data);", QCascade.QCascadeComboboxForFunction(html, m => m.City, "fill", "/x"));
            // Zip cannot be a source because its QMInputType is not combobox.
            Assert.Throws<Exception>(() => QCascade.QCascadeComboboxForFunction(html, m => m.Zip, "fill", "/x"));
        }

        [Fact]
        public void CheckBoxListLaysOutColumnsOrOnePerLine()
        {
            var html = Site.Html(new Person());
            Dictionary<string, string> items = new Dictionary<string, string>() { { "红", "r" }, { "绿", "g" }, { "蓝", "b" } };
            // Layout "H" with 2 columns puts items into a scrolling table and starts a new row
            // after every second item. Values listed in the third argument get checked.
            string grid = html.CheckBoxList("color", items, new[] { "g" }, new Dictionary<string, object>() { { "class", "c" } }, "H", 2).ToHtmlString();
            Assert.StartsWith("<div style=\"overflow-x: auto; overflow-y: auto; height: 100px; width: 300px;\"><table><tbody><tr><td><input class=\"c\" name=\"color\" type=\"checkbox\" value=\"r\" />&nbsp; 红</td>", grid);
            Assert.Contains("<td><input checked=\"checked\" class=\"c\" name=\"color\" type=\"checkbox\" value=\"g\" />&nbsp; 绿</td></tr><tr align=\"left\">", grid);
            Assert.EndsWith("</tbody></table></div>", grid);
            // Layout "S" writes one single-row table per item, so the 3 items give 3 tables. This
            // overload has no selected values, so nothing is checked.
            string lines = html.CheckBoxList("color", items, "S", 2).ToHtmlString();
            Assert.Equal(3, Regex.Matches(lines, "<table><tr align=\"left\"><td><input[^<]*&nbsp;&nbsp;&nbsp; .</td></tr></table>").Count);
            Assert.DoesNotContain("checked", lines);
        }

        [Fact]
        public void PropertyGridLoadsFromUrlAndReadsRowsBack()
        {
            // Besides the table and its load URL, the script defines a getter whose name ends with
            // the grid id, so several grids can share a page.
            string grid = Site.Html(new Person()).QPropertyGridView("pg", "/Config/Json");
            Assert.StartsWith("<table id=\"pg\" style=\"width:380px;\"></table>", grid);
            Assert.Contains("url: '/Config/Json' ,", grid);
            Assert.Contains("function getProGridIDpg(){", grid);
        }

        [Fact]
        public void TabsOpenWithEncodedTitleAndClose()
        {
            var html = Site.Html(new Person());
            // The tab title is HTML-encoded, so the quote becomes &quot;.
            Assert.Equal("<div title=\"A&quot;B\" cache=\"false\" >", html.QTab("A\"B"));
            Assert.Equal("<div title=\"C\" cache=\"false\" >", html.QTabItem("C"));
            Assert.Equal("</div>", html.QTabItemEnd("C"));
        }

        [Fact]
        public void TreesLoadFromUrlWithCheckboxesOrMenuClicks()
        {
            var html = Site.Html(new Person());
            // Passing "true" as the third argument gives checkbox: false, and omitting it gives
            // checkbox: true.
            Assert.Contains("checkbox: false,", html.QTreeView("dept", "/Dept/Tree", "true"));
            string tree = html.QTreeView("dept", "/Dept/Tree");
            Assert.StartsWith("<ul id=\"dept\"></ul>", tree);
            Assert.Contains("checkbox: true,url: '/Dept/Tree',", tree);
            Assert.Contains("function getTreeIDdept(){", tree);
            Assert.Contains("function getTreeTextdept(){", tree);
            // A click on a menu node stores its id in the named input and loads the list URL into
            // #defaultUser, with the extra text added to the posted fields.
            string menu = html.QSubMenuTree("menu", "/Menu/Json", "/User/List", "deptId", "page: 1");
            Assert.Contains("document.getElementById(\"deptId\").value = node.id;", menu);
            Assert.Contains("$(\"#defaultUser\").load(\"/User/List\", {", menu);
            Assert.Contains("page: 1", menu);
        }

        [Fact]
        public void UploadGridWritesButtonsFieldGridAndScript()
        {
            string html = Site.Html(new Person()).QUploadGridView("Files", "[]", "files");
            int upload = html.IndexOf("onClick=\"UploadFile()\"");
            int download = html.IndexOf("onClick=\"DownloadFile()\"");
            int field = html.IndexOf("<input id=\"Files\" name=\"Files\" type=\"hidden\" value=\"[]\" />");
            int grid = html.IndexOf("<table id=\"files_UploadView\"");
            int script = html.IndexOf("var files=JSON.parse('[]')");
            // The helper writes the upload and download buttons, then the hidden field, then the
            // grid, then the script that parses the stored JSON.
            Assert.True(upload >= 0 && upload < download && download < field && field < grid && grid < script);
            Assert.Contains("function UploadFile(){", html);
            Assert.Contains("function DownloadFile(){", html);
            Assert.Contains("document.getElementById(\"Files\").value = JSON.stringify(files);", html);
            // A stored file name holding </script> must not close the page's script early. Only
            // the helper's own closing tag may appear literally.
            string stored = Site.Html(new Person()).QUploadGridView("Files", "[{\"FileName\":\"</script><b>\"}]", "files");
            Assert.Single(Regex.Matches(stored, "</script>"));
        }
    }
}

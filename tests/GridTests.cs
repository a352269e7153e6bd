/*
 * Checks the grid helpers, which emit a placeholder table, hidden inputs and a script block that
 * configures a datagrid in the browser. The output is driven by a QDGModel and by column
 * definitions read off the model type. The tests pin exact fragments of the generated JavaScript,
 * so even a spacing change in the output breaks them. QGridView's static methods are checked
 * separately for which properties become columns and with which titles.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc.Html;
using ObnoTo.WebUI.Attribute;
using Xunit;

namespace ObnoTo.WebUI.Tests
{
    public class GridTests
    {
        [Fact]
        public void DateGridWritesColumnsPagingAndScriptFromModel()
        {
            // With only a url set, the defaults show: page 1 of 20 rows, a page list of 20, 40 and
            // 60, a checkbox column, POST requests and an immediate load from the url.
            string html = Site.Html(new Person()).QDateGrid<Person>(new QDGModel() { url = "/User/List" });
            Assert.StartsWith("<table id=\"QDateGrid\" cellspacing=\"0\" cellpadding=\"0\"data-options=\"pageNumber:1,pageSize:20\"></table>", html);
            Assert.Contains("<input id=\"pageSort\" name=\"pageSort\" type=\"hidden\" value=\"\" />", html);
            Assert.Contains("{field:'ck',checkbox:true}", html);
            Assert.Contains("{field: 'Name' ,title: '姓名' ,sortable: 'true' ,align: 'left' ,width: 120 }", html);
            // Birthday gets a formatter that parses the value in the browser and prints
            // yyyy-MM-dd, and it carries no sortable flag.
            Assert.Contains("{field: 'Birthday' ,title: '生日' ,align: 'left' ,width: 100 ,formatter:function(value,rec){ var v = parseDate(value);  if(v){ return v.format(\"yyyy-MM-dd\");}}", html);
            // Id is not a visible column but serves as idField and is what the selection script
            // collects.
            Assert.DoesNotContain("field: 'Id'", html);
            Assert.Contains("idField:'Id',", html);
            Assert.Contains("pageSize:20,", html);
            Assert.Contains("pageList: [20,40,60],", html);
            Assert.Contains("ops.url = \"/User/List\";", html);
            Assert.Contains("type: \"POST\",", html);
            Assert.Contains("ids.push(rows[i].Id);", html);
        }

        [Fact]
        public void DateGridPagingFollowsModelsPageSizeAndNumber()
        {
            // pageSize and pageNumber are strings on the model, the page list stays 20, 40, 60
            // whatever the size, and with no url no load call is written.
            string html = Site.Html(new Person()).QDateGrid<Person>(new QDGModel() { pageSize = "50", pageNumber = "3" });
            Assert.Contains("data-options=\"pageNumber:3,pageSize:50\"", html);
            Assert.Contains("pageSize:50,", html);
            Assert.Contains("pageList: [20,40,60],", html);
            Assert.Contains("pageNumber:3,", html);
            Assert.DoesNotContain("ops.url = \"/", html);
        }

        [Fact]
        public void DateGridOptionsSwitchScriptParts()
        {
            QDGModel model = new QDGModel()
            {
                url = "/u?a=1", pageCallBack = true, pagination = false, checkbox = false, singleSelect = true, POST = false,
                ShowProgress = true, ActiveTab = false, propertyParameter = new Dictionary<string, string>() { { "fitColumns", "true" } },
                ColumnList = new List<DGColumn>() { new DGColumn() { ColumnName = "Code", ColumnTitle = "编码", Width = 60 },
                    new DGColumn() { ColumnName = "Memo", ColumnTitle = "备注", DisplayLength = 5 }, new DGColumn() { ColumnName = "No", ColumnTitle = "单号", LinkFunction = "open" } }
            };
            string html = Site.Html(new Person()).QDateGrid<Person>(model);
            // callBack=true is joined with & because the url already has a query; the assertion
            // below shows ? used when it has none.
            Assert.Contains("ops.url = \"/u?a=1&callBack=true\";", html);
            Assert.Contains("pagination: false,", html);
            Assert.DoesNotContain("getPager", html);
            Assert.DoesNotContain("field:'ck'", html);
            Assert.Contains("singleSelect: true,", html);
            Assert.Contains("type: \"GET\",", html);
            Assert.Contains("_showProgress();", html);
            Assert.DoesNotContain("$.tabPages", html);
            Assert.Contains("fitColumns:true,", html);
            // A supplied ColumnList replaces the model type's columns, so Name is absent and Width
            // 60 is kept.
            Assert.Contains("{field: 'Code' ,title: '编码' ,align: 'left' ,width: 60 }", html);
            Assert.DoesNotContain("'Name'", html);
            // The value is never concatenated raw into the markup. DisplayLength shortens the
            // shown text and HTML-escapes the full value into a title. LinkFunction passes the
            // value through JSON.stringify into the onclick call.
            Assert.DoesNotContain("+value+", html);
            Assert.Contains("return '<span title=\"'+String(value).replace(/&/g,'&amp;').replace(/</g,'&lt;').replace(/>/g,'&gt;').replace(/\"/g,'&quot;').replace(/'/g,'&#39;')+'\">'+String(v).replace(", html);
            Assert.Contains("onclick=\" open('+String(JSON.stringify(String(value))).replace(", html);
            Assert.Contains("ops.url = \"/u?callBack=true\";", Site.Html(new Person()).QDateGrid<Person>(new QDGModel() { url = "/u", pageCallBack = true }));
            // With pagination off and InitPageSize null, the table's data-options fall back to a
            // page size of 15.
            Assert.Contains("pageNumber:1,pageSize:15\"", Site.Html(new Person()).QDateGrid<Person>(new QDGModel() { pagination = false, InitPageSize = null }));
            // ImmediateSearch = false suppresses the first load even when a url is set.
            Assert.DoesNotContain("ops.url = \"/", Site.Html(new Person()).QDateGrid<Person>(new QDGModel() { url = "/u", ImmediateSearch = false }));
        }

        [Fact]
        public void ColumnDefinitionsComeFromDGColumnAndDescription()
        {
            // GetColDefinitions keeps only the grid columns, and a column without a description is
            // titled by its property name, as Id shows. GetALLColDefinitions also brings in
            // Operation and Amount.
            List<DGColumn> cols = QGridView.GetColDefinitions(typeof(Person));
            Assert.Equal(new[] { "Id", "Name", "Birthday" }, cols.Select(c => c.ColumnName));
            Assert.Equal(new[] { "Id", "姓名", "生日" }, cols.Select(c => c.ColumnTitle));
            List<DGColumn> all = QGridView.GetALLColDefinitions(typeof(Person));
            Assert.Equal(new[] { "Id", "姓名", "生日", "操作", "金额" }, all.Select(c => c.ColumnTitle));
            // The anchor gets href '#' and the given script as its onclick.
            Assert.Equal("<a href='#' onclick='view(1)'>查看</a>", QGridView.QLinkButtonHtml("查看", "view(1)"));
        }

        [Fact]
        public void EditableGridWritesEditorsComboDataAndHeaderRows()
        {
            QDGModel model = new QDGModel()
            {
                Editable = true,
                ColumnList = QGridView.GetColDefinitions(typeof(OrderLine)),
                ComboBoxList = new Dictionary<string, Dictionary<string, string>>() { { "Product", new Dictionary<string, string>() { { "p1", "苹果" }, { "p2", "O'Neil" } } } }
            };
            // A nameless extra column with colspan 2 forms a second header row, so the column
            // definitions are written as an array of rows.
            model.ColumnList.Add(new DGColumn() { ColumnTitle = "合计", colspan = 2 });
            string html = Site.Html(new OrderLine()).QDataGridEditable<OrderLine>("lines", model);
            Assert.StartsWith("<table id=\"lines\" cellspacing=\"0\" cellpadding=\"0\"></table>", html);
            Assert.Contains("$('#lines').datagrideditable({", html);
            Assert.Contains("editable:true,", html);
            // Combo data is written inline from ComboBoxList, and the quote in O'Neil is
            // JavaScript-encoded inside the single-quoted literal.
            Assert.Contains("{field: 'Product',title: '产品',required: true,align: 'left',width: 80,editor:{type:'combobox', options:{required:true,valueField: 'id', textField: 'text', data:[{id:'p1',text:'苹果'},{id:'p2',text:'O" + System.Web.HttpUtility.JavaScriptStringEncode("'") + "Neil'}]}}}", html);
            // Qty spans both header rows, validates as a number and uses a numberbox editor; width
            // is 0 when none is set.
            Assert.Contains("{field: 'Qty',title: '数量',rowspan:2,validType:'number',align: 'left',width: 0,editor:{type:'numberbox', options:{required:false}}}", html);
            // Newlines are normalised to \r\n before matching the break between the two header
            // rows.
            Assert.Contains("],\r\n[\r\n{title: '合计',colspan:2,align: 'left',width: 0,editor:{type:'text', options:{required:false}}}\r\n]", html.Replace(System.Environment.NewLine, "\r\n"));
            Assert.Contains("idField:'LineId',", html);
            // The grid id is appended to each script function name, for example Listlines for the
            // id lines.
            Assert.Contains("function Listlines(pageNumber)", html);
            Assert.Contains("function getSelectKeylines()", html);
            Assert.Contains("function getSelectColumnValueslines(columnName)", html);
        }
    }
}

/*
 * Generates the HTML and inline jQuery script for client-side data grids, driven by a model type's
 * reflected column attributes and a QDGModel of options. QDateGrid and QDataGridEditable each emit
 * an empty table plus a script that configures the grid plugin. The script also defines a List
 * function, which sends the serialized '#Mainform' by ajax and loads the JSON reply into the grid.
 * When a primary-key column exists, it adds helpers that read the selected rows. Column
 * definitions come from model.ColumnList or from GetColDefinitions, and GetColums or
 * GetColumsForEditable turn them into object-literal strings and return the first primary-key
 * column name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using ObnoTo.WebUI;
using ObnoTo.WebUI.Attribute;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// Static helper class. Its only state is the public static PageLevel, which every QDateGrid
    /// call reads.
    /// </summary>
    public static class QGridView
    {

        /// <summary>
        /// Builds an anchor whose onclick is actionFunc and whose text is buttonName. Both are
        /// inserted exactly as given, with no encoding.
        /// </summary>
        public static string QLinkButtonHtml(string buttonName, string actionFunc)
        {
            return string.Format("<a href='#' onclick='{0}'>{1}</a>", actionFunc, buttonName);
        }

        /// <summary>
        /// ModelT is used only as the type to reflect columns from when model.ColumnList is null.
        /// The table id 'QDateGrid' is fixed, and so are the global script functions List,
        /// getSelectKey and getSelectColumnValues, so a page can hold one grid from this method.
        /// </summary>
        public static string QDateGrid<ModelT>(this HtmlHelper html, QDGModel model)
        {
            // pageNumber falls back to 1. pageSize falls back to InitPageSize and then to 15. For
            // example, pageSize "abc" with InitPageSize "20" gives 20, and if both are non-numeric
            // the result is 15.
            string dataoption = string.Format("data-options=\"pageNumber:{0},pageSize:{1}\"", PageValue(model.pageNumber, "1"), PageValue(model.pageSize, PageValue(model.InitPageSize, "15")));
            StringBuilder stringB = new StringBuilder("<table id=\"QDateGrid\" cellspacing=\"0\" cellpadding=\"0\"" + dataoption + "></table>");
            stringB.AppendLine();
            List<string> frozenColumns = new List<string>();
            List<string> Columns = new List<string>();
            // The generated script writes the current page, page size and sort into these three
            // hidden fields. List's $('#Mainform').serialize() sends them with the request when
            // they sit inside that form.
            stringB.AppendLine(System.Web.Mvc.Html.InputExtensions.Hidden(html, "pageNumber").ToHtmlString());
            stringB.AppendLine(System.Web.Mvc.Html.InputExtensions.Hidden(html, "pageSize").ToHtmlString());
            stringB.AppendLine(System.Web.Mvc.Html.InputExtensions.Hidden(html, "pageSort").ToHtmlString());
            stringB.AppendLine("<script> ");
            stringB.AppendLine("$(function(){ ");
            stringB.AppendLine("\t\t$('#QDateGrid').datagrid({ ");
            stringB.AppendLine("\t\t\t\t//IconCls:'icon-save', ");
            stringB.AppendLine("\t\t\t\twidth: 600, ");
            stringB.AppendLine("\t\t\t\theight: 350, ");
            stringB.AppendLine("\t\t\t\tfit: true, ");
            stringB.AppendLine("\t\t\t\tnowrap: false, ");
            stringB.AppendLine("\t\t\t\tstriped: true, ");
            stringB.AppendLine("\t\t\t\tcollapsible: false, ");
            if (model.singleSelect)
            {
                stringB.AppendLine("\t\t\t\tsingleSelect: true,");
            }
            // On a header click, the chosen "field order" pair is stored in #pageSort. List then
            // reloads the page held in #pageNumber, or page 1 when that field is empty, so the
            // sort goes out with the next request.
            stringB.AppendLine("onSortColumn:function(sort, order){");
            stringB.AppendLine("$('#pageSort').attr('value',sort+' '+order);");
            stringB.AppendLine("if($('#pageNumber').val()=='') {List(1);} else {List(parseInt($('#pageNumber').val()));}");
            stringB.AppendLine("},");
            // GetColums has to run before the frozenColumns and columns blocks below, because it
            // fills both lists and returns the key field that idField uses.
            string PrimaryID = GetColums(typeof(ModelT), ref frozenColumns, ref Columns, model);
            stringB.AppendLine(string.Format("pagination: {0},", model.pagination?"true":"false"));
            stringB.AppendLine(string.Format("rownumbers:{0},", model.rownumbers ? "true" : "false"));
            stringB.AppendLine("remoteSort: false, ");
            stringB.AppendLine(string.Format("idField:'{0}', ", PrimaryID));
            // Each entry is written as raw "key:value," script. A value must therefore already be
            // a valid script literal; a string value, for example, needs its own quotes.
            if (model.propertyParameter != null)
            {
                foreach (var x in model.propertyParameter)
                {
                    stringB.AppendLine(string.Format("{0}:{1},", x.Key, x.Value));
                }
            }
            // The frozen block is written when a checkbox column is wanted or any column is
            // frozen. The checkbox column 'ck' comes before the frozen data columns.
            if (model.checkbox || frozenColumns.Count > 0)
            {
                stringB.AppendLine("\t\t\t\tfrozenColumns:[[ ");
                stringB.AppendLine(model.checkbox ? "\t                {field:'ck',checkbox:true}, " : string.Empty);
                stringB.AppendLine(frozenColumns.Count > 0 ? string.Join(",", frozenColumns.ToArray()) : string.Empty);
                stringB.AppendLine("\t\t\t\t]],  ");
            }


            stringB.AppendLine("\t                columns: [[  ");
            stringB.AppendLine(Columns.Count > 0 ? string.Join(",", Columns.ToArray()) : string.Empty);
            stringB.AppendLine("\t\t\t\t]],");
            stringB.AppendLine("\t\t\t\t\ttoolbar: false,");
            // A load failure inside the grid plugin calls MSI with 'error' and a fixed message.
            stringB.AppendLine("\t\t\t\t\tonLoadError: function(){ MSI('error','获取数据时出现异常。'); } ");
            stringB.AppendLine("\t\t\t}); ");
            //判断是否分页
            if (model.pagination)
            {
                stringB.AppendLine("\t\t    var p = $('#QDateGrid').datagrid('getPager'); ");
                stringB.AppendLine("\t\t\tif (p){ ");
                stringB.AppendLine("\t\t\t    $(p).pagination({\t ");
                // pageList holds PageLevel multiples of InitPageSize, for example "10" with
                // PageLevel 3 gives [10,20,30]. If InitPageSize is not an integer, the array keeps
                // its null entries, which String.Join renders as empty, giving pageList: [,,].
                if (!string.IsNullOrEmpty(model.InitPageSize))
                {
                    // The pager size prefers the posted pageSize and falls back to InitPageSize.
                    stringB.AppendLine(string.Format("\t\t\t        pageSize:{0},  ", PageValue(model.pageSize, model.InitPageSize)));
                    int i = 0;
                    string[] arr = new string[PageLevel];
                    if (int.TryParse(model.InitPageSize, out i))
                    {
                        for (int n = 1; n <= PageLevel; n++)
                            arr[n - 1] = (i * n).ToString();
                    }
                    stringB.AppendLine(string.Format("\t\t\t       pageList: [{0}], ", String.Join(",", arr)));
                }
                if (!string.IsNullOrEmpty(model.pageNumber))
                {
                    stringB.AppendLine(string.Format("\t\t\t        pageNumber:{0},  ", PageValue(model.pageNumber, "1")));
                }
                else
                {
                    stringB.AppendLine("\t\t\t        pageNumber: 1,  ");
                }
                // On a page change, the grid's url option is cleared and List(pageNumber) performs
                // the request itself.
                stringB.AppendLine("\t\t\t       onSelectPage:function(pageNumber){");
                stringB.AppendLine("                   var ops = $('#QDateGrid').datagrid('options'); ");
                stringB.AppendLine("                   ops.url = \"\"");
                stringB.AppendLine("\t\t\t       List(pageNumber);");
                stringB.AppendLine("\t\t\t       }");
                stringB.AppendLine("\t\t\t\t}); ");
                stringB.AppendLine("\t\t\t} ");
            }

            //判断是否加载时及时检索数据
            stringB.AppendLine("    var ops = $('#QDateGrid').datagrid('options'); ");
            // The grid gets a url only when one is set and ImmediateSearch is on. With
            // pageCallBack, callBack=true is appended with '&' if the url already has a query and
            // with '?' otherwise: "/a?x=1" becomes "/a?x=1&callBack=true" and "/a" becomes
            // "/a?callBack=true".
            if (!string.IsNullOrEmpty(model.url) && model.ImmediateSearch)
            {
                if (model.pageCallBack)
                {
                    if (model.url.IndexOf("?") >= 0)
                        stringB.AppendLine(string.Format("ops.url = \"{0}&callBack=true\"; ", model.url));
                    else
                        stringB.AppendLine(string.Format("ops.url = \"{0}?callBack=true\"; ", model.url));
                }
                else
                    stringB.AppendLine(string.Format("ops.url = \"{0}\"; ", model.url));
            }

            // This overwrites the view's render hooks with the $.tabPages beginDraw/endDraw calls.
            // The editable grid keeps the previous hooks and chains them instead.
            if (model.ActiveTab)
            {
                stringB.AppendLine("ops.view.onBeforeRender = function(){ $.tabPages.beginDraw();}");
                stringB.AppendLine("ops.view.onAfterRender = function() { $.tabPages.endDraw();};");
            }
            stringB.AppendLine("}) ");
            // List treats a null page as 1 and shows the loading state. With paging on, it clears
            // selections and copies the page number and the pager's current size into the hidden
            // fields before the form is serialized.
            stringB.AppendLine("function List(pageNumber) { ");
            stringB.AppendLine("if(pageNumber==null) {pageNumber=1;}");
            stringB.AppendLine("$('#QDateGrid').datagrid('loading');");
            if (model.pagination)
            {
                stringB.AppendLine("$('#QDateGrid').datagrid('clearSelections');");
                stringB.AppendLine(" $('#pageNumber').attr('value',pageNumber); ");
                stringB.AppendLine("var p = $('#QDateGrid').datagrid('getPager'); ");
                stringB.AppendLine("if (p) { ");
                stringB.AppendLine("\tvar ipageSize =p.data(\"pagination\").options.pageSize; ");
                stringB.AppendLine("    $('#pageSize').attr('value',ipageSize); ");
                stringB.AppendLine("} ");
            }
            if (model.ShowProgress)
            {
                 stringB.AppendLine(" _showProgress();");
            }
            stringB.AppendLine(" $.ajax({ ");
            // model.POST picks the HTTP method. When model.url is empty, no url key is written and
            // jQuery uses its default, the current page address.
            stringB.AppendLine(string.Format("   type: \"{0}\", ", model.POST ? "POST" : "GET"));
            if (!string.IsNullOrEmpty(model.url))
            {
                stringB.AppendLine(string.Format("url: \"{0}\", ", model.url));
            }
            stringB.AppendLine(" dataType: \"json\", ");
            stringB.AppendLine(" data: $('#Mainform').serialize(), ");
            stringB.AppendLine("       success: function(data) { ");
            // If a sort was stored, its "name order" text is split, and the grid's sortName is
            // cleared with sortOrder set to 'asc' before loadData runs.
            stringB.AppendLine(@"
            var arrSort = null;
            var obj = null;
             if ($('#pageSort').val() != '') {
                            arrSort = $('#pageSort').val().split(' ');
                            obj = $('#QDateGrid').datagrid('options');
            obj.sortName=null;
            obj.sortOrder='asc';
                        }
            ");
            stringB.AppendLine("    $(\"#QDateGrid\").datagrid('loadData', data); ");
            stringB.AppendLine("           $('#QDateGrid').datagrid('loaded');");
            // After loadData, the stored sort name and order are put back into the grid options.
            stringB.AppendLine(@"
             if (arrSort != null) {
                obj.sortName=arrSort[0];
                obj.sortOrder=arrSort[1];
             }
            ");
            if (model.ShowProgress)
            {
                stringB.AppendLine("           _closeProgress();");
            }
            // After a successful load, the pager is moved to the page that was requested.
            if (model.pagination)
            {
                stringB.AppendLine("\t\t    var p = $('#QDateGrid').datagrid('getPager'); ");
                stringB.AppendLine("\t\t\tif (p){ ");
                stringB.AppendLine("\t\t\t    $(p).pagination({\t ");
                stringB.AppendLine("\t\t\t        pageNumber: pageNumber  ");
                stringB.AppendLine("\t\t\t      \t}); } ");
            }
            stringB.AppendLine("       }, ");
            stringB.AppendLine("       error : function(XMLHttpRequest, textStatus, errorThrown) { ");
            stringB.AppendLine("           $('#QDateGrid').datagrid('loaded');");
            stringB.AppendLine("           MSI('error','获取数据时出现异常。'); ");
            stringB.AppendLine("       } ");
            stringB.AppendLine("   }); ");
            stringB.AppendLine("} ");

            // getSelectKey collects the primary-key field of each selected row and joins the
            // values with ':', so rows with keys 3 and 7 give "3:7". It is emitted only when some
            // column is marked PrimaryKey.
            if (!string.IsNullOrEmpty(PrimaryID))
            {
                stringB.AppendLine("       function getSelectKey(){ ");
                stringB.AppendLine("       var ids = []; ");
                stringB.AppendLine("       var rows = $('#QDateGrid').datagrid('getSelections');");
                stringB.AppendLine("       for(var i=0;i<rows.length;i++){");
                stringB.AppendLine(string.Format("       \tids.push(rows[i].{0});", PrimaryID));
                stringB.AppendLine("       }");
                stringB.AppendLine("       return ids.join(':');");
                stringB.AppendLine("\t}");
            }

            // getSelectColumnValues does the same for any column name passed at run time. It uses
            // the same ':' separator and is likewise emitted only when a primary key exists.
            if (!string.IsNullOrEmpty(PrimaryID))
            {
                stringB.AppendLine("       function getSelectColumnValues(columnName){ ");
                stringB.AppendLine("       var ids = []; ");
                stringB.AppendLine("       var rows = $('#QDateGrid').datagrid('getSelections');");
                stringB.AppendLine("       for(var i=0;i<rows.length;i++){");
                stringB.AppendLine("       \tids.push(rows[i][columnName]);");
                stringB.AppendLine("       }");
                stringB.AppendLine("       return ids.join(':');");
                stringB.AppendLine("\t}");
            }
            stringB.AppendLine("\t</script> ");
            return stringB.ToString();
        }

        /// <summary>
        /// Here the id argument names the table and suffixes the script functions (List{id},
        /// getSelectKey{id}, getSelectColumnValues{id}), so several such grids can share a page.
        /// This grid uses the datagrideditable plugin, has no paging and no row numbers, and can
        /// have a second header row.
        /// </summary>
        public static string QDataGridEditable<ModelT>(this HtmlHelper html, string id, QDGModel model)
        {
            StringBuilder stringB = new StringBuilder("<table id=\"" + id + "\" cellspacing=\"0\" cellpadding=\"0\"></table>\n");
            // Index 0 of each array receives columns that have a field name, and index 1 receives
            // columns without one. GetColumsForEditable fills them.
            List<string>[] frozenColumns = new List<string>[] { new List<string>(), new List<string>() };
            List<string>[] Columns = new List<string>[] { new List<string>(), new List<string>() };
            stringB.AppendLine("<script> ");
            stringB.AppendLine("$(function(){ ");
            stringB.AppendLine("\t\t$('#" + id + "').datagrideditable({ ");
            stringB.AppendLine("\t\t\t\t//IconCls:'icon-save', ");
            stringB.AppendLine("                editable:" + (model.Editable ? "true" : "false") + ",");
            stringB.AppendLine("\t\t\t\twidth: 600, ");
            stringB.AppendLine("\t\t\t\theight: 350, ");
            stringB.AppendLine("\t\t\t\tfit: true, ");
            stringB.AppendLine("\t\t\t\tnowrap: false, ");
            stringB.AppendLine("\t\t\t\tstriped: true, ");
            stringB.AppendLine("\t\t\t\tcollapsible: false, ");
            // Multiple selection is on, and checkOnSelect and selectOnCheck are both off, so
            // selecting a row and ticking its checkbox are set independently.
            stringB.AppendLine("\t\t\t\tsingleSelect: false,");
            stringB.AppendLine("\t\t\t\tcheckOnSelect: false,");
            stringB.AppendLine("\t\t\t\tselectOnCheck: false,");
            string PrimaryID = GetColumsForEditable(typeof(ModelT), ref frozenColumns, ref Columns, model);
            stringB.AppendLine("pagination: false,");
            stringB.AppendLine("rownumbers: false,");
            stringB.AppendLine("remoteSort: false, ");
            stringB.AppendLine(string.Format("idField:'{0}', ", PrimaryID));
            if (model.propertyParameter != null)
            {
                foreach (var x in model.propertyParameter)
                {
                    stringB.AppendLine(string.Format("{0}:{1},", x.Key, x.Value));
                }
            }

            if (model.checkbox || frozenColumns[0].Count > 0 || frozenColumns[1].Count > 0)
            {
                stringB.AppendLine("\t\t\t\tfrozenColumns:[[ ");
                stringB.AppendLine(model.checkbox ? "\t                {field:'ck',checkbox:true}, " : string.Empty);
                stringB.AppendLine(frozenColumns[0].Count > 0 ? string.Join(",", frozenColumns[0].ToArray()) : string.Empty);
                // When field-less frozen columns exist, "],[" closes the first frozen row and
                // opens a second one for them.
                stringB.AppendLine(frozenColumns[1].Count > 0 ? "],[" + string.Join(",", frozenColumns[1].ToArray()) : string.Empty);
                stringB.AppendLine("\t\t\t\t]],  ");
            }
            stringB.AppendLine("\t                columns: [");

            // The columns array gets up to two header rows: first the columns with fields, then
            // the field-less ones. A row is left out when its list is empty.
            if (Columns[0].Count > 0)
            {
                stringB.AppendLine("[");
                stringB.AppendLine(string.Join(",", Columns[0].ToArray()));
                stringB.AppendLine("],");
            }

            if (Columns[1].Count > 0)
            {
                stringB.AppendLine("[");
                stringB.AppendLine(string.Join(",\r\n", Columns[1].ToArray()));
                stringB.AppendLine("]");
            }
            stringB.AppendLine("],");
            stringB.AppendLine("\t\t\t\t\ttoolbar: false ");
            stringB.AppendLine("\t\t\t}); ");

            stringB.AppendLine("    var ops = $('#" + id + "').datagrideditable('options'); ");
            if (!string.IsNullOrEmpty(model.url) && model.ImmediateSearch)
            {
                if (model.pageCallBack)
                {
                    if (model.url.IndexOf("?") >= 0)
                        stringB.AppendLine(string.Format("ops.url = \"{0}&callBack=true\"; ", model.url));
                    else
                        stringB.AppendLine(string.Format("ops.url = \"{0}?callBack=true\"; ", model.url));
                }
                else
                    stringB.AppendLine(string.Format("ops.url = \"{0}\"; ", model.url));
            }
            // The plugin's existing render hooks are saved as oldOnBeforeRender and
            // oldOnAfterRender. They are then called through apply after the $.tabPages calls, so
            // both run on every render. This wrapping is always emitted, regardless of
            // model.ActiveTab.
            stringB.AppendLine("ops.view.oldOnBeforeRender = ops.view.onBeforeRender;ops.view.onBeforeRender = function(){ $.tabPages.beginDraw();ops.view.oldOnBeforeRender.apply(this, arguments);}");
            stringB.AppendLine("ops.view.oldOnAfterRender = ops.view.onAfterRender; ops.view.onAfterRender = function() { $.tabPages.endDraw();ops.view.oldOnAfterRender.apply(this, arguments);};");
            stringB.AppendLine("}) ");
            stringB.AppendLine("function List" + id + "(pageNumber) { ");
            stringB.AppendLine("if(pageNumber==null) {pageNumber=1;}");
            stringB.AppendLine("$('#" + id + "').datagrideditable('loading');");
            stringB.AppendLine(" $.ajax({ ");
            stringB.AppendLine(string.Format("   type: \"{0}\", ", model.POST ? "POST" : "GET"));
            if (!string.IsNullOrEmpty(model.url))
            {
                stringB.AppendLine(string.Format("url: \"{0}\", ", model.url));
            }
            stringB.AppendLine(" dataType: \"json\", ");
            stringB.AppendLine(" data: $('#Mainform').serialize(), ");
            stringB.AppendLine("       success: function(data) { ");
            stringB.AppendLine("           $(\"#" + id + "\").datagrideditable('loadData', data); ");
            stringB.AppendLine("           $('#" + id + "').datagrideditable('loaded');");
            stringB.AppendLine("       }, ");
            stringB.AppendLine("       error : function(XMLHttpRequest, textStatus, errorThrown) { ");
            stringB.AppendLine("           $('#" + id + "').datagrideditable('loaded');");
            // Unlike QDateGrid, the error handler passes jQuery's errorThrown text to MSI instead
            // of a fixed message.
            stringB.AppendLine("           MSI('error',errorThrown); ");
            stringB.AppendLine("       } ");
            stringB.AppendLine("   }); ");
            stringB.AppendLine("} ");

            if (!string.IsNullOrEmpty(PrimaryID))
            {
                stringB.AppendLine("       function getSelectKey" + id + "(){ ");
                stringB.AppendLine("       var ids = []; ");
                stringB.AppendLine("       var rows = $('#" + id + "').datagrideditable('getSelections');");
                stringB.AppendLine("       for(var i=0;i<rows.length;i++){");
                stringB.AppendLine(string.Format("       \tids.push(rows[i].{0});", PrimaryID));
                stringB.AppendLine("       }");
                stringB.AppendLine("       return ids.join(':');");
                stringB.AppendLine("\t}");
            }

            if (!string.IsNullOrEmpty(PrimaryID))
            {
                stringB.AppendLine("       function getSelectColumnValues" + id + "(columnName){ ");
                stringB.AppendLine("       var ids = []; ");
                stringB.AppendLine("       var rows = $('#" + id + "').datagrideditable('getSelections');");
                stringB.AppendLine("       for(var i=0;i<rows.length;i++){");
                stringB.AppendLine("       \tids.push(rows[i][columnName]);");
                stringB.AppendLine("       }");
                stringB.AppendLine("       return ids.join(':');");
                stringB.AppendLine("\t}");
            }

            stringB.AppendLine("\t</script> ");
            return stringB.ToString();
        }

        //获取列描述
        public static List<DGColumn> GetColDefinitions(Type t)
        {
            // Only properties carrying a DGColumn attribute are returned. ColumnName and
            // ColumnTitle are set on the attribute object itself. The title comes from the
            // language label keyed "TypeName_PropertyName" (for example Order.Amount looks up
            // "Order_Amount"), then from the Description text, then from the property name.
            List<DGColumn> colDefList = new List<DGColumn>();

            PropertyInfo[] Propertys = t.GetProperties();
            foreach (PropertyInfo pi in Propertys)
            {
                object[] objDescs = pi.GetCustomAttributes(typeof(Description), true);
                object[] objDG = pi.GetCustomAttributes(typeof(DGColumn), true);
                if (objDG.Length > 0)
                {
                    string languageLabelID = t.Name + "_" + pi.Name;
                    string languageLabel = GetLanguageLabel(languageLabelID);
                    DGColumn colDG = (DGColumn)objDG[0];
                    colDG.ColumnName = pi.Name;
                    if (objDescs.Length == 0)
                        colDG.ColumnTitle = (!string.IsNullOrEmpty(languageLabel) ? languageLabel : pi.Name);
                    else
                    {
                        Description colDesc = (Description)objDescs[0];
                        colDG.ColumnTitle = (!string.IsNullOrEmpty(languageLabel) ? languageLabel : colDesc.description);
                    }
                    colDefList.Add(colDG);
                }
            }
            return colDefList;
        }

        //获取所有列描述
        public static List<DGColumn> GetALLColDefinitions(Type t)
        {
            // Unlike GetColDefinitions, this returns every public property. A property without a
            // DGColumn attribute gets a new default DGColumn, and the title rule is the same in
            // both branches.
            List<DGColumn> colDefList = new List<DGColumn>();
            PropertyInfo[] Propertys = t.GetProperties();
            foreach (PropertyInfo pi in Propertys)
            {
                DGColumn colDG = null;
                object[] objDescs = pi.GetCustomAttributes(typeof(Description), true);
                object[] objDG = pi.GetCustomAttributes(typeof(DGColumn), true);
                string languageLabelID = t.Name + "_" + pi.Name;
                string languageLabel = GetLanguageLabel(languageLabelID);
                if (objDG.Length == 0)
                {
                    colDG = new DGColumn();
                    colDG.ColumnName = pi.Name;
                    if (objDescs.Length == 0)
                        colDG.ColumnTitle = (!string.IsNullOrEmpty(languageLabel) ? languageLabel : pi.Name);
                    else
                    {
                        Description colDesc = (Description)objDescs[0];
                        colDG.ColumnTitle = (!string.IsNullOrEmpty(languageLabel) ? languageLabel : colDesc.description);
                    }
                }
                else
                {
                    colDG = (DGColumn)objDG[0];
                    colDG.ColumnName = pi.Name;
                    if (objDescs.Length == 0)
                        colDG.ColumnTitle = (!string.IsNullOrEmpty(languageLabel) ? languageLabel : pi.Name);
                    else
                    {
                        Description colDesc = (Description)objDescs[0];
                        colDG.ColumnTitle = (!string.IsNullOrEmpty(languageLabel) ? languageLabel : colDesc.description);
                    }
                }
                colDefList.Add(colDG);
            }
            return colDefList;
        }

        /// <summary>
        /// Turns each definition into a "{field:..,title:..,...}" literal string and adds it to the
        /// frozen or normal list. The first column marked PrimaryKey sets the returned key, even
        /// when it is hidden. Hidden columns add nothing else, and an empty string is returned when
        /// no column is marked.
        /// </summary>
        private static string GetColums(Type t, ref List<string> frozenColumns, ref List<string> Columns, QDGModel model)
        {

            try
            {
                string PrimaryKey = string.Empty;
                List<DGColumn> cds = null;

                if (model.ColumnList != null)
                {
                    cds = model.ColumnList;
                }
                else
                {
                    cds = GetColDefinitions(t);
                }
                foreach (DGColumn cd in cds)
                {
                    List<string> colums = new List<string>();

                    colums.Add(string.Format("field: '{0}' ", cd.ColumnName));
                    // The title is escaped with JavaScriptStringEncode so it fits inside the
                    // single-quoted literal. The field name is written as it stands.
                    colums.Add(string.Format("title: '{0}' ", HttpUtility.JavaScriptStringEncode(cd.ColumnTitle)));
                    if (cd.Sortable)
                    {
                        colums.Add("sortable: 'true' ");
                    }
                    if (cd.PrimaryKey && string.IsNullOrEmpty(PrimaryKey))
                    {
                        PrimaryKey = cd.ColumnName;
                    }

                    if (!cd.Hidden)
                    {
                        colums.Add(string.Format("align: '{0}' ", cd.DataAlign.ToString()));
                        colums.Add(string.Format("width: {0} ", cd.Width));

                        // Several options below can each add a formatter entry, in this order:
                        // DisplayLength, FormatDate, FormatStyle, LinkFunction, Linked. In a
                        // script object literal with repeated keys, the last one written is the
                        // one that holds.
                        if (cd.DisplayLength != 0)
                        {
                            // Null or empty values come back unchanged. Other values are shortened
                            // by parseLeng to DisplayLength, and the full value goes into the
                            // span's title attribute, with both strings passed through
                            // HtmlEncodeScript.
                            colums.Add("formatter:function(value,rec){if(value==null||value==\"\"){ return value } var v = parseLeng(value," + cd.DisplayLength + ");  if(v){ return '<span title=\"'+" + HtmlEncodeScript("value") + "+'\">'+" + HtmlEncodeScript("v") + "+'</span>';}}");
                        }

                        if (!string.IsNullOrEmpty(cd.FormatDate))
                        {

                            // The value is parsed with parseDate and printed with the FormatDate
                            // pattern. The sorter compares the parsed dates and returns only 1 or
                            // -1, never 0.
                            colums.Add("formatter:function(value,rec){ var v = parseDate(value);  if(v){ return v.format(\"" + cd.FormatDate + "\");}}");
                            colums.Add("sorter:function(a,b){return (parseDate(a)>parseDate(b)?1:-1);}");
                        }
                        if (!string.IsNullOrEmpty(cd.FormatStyle))
                        {
                            colums.Add("formatter:" + cd.FormatStyle);
                        }
                        if (!string.IsNullOrEmpty(cd.StylerFunction))
                        {
                            // StylerFunction is the name of a script function. It is called with
                            // the cell value and the row record, and its result is returned.
                            colums.Add("styler:function(value,rec){  return " + cd.StylerFunction + "(value,rec); }");
                        }

                        if (!string.IsNullOrEmpty(cd.LinkFunction))
                        {
                            // The onclick passes the value as JSON.stringify(String(value)),
                            // HTML-escaped so the quotes survive inside the attribute. For
                            // example, ab"c becomes "ab\"c", which is written as
                            // &quot;ab\&quot;c&quot;, and the browser decodes it back before
                            // running the handler.
                            colums.Add("formatter:function(value,rec){  return '<a href=\"#\" mce_href=\"#\"  onclick=\" " + cd.LinkFunction + "('+" + HtmlEncodeScript("JSON.stringify(String(value))") + "+')\">'+ " + HtmlEncodeScript("value") + "+'</a>'; }");
                        }
                        if (cd.Linked)
                        {
                            colums.Add("formatter:function(value,rec){  return '<a href=\"#\" mce_href=\"#\">'+ " + HtmlEncodeScript("value") + "+'</a>'; }");
                        }
                        if (cd.frozenColumns)
                        {
                            frozenColumns.Add("{" + string.Join(",", colums.ToArray()) + "}");
                        }
                        else
                        {
                            Columns.Add("{" + string.Join(",", colums.ToArray()) + "}");
                        }
                    }
                }

                return PrimaryKey;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Works like GetColums but also writes rowspan and colspan, required, validType and cell
        /// editors. hasField decides which header row a column goes to. A name that is empty or
        /// only whitespace counts as having no field, so the column is sent to index 1.
        /// </summary>
        private static string GetColumsForEditable(Type t, ref List<string>[] frozenColumns, ref List<string>[] Columns, QDGModel model)
        {

            try
            {
                string PrimaryKey = string.Empty;
                List<DGColumn> cds = null;

                if (model.ColumnList != null)
                {
                    cds = model.ColumnList;
                }
                else
                {
                    cds = GetColDefinitions(t);
                }


                for (int i = 0; i < cds.Count; i++)
                {
                    DGColumn cd = cds[i];

                    List<string> colums = new List<string>();
                    bool hasField = !string.IsNullOrEmpty(cd.ColumnName) && cd.ColumnName.Trim().Length > 0;
                    if (hasField)
                    {
                        colums.Add(string.Format("field: '{0}'", cd.ColumnName));
                    }
                    colums.Add(string.Format("title: '{0}'", HttpUtility.JavaScriptStringEncode(cd.ColumnTitle)));
                    // rowspan and colspan are written only when positive, so 0 leaves the plugin
                    // default.
                    if (cd.rowspan > 0)
                    {
                        colums.Add(string.Format("rowspan:{0}", cd.rowspan));
                    }
                    if (cd.colspan > 0)
                    {
                        colums.Add(string.Format("colspan:{0}", cd.colspan));
                    }
                    if (cd.Sortable)
                    {
                        colums.Add("sortable: 'true'");
                    }
                    if (cd.PrimaryKey && string.IsNullOrEmpty(PrimaryKey))
                    {
                        PrimaryKey = cd.ColumnName;
                    }

                    if (!cd.Hidden)
                    {
                        if (cd.required)
                        {
                            colums.Add("required: true");
                        }
                        if (cd.validType != null && cd.validType.Trim().Length > 0)
                        {
                            colums.Add("validType:'" + cd.validType + "'");
                        }
                        colums.Add(string.Format("align: '{0}'", cd.DataAlign.ToString()));
                        colums.Add(string.Format("width: {0}", cd.Width));

                        // The editor type is the enum name, and options.required repeats
                        // cd.required. Only combobox adds anything more: a static data list from
                        // model.ComboBoxList under the column name, where each pair becomes an
                        // encoded {id,text} item, so {"1":"Open"} yields {id:'1',text:'Open'}. If
                        // the column has no entry in ComboBoxList, just the required option is
                        // written.
                        if (cd.Editor != CellEditorType.none)
                        {
                            StringBuilder editorStr = new StringBuilder();
                            editorStr.Append("editor:{type:'" + cd.Editor.ToString() + "', ");
                            editorStr.Append("options:{");
                            editorStr.Append("required:" + (cd.required ? "true" : "false"));
                            switch (cd.Editor)
                            {
                                case CellEditorType.combobox:
                                    if (model.ComboBoxList != null && model.ComboBoxList.ContainsKey(cd.ColumnName))
                                    {
                                        editorStr.Append(",valueField: 'id', textField: 'text', data:[");
                                        Dictionary<string, string> cmb = model.ComboBoxList[cd.ColumnName];
                                        List<string> items = new List<string>();
                                        foreach (var _item in cmb)
                                        {
                                            items.Add("{id:'" + HttpUtility.JavaScriptStringEncode(_item.Key) + "',text:'" + HttpUtility.JavaScriptStringEncode(_item.Value) + "'}");
                                        }
                                        editorStr.Append(string.Join(",", items));
                                        editorStr.Append("]");
                                    }
                                    break;
                            }

                            editorStr.Append("}}");

                            colums.Add(editorStr.ToString());
                        }

                        if (cd.DisplayLength != 0)
                        {
                            colums.Add("formatter:function(value,rec){ var v = parseLeng(value," + cd.DisplayLength + ");  if(v){ return '<span title=\"'+" + HtmlEncodeScript("value") + "+'\">'+" + HtmlEncodeScript("v") + "+'</span>';}}");
                        }
                        if (!string.IsNullOrEmpty(cd.FormatDate))
                        {

                            colums.Add("formatter:function(value,rec){ var v = parseDate(value);  if(v){ return v.format(\"" + cd.FormatDate + "\");}}");
                            colums.Add("sorter:function(a,b){return (parseDate(a)>parseDate(b)?1:-1);}");
                        }
                        if (!string.IsNullOrEmpty(cd.FormatStyle))
                        {
                            colums.Add("formatter:" + cd.FormatStyle);
                        }

                        if (!string.IsNullOrEmpty(cd.LinkFunction))
                        {
                            colums.Add("formatter:function(value,rec){  return '<a href=\"#\" mce_href=\"#\"  onclick=\" " + cd.LinkFunction + "('+" + HtmlEncodeScript("JSON.stringify(String(value))") + "+')\">'+ " + HtmlEncodeScript("value") + "+'</a>'; }");
                        }
                        // Frozen columns go to frozenColumns[0] or [1] and other columns go to
                        // Columns[0] or [1], both chosen by hasField. Hidden columns are never
                        // added.
                        if (cd.frozenColumns)
                        {
                            if (hasField)
                                frozenColumns[0].Add("{" + string.Join(",", colums.ToArray()) + "}");
                            else
                                frozenColumns[1].Add("{" + string.Join(",", colums.ToArray()) + "}");
                        }
                        else if (hasField)
                        {
                            Columns[0].Add("{" + string.Join(",", colums.ToArray()) + "}");
                        }
                        else
                        {
                            Columns[1].Add("{" + string.Join(",", colums.ToArray()) + "}");
                        }
                    }
                }

                return PrimaryKey;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the first of the two arguments that parses as an int, rewritten through
        /// int.ToString, or an empty string if neither parses. For example, ("7","1") gives "7",
        /// ("abc","20") gives "20", and (" 5","1") gives "5".
        /// </summary>
        private static string PageValue(string value, string fallback)
        {
            int n;
            if (int.TryParse(value, out n))
                return n.ToString();
            if (int.TryParse(fallback, out n))
                return n.ToString();
            return string.Empty;
        }

        /// <summary>
        /// 脚本中把表达式的值转成可放进 HTML 文本和属性的字符串
        /// </summary>
        private static string HtmlEncodeScript(string expression)
        {
            // Returns script source rather than an escaped value. String() turns null into "null",
            // and '&' is replaced first so the entities added after it are not escaped again; a<b
            // shows as a&lt;b.
            return "String(" + expression + ").replace(/&/g,'&amp;').replace(/</g,'&lt;').replace(/>/g,'&gt;').replace(/\"/g,'&quot;').replace(/'/g,'&#39;')";
        }

        /// <summary>
        /// The label id is upper-cased before lookup. When no LanguageHelper instance exists, an
        /// empty string is returned, and callers treat an empty or null result as having no label.
        /// </summary>
        static string GetLanguageLabel(string labelID)
        {
            if (ObnoTo.Common.MLanguage.LanguageHelper.Instance == null)
                return "";
            return ObnoTo.Common.MLanguage.LanguageHelper.Instance.Language.GetItem(labelID.ToUpper());
        }


        /// <summary>
        /// The number of page-size multiples put into QDateGrid's pageList. It is public and
        /// mutable, and every grid rendered afterwards uses the changed value.
        /// </summary>
        public static int PageLevel = 3;

    }
}

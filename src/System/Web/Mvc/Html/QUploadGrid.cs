/*
 * Builds an EasyUI file list backed by a hidden form field. The grid markup binds to a page-level
 * script variable named by propertyName. The script text defines that variable from inputValue,
 * along with the upload, delete, download and row-format functions. Each change to the list is
 * written back to the hidden field as JSON, so the list posts with the form. The upload and
 * download link buttons call those script functions by name.
 */
using System.Text;
using System.Web.Mvc;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 文件上传列表控件
    /// </summary>
    public static class QUploadGrid
    {
        /// <summary>
        /// 上传按钮
        /// </summary>
        /// <returns></returns>
        private static string QUploadButton()
        {
            // Link button whose click calls UploadFile from the script text; the download button
            // below works the same way with DownloadFile.
            TagBuilder button = new TagBuilder("a");
            button.MergeAttribute("class", "easyui-linkbutton");
            button.MergeAttribute("plain", "true");
            button.MergeAttribute("href", "#");
            button.MergeAttribute("onClick", "UploadFile()");
            button.InnerHtml = "上传";
            return button.ToString();
        }

        /// <summary>
        /// 下载按钮
        /// </summary>
        /// <returns></returns>
        private static string QDownloadButton()
        {
            TagBuilder button = new TagBuilder("a");
            button.MergeAttribute("class", "easyui-linkbutton");
            button.MergeAttribute("plain", "true");
            button.MergeAttribute("href", "#");
            button.MergeAttribute("onClick", "DownloadFile()");
            button.InnerHtml = "下载";
            return button.ToString();
        }

        /// <summary>
        /// 创建文件上传列表
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="htmlHelper"></param>
        /// <param name="inputName">隐藏域的名称</param>
        /// <param name="inputValue">隐藏域的值</param>
        /// <param name="propertyName">属性名称</param>
        /// <returns></returns>
        public static string QUploadGridView<TModel>(this HtmlHelper<TModel> htmlHelper, string inputName, string inputValue, string propertyName)
        {
            StringBuilder sb = new StringBuilder();
            // The output is the upload and download buttons, the hidden input with the grid table,
            // and the script that defines the grid's data variable and the buttons' functions.
            sb.AppendLine(QUploadButton() + QDownloadButton());
            sb.AppendLine(createGrid(inputName, inputValue, propertyName));
            sb.AppendLine(script(inputName, inputValue, propertyName));
            return sb.ToString();
        }

        private static string createGrid(string inputName, string inputValue, string propertyName)
        {
            StringBuilder sb = new StringBuilder();
            // inputName and inputValue are attribute-encoded. propertyName is inserted raw into
            // the table id and the data option, so it must be a valid element id and script
            // identifier.
            sb.AppendLine(string.Format("<input id=\"{0}\" name=\"{0}\" type=\"hidden\" value=\"{1}\" />", HttpUtility.HtmlAttributeEncode(inputName), HttpUtility.HtmlAttributeEncode(inputValue)));
            // data:{0} names a script variable rather than a URL, so the variable must exist
            // before EasyUI parses the table. For propertyName Files, the table id is
            // Files_UploadView and the rows come from Files.
            sb.AppendLine(string.Format("<table id=\"{0}_UploadView\" class=\"easyui-datagrid\" style=\"width:600px;height:auto\"     data-options=\"rownumbers:true,singleSelect:true,data:{0}\">", propertyName));
            sb.AppendLine("    <thead>");
            sb.AppendLine("        <tr>");
            sb.AppendLine("            <th data-options=\"field:'ck',checkbox:true\"></th>");
            sb.AppendLine("            <th data-options=\"field:'FileName'\">文件名</th>");
            sb.AppendLine("            <th data-options=\"field:'UploadDateTime'\">上传时间</th>");
            // The operation column is filled by formatOper, which gives each row a delete link
            // carrying its row index.
            sb.AppendLine("            <th data-options=\"field:'_operate',width:80,align:'center',formatter:formatOper\">操作</th>");
            sb.AppendLine("        </tr>");
            sb.AppendLine("    </thead>");
            sb.AppendLine("</table>");
            return sb.ToString();
        }

        private static string script(string inputName, string inputValue, string propertyName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<script type=\"text/javascript\">");
            // inputValue must be JSON array text; it is written as a script string and parsed, so
            // for Files and [] this writes var Files=JSON.parse('[]').
            sb.AppendLine(string.Format("var {0}=JSON.parse('{1}')", propertyName, HttpUtility.JavaScriptStringEncode(inputValue)));
            sb.AppendLine("function formatOper(val,row,index){");
            sb.AppendLine("    return '<a href=\"#\" onclick=\"RemoveFileInfo('+index+')\">删除</a>'");
            sb.AppendLine("}");
            sb.AppendLine("function UploadFile(){");
            // The dialog is expected to return a two-item array holding the file name and the
            // stored path; nothing is added when it is closed without an upload.
            sb.AppendLine("    var fileInfo = window.showModalDialog(\"/File/UploadGenericFile\", \"\", \"dialogHeight: 200px; dialogWidth: 400px; center: Yes; help: Yes;status: Yes;\");");
            sb.AppendLine("    if (fileInfo == null) return;");
            sb.AppendLine("    var filename = fileInfo[0];");
            sb.AppendLine("    var time = getNowFormatDate();");
            // The path comes back encoded; %3a and %5c are turned back into a colon and a
            // backslash.
            sb.AppendLine("    var filePath = fileInfo[1].replace(/%3a/g, \":\").replace(/%5c/g, \"\\\\\");");
            sb.AppendLine("    var uploadInfo = {\"FileName\":\"\" + filename + \"\",\"FilePath\":\"\" + filePath + \"\",\"UploadDateTime\":\"\" + time + \"\"};");
            sb.AppendLine(string.Format("    $('#{0}_UploadView').datagrid('appendRow', uploadInfo);", propertyName));
            // Copies the list into the hidden field as JSON so the current files are posted with
            // the form.
            sb.AppendLine(string.Format("    document.getElementById(\"{0}\").value = JSON.stringify({1});", inputName, propertyName));
            sb.AppendLine("}");
            sb.AppendLine("function RemoveFileInfo(index){");
            sb.AppendLine(string.Format("    var filePath = {0}[index].FilePath;", propertyName));
            sb.AppendLine("    var url = \"/File/DeleteGenericFile\";");
            sb.AppendLine("    $.ajax({");
            sb.AppendLine("        type: 'POST',");
            sb.AppendLine("        url: url,");
            sb.AppendLine("        data: filePath,");
            sb.AppendLine("        dataType: 'text',");
            // The delete request sends the bare path as the body and waits for the reply. The row
            // and hidden field change only on success, and MSI is given a title and message in
            // either case.
            sb.AppendLine("        async: false,");
            sb.AppendLine("        success: function () {");
            sb.AppendLine(string.Format("            $('#{0}_UploadView').datagrid('deleteRow', index);", propertyName));
            sb.AppendLine(string.Format("            document.getElementById(\"{0}\").value = JSON.stringify({1});", inputName, propertyName));
            sb.AppendLine("            MSI(\"提示\", \"文件删除成功！\");");
            sb.AppendLine("        },");
            sb.AppendLine("        error: function () {//请求失败处理;函数  ");
            sb.AppendLine("            MSI(\"错误\", \"文件删除失败!\")");
            sb.AppendLine("        }");
            sb.AppendLine("    });");
            sb.AppendLine("}");
            sb.AppendLine("function DownloadFile(){");
            sb.AppendLine(string.Format("    var row = $('#{0}_UploadView').datagrid('getSelected');", propertyName));
            // With no row selected, the download stops with an error message; otherwise the file
            // name and path go into the query string passed to submitByButton.
            sb.AppendLine("    if (row == null) MSI(\"错误\", \"请选择要下载的文件\");");
            sb.AppendLine("    else {");
            sb.AppendLine("        var url = \"/File/DownloadGenericFile?fileName=\" + encodeURIComponent(row.FileName) + \"&filePath=\" + encodeURIComponent(row.FilePath);");
            sb.AppendLine("        submitByButton(url);");
            sb.AppendLine("    }");
            sb.AppendLine("}");
            sb.AppendLine("function getNowFormatDate() {");
            sb.AppendLine("    var date = new Date();");
            sb.AppendLine("    var seperatorDate = \"-\";");
            sb.AppendLine("    var seperatorTime = \":\";");
            // getMonth counts from zero, hence the +1. Month, day, hour, minute and second are
            // padded to two digits, giving the pattern yyyy-MM-dd HH:mm:ss; for example, hour 9
            // and minute 5 become 09:05.
            sb.AppendLine("    var month = date.getMonth() + 1;");
            sb.AppendLine("    var strDate = date.getDate();");
            sb.AppendLine("    if (month >= 1 && month <= 9) month = \"0\" + month;");
            sb.AppendLine("    if (strDate >= 0 && strDate <= 9) strDate = \"0\" + strDate;");
            sb.AppendLine("    var hour = date.getHours();");
            sb.AppendLine("    var min = date.getMinutes();");
            sb.AppendLine("    var sec = date.getSeconds();");
            sb.AppendLine("    if (hour < 10) hour = \"0\" + hour;");
            sb.AppendLine("    if (min < 10) min = \"0\" + min;");
            sb.AppendLine("    if (sec < 10) sec = \"0\" + sec;");
            sb.AppendLine("    var currentdate = date.getFullYear() + seperatorDate + month + seperatorDate + strDate");
            sb.AppendLine("            + \" \" + hour + seperatorTime + min + seperatorTime + sec;");
            sb.AppendLine("    return currentdate;");
            sb.AppendLine("} ");
            sb.AppendLine("</script>");
            return sb.ToString();
        }
    }
}

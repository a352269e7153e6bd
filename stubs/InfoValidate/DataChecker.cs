/*
 * Replacement for the maker's ObnoTo.InfoValidate library: a small working stand-in written from
 * this library's callers. It checks an imported table against the rules that the Excel config file
 * (see IEExcelHelper) gives the columns of the sheet named like the table: required="true",
 * maxLength="N", type="number" or type="date".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using ObnoTo.Common.ExcelOperation;

namespace ObnoTo.InfoValidate
{
    public class DataChecker
    {
        private string _configFile;

        public void Config(string configFile)
        {
            _configFile = configFile;
        }

        /// <summary>
        /// 检查数据，每条违反的规则返回一个结果，没有时返回空列表
        /// </summary>
        public List<CheckResult> Check(DataTable dt)
        {
            List<CheckResult> results = new List<CheckResult>();
            XmlElement sheet = IEExcelHelper.FindSheet(_configFile, dt.TableName);
            foreach (XmlElement col in sheet.GetElementsByTagName("Column"))
            {
                string name = col.GetAttribute("name");
                string title = col.GetAttribute("title");
                string type = col.GetAttribute("type");
                int maxLength;
                int.TryParse(col.GetAttribute("maxLength"), out maxLength);
                if (!dt.Columns.Contains(name))
                {
                    continue;
                }
                for (int r = 0; r < dt.Rows.Count; r++)
                {
                    string text = Convert.ToString(dt.Rows[r][name]);
                    List<string> messages = new List<string>();
                    decimal number;
                    DateTime date;
                    if (text == "")
                    {
                        if (col.GetAttribute("required") == "true")
                        {
                            messages.Add(title + "不能为空");
                        }
                    }
                    else
                    {
                        if (maxLength > 0 && text.Length > maxLength)
                        {
                            messages.Add(string.Format("{0}的长度不能超过{1}", title, maxLength));
                        }
                        if (type == "number" && !decimal.TryParse(text, out number))
                        {
                            messages.Add(title + "必须是数字");
                        }
                        if (type == "date" && !DateTime.TryParse(text, out date))
                        {
                            messages.Add(title + "必须是日期");
                        }
                    }
                    foreach (string message in messages)
                    {
                        results.Add(new CheckResult() { RowIndex = r, ColumnName = name, Message = message });
                    }
                }
            }
            return results;
        }
    }

    public class CheckResult
    {
        /// <summary>
        /// 数据表中的行号，从0开始
        /// </summary>
        public int RowIndex { get; set; }
        public string ColumnName { get; set; }
        public string Message { get; set; }
    }
}

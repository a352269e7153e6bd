/*
 * Defines the item models for dropdown and tree data, and lets ComboboxResult collect items and
 * write them out as a JSON array built by string concatenation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Web;

namespace ObnoTo.WebUI.DataSource
{

    /// <summary>
    /// Items can be added one at a time or the whole list replaced through Items. ToString
    /// serialises whatever the list holds at that moment.
    /// </summary>
    public class ComboboxResult
    {
        private List<ComboboxItem> _items = new List<ComboboxItem>();
        public List<ComboboxItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public void Add(ComboboxItem item)
        {
            _items.Add(item);
        }

        public void Add(string id, string text)
        {
            Add(id, text, false);
        }
        public void Add(string id, string text, bool select)
        {
            ComboboxItem item = new ComboboxItem();
            item.ID = id;
            item.Text = text;
            // Selected is stored as "true" or an empty string, and any non-empty value later
            // counts as selected.
            item.Selected = select ? "true" : string.Empty;
            _items.Add(item);
        }

        /// <summary>
        /// 生成单行响应数据，以便组合成为完整响应数据；
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetResultJosnStr(ComboboxItem item)
        {
            // Each field is written with a leading comma and the first comma is trimmed off.
            // Values pass through JavaScriptStringEncode so quotes and backslashes stay inside the
            // strings, and a null item yields {}.
            StringBuilder sbfielditem = new StringBuilder();
            if (item != null)
            {
                sbfielditem.AppendFormat(",\"id\":\"{0}\"", HttpUtility.JavaScriptStringEncode(item.ID));
                sbfielditem.AppendFormat(",\"text\":\"{0}\"", HttpUtility.JavaScriptStringEncode(item.Text));
                sbfielditem.AppendFormat(",\"group\":\"{0}\"", HttpUtility.JavaScriptStringEncode(item.Group));
                if (!string.IsNullOrEmpty(item.Selected))
                    sbfielditem.AppendFormat(",\"selected\":\"{0}\"", "true");
            }
            return "{" + sbfielditem.ToString().TrimStart(',') + "}";
        }

        /// <summary>
        /// For example, one selected item with ID 1, Text Sales and Group East gives
        /// [{"id":"1","text":"Sales","group":"East","selected":"true"}], and an empty list gives
        /// [].
        /// </summary>
        public override string ToString()
        {
            List<string> jsonlist = new List<string>();
            foreach (var item in this.Items)
            {
                jsonlist.Add(GetResultJosnStr(item));
            }
            return string.Format("[{0}]", string.Join(",", jsonlist.ToArray()));
        }
    }


    [Serializable]
    public class ComboboxItem
    {
        public string ID { get; set; }
        public string Text { get; set; }
        public string Group { get; set; }
        public string Selected { get; set; }  //是否选定
    }





    /// <summary>
    /// A tree node shape with lower-case property names, where children nests further nodes to any
    /// depth.
    /// </summary>
    [Serializable]
    public class CombotreeItem
    {
        public string id { set; get; }
        public string text { set; get; }
        public IList<CombotreeItem> children { set; get; }
    }

}
